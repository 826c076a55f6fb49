using System.Runtime.InteropServices;

/// <summary>
/// Native helpers of the Exchange interop library for the point projection results.
/// </summary>
internal static unsafe class NativeModule
{
    private const string NativeLib = "JalriLor";

    /// <summary>Destroys the contents of the results list; the list itself is freed with delete.</summary>
    [DllImport(NativeLib, EntryPoint = "DestroyProjectionResults")]
    internal static extern void DestroyProjectionResults(ProjectionResultList* results);

    /// <summary>Sized native delete: size must match the allocation.</summary>
    [DllImport(NativeLib, EntryPoint = "NativeDelete")]
    internal static extern void delete(void* pointer, ulong size);
}

using System.Runtime.InteropServices;

/// <summary>
/// C++ runtime functions the interop code calls: sized delete and the exception_ptr destructor.
/// </summary>
internal unsafe partial class Module1
{
    /// <summary>Sized native delete: size must match the allocation.</summary>
    [DllImport("JalriLor", EntryPoint = "NativeDelete")]
    internal static extern void delete(void* pointer, ulong size);

    [DllImport("JalriLor")]
    internal static extern void __ExceptionPtrDestroy(void* exceptionPtr);
}

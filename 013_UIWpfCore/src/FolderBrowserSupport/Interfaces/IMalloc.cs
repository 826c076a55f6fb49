/*
 * Declares the COM IMalloc allocator interface, under the IID in its Guid attribute, for use
 * through interop. PreserveSig keeps each method's native return value, such as the pointer from
 * Alloc, instead of turning HRESULTs into exceptions. The methods must stay in this order, since
 * COM calls go by vtable slot.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace UI.WpfCore.FolderBrowserSupport.Interfaces;

[ComImport]
[Guid("00000002-0000-0000-C000-000000000046")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
internal interface IMalloc
{
    [PreserveSig]
    [MethodImpl(MethodImplOptions.PreserveSig)]
    nint Alloc([In] uint cb);

    [PreserveSig]
    [MethodImpl(MethodImplOptions.PreserveSig)]
    nint Realloc([In] nint pv, [In] uint cb);

    [PreserveSig]
    [MethodImpl(MethodImplOptions.PreserveSig)]
    void Free([In] nint pv);

    [PreserveSig]
    [MethodImpl(MethodImplOptions.PreserveSig)]
    uint GetSize([In] nint pv);

    [PreserveSig]
    [MethodImpl(MethodImplOptions.PreserveSig)]
    short DidAlloc([In] nint pv);

    [PreserveSig]
    [MethodImpl(MethodImplOptions.PreserveSig)]
    void HeapMinimize();
}

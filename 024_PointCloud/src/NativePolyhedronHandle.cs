/*
 * Manages the lifetime of one native GPolyhedron pointer for its wrapper. It can adopt a given
 * pointer, create one by allocating storage and constructing into it, or start empty through
 * NoInit. isDisposed guards dtor and releasePtr, so only the first of them to run acts. releasePtr
 * drops the pointer to null without calling unsafeDispose.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Runtime.Remoting;

public sealed partial class NativePolyhedronHandle : IDisposable
{
    public Int64 m_Pin;
    unsafe private PointCloud.Data.Surface.GPolyhedron* nativePointer;

    volatile Boolean isDisposed;
    public unsafe NativePolyhedronHandle(NoInit A_0)
    {
        // Starting with the flag set makes IsDisposed true and lets a later Dispose(true) skip
        // unsafeDispose.
        isDisposed = true;
        nativePointer = (PointCloud.Data.Surface.GPolyhedron*)0;
    }

    void dtor()
    {
        if (!isDisposed)
        {
            isDisposed = true;
            unsafeDispose();
        }
    }

    public unsafe void releasePtr()
    {
        if (!isDisposed)
        {
            isDisposed = true;
            nativePointer = (PointCloud.Data.Surface.GPolyhedron*)0;
        }
    }

    public unsafe Boolean IsDisposed()
    {
        return isDisposed || (((IntPtr)nativePointer) == IntPtr.Zero);
    }

    [HandleProcessCorruptedStateExceptions]
    protected void Dispose([MarshalAsAttribute(UnmanagedType.U1)] Boolean A_0)
    {
        if (A_0)
        {
            dtor();
        }
        else
        {
            // The false path calls unsafeDispose directly and bypasses the isDisposed check that
            // dtor applies.
            unsafeDispose();
        }
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
        GC.KeepAlive(this);
    }

    public unsafe PointCloud.Data.Surface.GPolyhedron* get()
    {
        return (nativePointer);
    }

    public unsafe NativePolyhedronHandle(PointCloud.Data.Surface.GPolyhedron* inNativePointer)
    {
        nativePointer = inNativePointer;
        isDisposed = false;
    }

    public unsafe NativePolyhedronHandle()
    {
        isDisposed = false;
        PointCloud.Data.Surface.GPolyhedron* Temp1 = (PointCloud.Data.Surface.GPolyhedron*)PointCloud.Data.Surface.GPolyhedron.Allocate(280UL);
        PointCloud.Data.Surface.GPolyhedron* Temp0;
        try
        {
            if (Temp1 != null)
            {
                Temp0 = PointCloud.Data.Surface.GPolyhedron.Construct(Temp1);
            }
            else
            {
                Temp0 = null;
            }
        }
        catch
        {
            Module1.___CxxCallUnwindDelDtor(&Module1.FreeStorage, (void*)Temp1);
            throw;
        }

        // Holds null when Allocate returned null. This line is not reached when Construct threw,
        // because the catch rethrows.
        nativePointer = Temp0;
    }
}

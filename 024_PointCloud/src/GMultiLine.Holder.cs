/*
 * Holds one native GMultiLine pointer for a managed wrapper and records when that pointer has been
 * given up. The pointer is either adopted from a caller or allocated and constructed by the
 * parameterless constructor. The NoInit constructor starts empty and already disposed.
 * Dispose(true) reaches unsafeDispose through dtor only while isDisposed is clear. releasePtr sets
 * that same flag and nulls the pointer without disposing it, so get returns null afterwards.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Runtime.Remoting;

public sealed partial class NativeMultiLineHandle : IDisposable
{
    public Int64 m_Pin;
    unsafe private PointCloud.Data.Line.GMultiLine* nativePointer;

    volatile Boolean isDisposed;
    public unsafe NativeMultiLineHandle(NoInit A_0)
    {
        isDisposed = true;
        nativePointer = (PointCloud.Data.Line.GMultiLine*)0;
    }

    void dtor()
    {
        // The flag is set before unsafeDispose runs, so a second call, or a later releasePtr, does
        // nothing.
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
            nativePointer = (PointCloud.Data.Line.GMultiLine*)0;
        }
    }

    public unsafe Boolean IsDisposed()
    {
        // A handle built from a null pointer has the flag clear but still reports disposed.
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
            unsafeDispose();
        }
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
        // Keeps the handle reachable until disposal has finished.
        GC.KeepAlive(this);
    }

    public unsafe PointCloud.Data.Line.GMultiLine* get()
    {
        return (nativePointer);
    }

    public unsafe NativeMultiLineHandle(PointCloud.Data.Line.GMultiLine* inNativePointer)
    {
        nativePointer = inNativePointer;
        isDisposed = false;
    }

    public unsafe NativeMultiLineHandle()
    {
        isDisposed = false;
        // If Allocate returns null, the pointer stays null and IsDisposed reports true. If
        // Construct throws, the catch passes the block to Module1.___CxxCallUnwindDelDtor and
        // rethrows, so nativePointer is never assigned.
        PointCloud.Data.Line.GMultiLine* Temp1 = (PointCloud.Data.Line.GMultiLine*)PointCloud.Data.Line.GMultiLine.Allocate(72UL);
        PointCloud.Data.Line.GMultiLine* Temp0;
        try
        {
            if (Temp1 != null)
            {
                Temp0 = PointCloud.Data.Line.GMultiLine.Construct(Temp1);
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

        nativePointer = Temp0;
    }
}

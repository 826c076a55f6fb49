/*
 * Holds one native FRegularPolygon pointer for a managed wrapper and decides when its native side
 * is torn down. Dispose(true) reaches FinalizeNative only through DestroyNative, which marks the
 * handle disposed first, so teardown runs once. releasePtr instead drops the pointer with no
 * teardown. Every liveness check reads both the flag and the pointer.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using CyroVexInterface;

public sealed partial class RegularPolygonHandle : IDisposable
{
    public long m_Pin;
    private unsafe valradex.Data.Feature.FRegularPolygon* nativePointer;
    private volatile bool isDisposed;

    public unsafe RegularPolygonHandle(NoInit noInit)
    {
        // The NoInit constructor yields a handle that already reports disposed and whose
        // DestroyNative is a no-op.
        isDisposed = true;
        nativePointer = null;
    }

    private void DestroyNative()
    {
        if (!isDisposed)
        {
            // Marking before FinalizeNative makes a second Dispose(true) a no-op.
            isDisposed = true;
            FinalizeNative();
        }
    }

    public unsafe void releasePtr()
    {
        // This detaches the pointer without FinalizeNative. Afterwards IsDisposed is true, and
        // Dispose(true) leaves the native object alone.
        if (!isDisposed)
        {
            isDisposed = true;
            nativePointer = null;
        }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool IsDisposed()
    {
        // The check is true if the flag is set or the pointer is null, for example after
        // releasePtr or when the handle was built with null.
        return ((isDisposed || nativePointer == null) ? 1u : 0u) != 0;
    }

    public unsafe valradex.Data.Feature.FRegularPolygon* GetPointer()
    {
        return nativePointer;
    }

    [HandleProcessCorruptedStateExceptions]
    protected void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
        try
        {
            if (disposing)
            {
                DestroyNative();
            }
            else
            {
                FinalizeNative();
            }
        }
        finally
        {
        }
    }

    public void Dispose()
    {
        Dispose(true);
        // Finalization is suppressed so that the non-disposing branch does not run after the
        // guarded release. KeepAlive holds this object reachable until both calls are done.
        GC.SuppressFinalize(this);
        GC.KeepAlive(this);
    }

    public unsafe RegularPolygonHandle(valradex.Data.Feature.FRegularPolygon* inNativePointer)
    {
        nativePointer = inNativePointer;
        isDisposed = false;
    }

    public unsafe RegularPolygonHandle()
    {
        isDisposed = false;

        // Storage is requested with size 160 and constructed in place. A null result skips
        // construction and leaves the handle reading as disposed.
        valradex.Data.Feature.FRegularPolygon* tempNativePointer = (valradex.Data.Feature.FRegularPolygon*)Module1.AllocateStorage(160uL);
        bool __isAllocMethod = false;
        try
        {
            if (tempNativePointer != null)
            {
                tempNativePointer = Module1.FRegularPolygon_Construct(tempNativePointer);
            }

            // This line is reached only if construction returned. Otherwise the finally block
            // frees the raw storage, and nativePointer is never assigned.
            __isAllocMethod = true;
        }
        finally
        {
            if (!__isAllocMethod)
            {
                Module1.___CxxCallUnwindDelDtor((delegate*<void*, void>)(&Module1.FreeStorage), tempNativePointer);
            }
        }

        nativePointer = tempNativePointer;
    }
}

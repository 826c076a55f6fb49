/*
 * Owns a native FSurfacePoint pointer on behalf of a managed wrapper. Construction either adopts
 * the given pointer or allocates storage and constructs the object there. Dispose(true) reaches
 * FinalizeNative only through DestroyNative, which sets isDisposed first. releasePtr drops the
 * pointer without teardown. The handle reads as disposed whenever the flag is set or the pointer
 * is null.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using CyroVexInterface;

public sealed partial class SurfacePointHandle : IDisposable
{
    public long m_Pin;
    private unsafe valradex.Data.Feature.FSurfacePoint* nativePointer;
    private volatile bool isDisposed;

    public unsafe SurfacePointHandle(NoInit noInit)
    {
        // The NoInit path produces a handle that is disposed from the start, so disposal does
        // nothing.
        isDisposed = true;
        nativePointer = null;
    }

    private void DestroyNative()
    {
        if (!isDisposed)
        {
            // The flag is set ahead of FinalizeNative so that a second Dispose(true) returns
            // without releasing again.
            isDisposed = true;
            FinalizeNative();
        }
    }

    public unsafe void releasePtr()
    {
        // This releases ownership without freeing. After it, IsDisposed is true and Dispose(true)
        // does not call FinalizeNative.
        if (!isDisposed)
        {
            isDisposed = true;
            nativePointer = null;
        }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool IsDisposed()
    {
        // A handle built from a null pointer reports true here, even though isDisposed was set
        // false.
        return ((isDisposed || nativePointer == null) ? 1u : 0u) != 0;
    }

    public unsafe valradex.Data.Feature.FSurfacePoint* GetPointer()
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
        // The guarded release runs first. SuppressFinalize keeps the non-disposing branch from
        // running afterwards, and KeepAlive holds this object reachable through both calls.
        Dispose(true);
        GC.SuppressFinalize(this);
        GC.KeepAlive(this);
    }

    public unsafe SurfacePointHandle(valradex.Data.Feature.FSurfacePoint* inNativePointer)
    {
        nativePointer = inNativePointer;
        isDisposed = false;
    }

    public unsafe SurfacePointHandle()
    {
        isDisposed = false;

        // The object is allocated with size 152 and then constructed in place. A null allocation
        // skips construction and leaves a handle that reads as disposed.
        valradex.Data.Feature.FSurfacePoint* tempNativePointer = (valradex.Data.Feature.FSurfacePoint*)Module1.AllocateStorage(152uL);
        bool __isAllocMethod = false;
        try
        {
            if (tempNativePointer != null)
            {
                tempNativePointer = Module1.FSurfacePoint_Construct(tempNativePointer);
            }

            // This line is reached only if FSurfacePoint_Construct returned. Otherwise the finally
            // block frees the storage, and the exception propagates with nativePointer unassigned.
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

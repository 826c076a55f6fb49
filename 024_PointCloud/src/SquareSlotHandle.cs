/*
 * Keeps one native FSquareSlot pointer for managed code and arbitrates its teardown. The pointer
 * is adopted from the caller or allocated and constructed in place. Dispose(true) funnels into
 * DestroyNative, which flips isDisposed before FinalizeNative so the release happens at most once
 * on that path. releasePtr only forgets the pointer. IsDisposed checks both the flag and the
 * pointer.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using CyroVexInterface;

public sealed partial class SquareSlotHandle : IDisposable
{
    public long m_Pin;
    private unsafe valradex.Data.Feature.FSquareSlot* nativePointer;
    private volatile bool isDisposed;

    public unsafe SquareSlotHandle(NoInit noInit)
    {
        // This builds an already-dead handle: IsDisposed is true and DestroyNative skips teardown.
        isDisposed = true;
        nativePointer = null;
    }

    private void DestroyNative()
    {
        if (!isDisposed)
        {
            // Flipping the flag first means repeated disposal skips FinalizeNative.
            isDisposed = true;
            FinalizeNative();
        }
    }

    public unsafe void releasePtr()
    {
        // The pointer is nulled without teardown. A subsequent Dispose(true) sees the flag and
        // leaves the native object untouched.
        if (!isDisposed)
        {
            isDisposed = true;
            nativePointer = null;
        }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool IsDisposed()
    {
        // A null pointer counts as disposed even when isDisposed is false, as with a handle built
        // from null.
        return ((isDisposed || nativePointer == null) ? 1u : 0u) != 0;
    }

    public unsafe valradex.Data.Feature.FSquareSlot* GetPointer()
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
                // Unlike the disposing branch, this one calls FinalizeNative without consulting
                // isDisposed.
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
        GC.SuppressFinalize(this);
        GC.KeepAlive(this);
    }

    public unsafe SquareSlotHandle(valradex.Data.Feature.FSquareSlot* inNativePointer)
    {
        // The pointer is adopted without a null check. With null, the handle reports disposed
        // immediately.
        nativePointer = inNativePointer;
        isDisposed = false;
    }

    public unsafe SquareSlotHandle()
    {
        isDisposed = false;

        // A null result from the size-160 request skips FSquareSlot_Construct. If construction
        // throws instead, __isAllocMethod stays false and the finally block frees the storage
        // before rethrowing.
        valradex.Data.Feature.FSquareSlot* tempNativePointer = (valradex.Data.Feature.FSquareSlot*)Module1.AllocateStorage(160uL);
        bool __isAllocMethod = false;
        try
        {
            if (tempNativePointer != null)
            {
                tempNativePointer = Module1.FSquareSlot_Construct(tempNativePointer);
            }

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

/*
 * Wraps a native FRoundSlot pointer and controls its teardown for managed code. The pointer comes
 * from the caller or from an allocate-then-construct step in the parameterless constructor.
 * Dispose(true) passes through DestroyNative, whose flag check lets FinalizeNative run once.
 * releasePtr lets go of the pointer without freeing anything. IsDisposed treats a null pointer the
 * same as a set flag.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using CyroVexInterface;

public sealed partial class RoundSlotHandle : IDisposable
{
    public long m_Pin;
    private unsafe valradex.Data.Feature.FRoundSlot* nativePointer;
    private volatile bool isDisposed;

    public unsafe RoundSlotHandle(NoInit noInit)
    {
        isDisposed = true;
        nativePointer = null;
    }

    private void DestroyNative()
    {
        if (!isDisposed)
        {
            // isDisposed is set before the native release, so repeated Dispose calls do not reach
            // FinalizeNative again.
            isDisposed = true;
            FinalizeNative();
        }
    }

    public unsafe void releasePtr()
    {
        // Ownership is dropped without teardown. The nulled pointer makes IsDisposed true, and the
        // set flag turns later DestroyNative calls into no-ops.
        if (!isDisposed)
        {
            isDisposed = true;
            nativePointer = null;
        }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool IsDisposed()
    {
        // Either condition counts, so a handle built from a null pointer is dead even with
        // isDisposed false.
        return ((isDisposed || nativePointer == null) ? 1u : 0u) != 0;
    }

    public unsafe valradex.Data.Feature.FRoundSlot* GetPointer()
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
                // This path calls FinalizeNative directly, bypassing the isDisposed guard.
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

    public unsafe RoundSlotHandle(valradex.Data.Feature.FRoundSlot* inNativePointer)
    {
        // The pointer is not checked. A null here gives a handle that IsDisposed already reports
        // as dead.
        nativePointer = inNativePointer;
        isDisposed = false;
    }

    public unsafe RoundSlotHandle()
    {
        isDisposed = false;

        // If AllocateStorage returns null, FRoundSlot_Construct is skipped and the handle keeps a
        // null pointer. If construction throws, the finally block frees the storage and the
        // exception leaves the constructor.
        valradex.Data.Feature.FRoundSlot* tempNativePointer = (valradex.Data.Feature.FRoundSlot*)Module1.AllocateStorage(160uL);
        bool __isAllocMethod = false;
        try
        {
            if (tempNativePointer != null)
            {
                tempNativePointer = Module1.FRoundSlot_Construct(tempNativePointer);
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

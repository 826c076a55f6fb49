/*
 * Owns one native GCloud pointer for managed code and tracks whether it is still live. The pointer
 * is either passed in or allocated and constructed here. Dispose(true) goes through DestroyNative,
 * which sets isDisposed before calling FinalizeNative so that teardown happens once. releasePtr
 * nulls the pointer without any teardown. IsDisposed counts either a set flag or a null pointer as
 * dead.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using CyroVexInterface;

public sealed partial class CloudHandle : IDisposable
{
    public long m_Pin;
    private unsafe valradex.Data.Cloud.GCloud* nativePointer;
    private volatile bool isDisposed;

    public unsafe CloudHandle(NoInit noInit)
    {
        // A handle built this way is inert: IsDisposed returns true at once, and DestroyNative
        // does nothing for it.
        isDisposed = true;
        nativePointer = null;
    }

    private void DestroyNative()
    {
        if (!isDisposed)
        {
            // The flag is set first, so a repeated Dispose skips FinalizeNative.
            isDisposed = true;
            FinalizeNative();
        }
    }

    public unsafe void releasePtr()
    {
        // This gives up ownership. FinalizeNative is not called, and a later Dispose(true) finds
        // the flag set and does nothing.
        if (!isDisposed)
        {
            isDisposed = true;
            nativePointer = null;
        }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool IsDisposed()
    {
        // A handle built from a null pointer reads as disposed even though isDisposed is false.
        return ((isDisposed || nativePointer == null) ? 1u : 0u) != 0;
    }

    public unsafe valradex.Data.Cloud.GCloud* GetPointer()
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
                // This branch calls FinalizeNative without checking or setting isDisposed.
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

    public unsafe CloudHandle(valradex.Data.Cloud.GCloud* inNativePointer)
    {
        nativePointer = inNativePointer;
        isDisposed = false;
    }

    public unsafe CloudHandle()
    {
        isDisposed = false;

        // If AllocateStorage returns null, construction is skipped and nativePointer ends up null.
        // If GCloud_Construct throws, __isAllocMethod stays false, and the finally block frees the
        // storage before the exception propagates.
        valradex.Data.Cloud.GCloud* tempNativePointer = (valradex.Data.Cloud.GCloud*)Module1.AllocateStorage(400uL);
        bool __isAllocMethod = false;
        try
        {
            if (tempNativePointer != null)
            {
                tempNativePointer = Module1.GCloud_Construct(tempNativePointer, 0, 0, 0uL, true);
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

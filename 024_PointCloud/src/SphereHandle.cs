/*
 * Manages the lifetime of one native FSphere pointer. The parameterless constructor allocates and
 * constructs the object, while the pointer constructor adopts one as given. Teardown through
 * Dispose(true) is guarded by isDisposed inside DestroyNative, so FinalizeNative runs once on that
 * path. releasePtr abandons the pointer instead. IsDisposed reports dead when the flag is set or
 * the pointer is null.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using CyroVexInterface;

public sealed partial class SphereHandle : IDisposable
{
    public long m_Pin;
    private unsafe valradex.Data.Feature.FSphere* nativePointer;
    private volatile bool isDisposed;

    public unsafe SphereHandle(NoInit noInit)
    {
        // A handle created this way starts disposed, so Dispose(true) does nothing.
        isDisposed = true;
        nativePointer = null;
    }

    private void DestroyNative()
    {
        if (!isDisposed)
        {
            // Setting the flag before FinalizeNative keeps a second Dispose(true) from repeating
            // the release.
            isDisposed = true;
            FinalizeNative();
        }
    }

    public unsafe void releasePtr()
    {
        // This path detaches rather than destroys. FinalizeNative is not called, and later
        // disposal finds the flag already set.
        if (!isDisposed)
        {
            isDisposed = true;
            nativePointer = null;
        }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool IsDisposed()
    {
        // For example, after releasePtr both conditions hold. For a handle built from null, only
        // the pointer test does.
        return ((isDisposed || nativePointer == null) ? 1u : 0u) != 0;
    }

    public unsafe valradex.Data.Feature.FSphere* GetPointer()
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
        // The guarded release runs first. SuppressFinalize then keeps the non-disposing branch
        // from running too, and KeepAlive holds the object until this point.
        Dispose(true);
        GC.SuppressFinalize(this);
        GC.KeepAlive(this);
    }

    public unsafe SphereHandle(valradex.Data.Feature.FSphere* inNativePointer)
    {
        nativePointer = inNativePointer;
        isDisposed = false;
    }

    public unsafe SphereHandle()
    {
        isDisposed = false;

        // The storage request has size 152. If it returns null, construction is skipped and
        // nativePointer stays null.
        valradex.Data.Feature.FSphere* tempNativePointer = (valradex.Data.Feature.FSphere*)Module1.AllocateStorage(152uL);
        bool __isAllocMethod = false;
        try
        {
            if (tempNativePointer != null)
            {
                tempNativePointer = Module1.FSphere_Construct(tempNativePointer);
            }

            // This flag is only reached when FSphere_Construct returned. On a throw, the finally
            // block frees the storage via FreeStorage, and nativePointer is left unassigned.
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

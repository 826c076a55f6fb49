/*
 * Wraps a raw native Mesh pointer with a disposed flag, so managed code can tell whether the
 * pointer may still be used. The class has no finalizer. Dispose() goes through setDisposed, which
 * sets the flag once and then calls releaseManagedPtrLock. releasePtr instead detaches the pointer
 * by nulling it, without that call.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

using PointCloud;
using valradex.Data.MemSpace;

using eastl.oy;
using valradex.Data;
using valradex.Math.Algebra;
using valradex.Data.Surface;

public sealed unsafe partial class NativeMeshHandle : IDisposable {

    public long m_Pin;
    private valradex.Data.Surface.Mesh* nativePointer;
    /// <summary>
    /// volatile makes a flag written by Dispose on one thread visible to IsDisposed on another.
    /// </summary>
    private volatile bool isDisposed;

    /// <summary>
    /// Builds an empty handle that is already flagged disposed, so Dispose(true) and releasePtr do
    /// nothing on it.
    /// </summary>
    public NativeMeshHandle(NoInit A_0)
    {
        isDisposed=true;
        nativePointer=(global::valradex.Data.Surface.Mesh*)0;
    }

    private void setDisposed()
    {
        if(!isDisposed)
        {
            isDisposed=true;
            releaseManagedPtrLock();
        }
    }

    public void releasePtr()
    {
        if(!isDisposed){
            isDisposed=true;
            nativePointer=(global::valradex.Data.Surface.Mesh*)0;
        }
    }

    public Boolean IsDisposed()
    {
        // A handle built with a null pointer reports disposed even though its flag is false.
        return (isDisposed||nativePointer==(global::valradex.Data.Surface.Mesh*)0);
    }

    public valradex.Data.Surface.Mesh* @get()
    {
        return nativePointer;
    }

    [HandleProcessCorruptedStateExceptions]
    protected void Dispose([MarshalAs(UnmanagedType.U1)] Boolean A_0)
    {
        if (A_0) setDisposed();
        else releaseManagedPtrLock();
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
        GC.KeepAlive(this);
    }

    public NativeMeshHandle(valradex.Data.Surface.Mesh* inNativePointer)
    {
        nativePointer =inNativePointer;
        isDisposed=false;
    }
}

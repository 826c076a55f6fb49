/*
 * Pairs a native MF_SurfacePoint with its managed feature MMF_SurfacePoint.
 * NativeSurfacePointHandle holds the pointer and a disposed flag. MMF_SurfacePoint reads that
 * pointer through GetPointer, which the calls inherited from MMFeature also use, and adds calls
 * that set the nominal feature and fetch the nominal or result feature. Each fetched feature is
 * rebuilt into a freshly obtained native block and wrapped as a new MFSurfacePoint. On
 * Dispose(true), the MMFeature part is disposed first and the handle last.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

using PointCloud;
using valradex.Data;
using valradex.Data.Surface;
using valradex.Math.Algebra;
using eastl.oy;
    

public sealed unsafe partial class NativeSurfacePointHandle : IDisposable {

    public long m_Pin;
    private valradex.Data.Feature.MF_SurfacePoint* nativePointer;
    private volatile bool isDisposed;

    /// <summary>
    /// Creates an empty handle that is already flagged disposed, so Dispose(true) and releasePtr
    /// then do nothing.
    /// </summary>
    public NativeSurfacePointHandle(NoInit A_0)
    {
        isDisposed=true;
        nativePointer=(global::valradex.Data.Feature.MF_SurfacePoint*)0;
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
            nativePointer=(global::valradex.Data.Feature.MF_SurfacePoint*)0;
        }
    }

    public Boolean IsDisposed()
    {
        return (isDisposed||nativePointer==(global::valradex.Data.Feature.MF_SurfacePoint*)0);
    }

    public valradex.Data.Feature.MF_SurfacePoint* @get()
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

    public NativeSurfacePointHandle(valradex.Data.Feature.MF_SurfacePoint* inNativePointer)
    {
        nativePointer =inNativePointer;
        isDisposed=false;
    }
    public NativeSurfacePointHandle()
    {
        isDisposed=false;
        // Gets a 192-byte block from Module1.qrl and passes it to Module1.rci. If qrl returns
        // null, the pointer stays null, and IsDisposed() reports true even though the flag was set
        // to false above.
        var memory = (global::valradex.Data.Feature.MF_SurfacePoint*)global::Module1.qrl(192ul);
        global::valradex.Data.Feature.MF_SurfacePoint* pointer;
        try
        {
            pointer = memory != null ? global::Module1.rci(memory) : null;
        }
        catch
        {
            // If rci throws, the block is handed to FreeStorage before the exception is rethrown,
            // and the constructor fails without storing a pointer.
            global::Module1.FreeStorage(memory);
            throw;
        }
        nativePointer = pointer;
    }

    
}
namespace valradex.Data.Feature
{
    public partial class MMF_SurfacePoint : MMFeature, IMMF_SurfacePoint
    {
        private readonly NativeSurfacePointHandle m_MF_SurfacePoint;
    #region virtual methods
    public virtual unsafe int SetNominal(IMFSurfacePoint iNominalFeature)
    {
        GCHandleScope __pin1 = null;
        
        // The scope over iNominalFeature is disposed when the using block ends, after Module1.rdd
        // has returned. A null argument throws NullReferenceException at the @get call at the
        // latest.
        using(var __handle__pin1 = new GCHandleScope(iNominalFeature))
        {
            __pin1 = __handle__pin1;
            
            var __ret = global::Module1.rdd(getMF_SurfacePoint(), (global::valradex.Data.Feature.FSurfacePoint*)((IWrapper)iNominalFeature).@get());
            GC.KeepAlive(this);
            return __ret;
        }
    }
    
    public virtual unsafe IMFSurfacePoint getNominal()
    {
        var __ret = global::Module1.rdc(getMF_SurfacePoint());
        GC.KeepAlive(this);
        IMFSurfacePoint __result0;
        // A null result from Module1.rdc gives a null return without obtaining memory. Otherwise
        // Module1.vii fills a new 152-byte block from __ret, so the returned MFSurfacePoint wraps
        // that block and not __ret itself.
        if (__ret != null)
        {
            var memory = (global::valradex.Data.Feature.FSurfacePoint*)global::Module1.qrl(152ul);
            global::valradex.Data.Feature.FSurfacePoint* copy;
            try
            {
                copy = memory != null ? global::Module1.vii(memory, __ret) : null;
            }
            catch
            {
                // Uses the same cleanup as the handle constructor: the block goes to FreeStorage
                // if vii throws, and then the exception propagates.
                global::Module1.FreeStorage(memory);
                throw;
            }
            __result0 = new MFSurfacePoint(copy);
        }
        else __result0 = null;
        return __result0;
    }
    
    public virtual unsafe IMFSurfacePoint getResult()
    {
        // Follows the same steps as getNominal, except that the source pointer comes from
        // Module1.rdb.
        var __ret = global::Module1.rdb(getMF_SurfacePoint());
        GC.KeepAlive(this);
        IMFSurfacePoint __result0;
        if (__ret != null)
        {
            var memory = (global::valradex.Data.Feature.FSurfacePoint*)global::Module1.qrl(152ul);
            global::valradex.Data.Feature.FSurfacePoint* copy;
            try
            {
                copy = memory != null ? global::Module1.vii(memory, __ret) : null;
            }
            catch
            {
                global::Module1.FreeStorage(memory);
                throw;
            }
            __result0 = new MFSurfacePoint(copy);
        }
        else __result0 = null;
        return __result0;
    }

    #endregion


    public override unsafe void* GetPointer()
    {
        var __ret = m_MF_SurfacePoint.@get();
        GC.KeepAlive(this);
        return __ret;
    }

    /// <summary>
    /// Only detaches: the handle nulls its pointer and sets its flag, so later GetPointer calls
    /// return null and nothing is handed back to native code.
    /// </summary>
    public override void releasePtr()
    {
        m_MF_SurfacePoint.releasePtr();
    }
    

    public virtual unsafe MF_SurfacePoint* getMF_SurfacePoint()
    {
        return ((MF_SurfacePoint*)GetPointer());
    }

    public static unsafe MMF_SurfacePoint GcNew(MF_SurfacePoint* pNative)
    {
        return new MMF_SurfacePoint(pNative);
    }

    public void NoOpSurfaceHook()
    {
    }

    [HandleProcessCorruptedStateExceptions]
    protected override void Dispose([MarshalAs(UnmanagedType.U1)] Boolean A_0)
    {
        if(A_0){
            // The finally clause disposes the handle even when MMFeature's Dispose throws. With
            // false, the handle is left untouched.
            try { base.Dispose(true); }
            finally { m_MF_SurfacePoint.Dispose(); }
        }
        else{
            base.Dispose(false);
        }
    }

    public override bool IsDisposed
    {
        get
        {
            var __ret = m_MF_SurfacePoint.IsDisposed();
            GC.KeepAlive(this);
            return __ret;
        }
    }
    }
}

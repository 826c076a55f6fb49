/*
 * Applies to Matrix3x4 the same handle and wrapper scheme used for Matrix3x3.
 * NativeMatrix3x4Handle owns the native pointer and passes it to Module1.qqq on Dispose(), on
 * finalization, or when setPointer replaces it, unless releasePtr detached it first. MMatrix3x4
 * forwards each operation to a Module1 function, with its own pointer first and any other matrix's
 * pointer after it. It then calls GC.KeepAlive(this), so the handle cannot be finalized during the
 * native call.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

using PointCloud;
using valradex.Data;
using valradex.Data.Surface;
using valradex.Math.Algebra;
using eastl.oy;
    

public sealed unsafe class NativeMatrix3x4Handle : IDisposable {

    public long m_Pin;
    private valradex.Math.Algebra.Matrix3x4* nativePointer;
    private volatile bool isDisposed;

    public NativeMatrix3x4Handle(NoInit A_0)
    {
        isDisposed=true;
        nativePointer=(global::valradex.Math.Algebra.Matrix3x4*)0;
    }

    private void setDisposed()
    {
        if(!isDisposed)
        {
            isDisposed=true;
            doUnmanagedDelete();
        }
    }

    private void doUnmanagedDelete()
    {
         // Clears the field right after Module1.qqq, so IsDisposed() and @get see null afterwards.
         global::Module1.qqq((void*) nativePointer); nativePointer=(global::valradex.Math.Algebra.Matrix3x4*)0; 
    }

    /// <summary>
    /// Gives up ownership without calling Module1.qqq; a later Dispose(true) does nothing because
    /// the flag is already set.
    /// </summary>
    public void releasePtr()
    {
        if(!isDisposed){
            isDisposed=true;
            nativePointer=(global::valradex.Math.Algebra.Matrix3x4*)0; 
        }
    }

    public Boolean IsDisposed()
    {
        return (isDisposed||nativePointer==(global::valradex.Math.Algebra.Matrix3x4*)0);
    }

    public valradex.Math.Algebra.Matrix3x4* @get()
    {
        return nativePointer;
    }

    [HandleProcessCorruptedStateExceptions]
    protected void Dispose([MarshalAs(UnmanagedType.U1)] Boolean A_0)
    {
        if (A_0) setDisposed();
        else doUnmanagedDelete();
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
        GC.KeepAlive(this);
    }

    /// <summary>
    /// Runs Dispose(false), which calls doUnmanagedDelete directly. Dispose() suppresses this
    /// finalizer, so explicitly disposed handles never get here.
    /// </summary>
    ~NativeMatrix3x4Handle()
    {
        Dispose(false);
    }

    public NativeMatrix3x4Handle(valradex.Math.Algebra.Matrix3x4* inNativePointer)
    {
        nativePointer =inNativePointer;
        isDisposed=false;
    }

    /// <summary>
    /// Example: a live handle holding p1 that is given p2 sends p1 to Module1.qqq and then holds p2
    /// with the flag cleared. A handle that was already released or disposed just adopts p2.
    /// </summary>
    public void setPointer(valradex.Math.Algebra.Matrix3x4* iPointer)
    {
        if(!isDisposed){
            doUnmanagedDelete();
        }

        nativePointer =iPointer;
        isDisposed=false;
    }

}
namespace valradex.Math.Algebra
{
    public partial class MMatrix3x4 : IMMatrix3x4
    {
        private readonly NativeMatrix3x4Handle m_Matrix3x4;
    #region virtual methods
    public virtual unsafe Boolean IsEqual(IMMatrix3x4 MatrixToCompare)
    {
        GCHandleScope __pin1 = null;
        
        // The scope around MatrixToCompare lasts until Module1.rgl returns. A null or non-IWrapper
        // argument throws before the native call.
        using(var __handle__pin1 = new GCHandleScope(MatrixToCompare))
        {
            __pin1 = __handle__pin1;
            
            var __ret = global::Module1.rgl(getMatrix3x4(), (global::valradex.Math.Algebra.Matrix3x4*)((IWrapper)MatrixToCompare).@get());
            GC.KeepAlive(this);
            return __ret;
        }
    }
    
    public virtual unsafe Boolean IsNotEqual(IMMatrix3x4 MatrixToCompare)
    {
        GCHandleScope __pin1 = null;
        
        using(var __handle__pin1 = new GCHandleScope(MatrixToCompare))
        {
            __pin1 = __handle__pin1;
            
            var __ret = global::Module1.rgk(getMatrix3x4(), (global::valradex.Math.Algebra.Matrix3x4*)((IWrapper)MatrixToCompare).@get());
            GC.KeepAlive(this);
            return __ret;
        }
    }
    
    public virtual unsafe void InitIdentity()
    {
        global::Module1.rgj(getMatrix3x4());
        GC.KeepAlive(this);
    }
    public virtual unsafe Boolean IsIdentity()
    {
        var __ret = global::Module1.lzj(getMatrix3x4());
        GC.KeepAlive(this);
        return __ret;
    }
    public virtual unsafe Boolean IsNull()
    {
        var __ret = global::Module1.rfv(getMatrix3x4());
        GC.KeepAlive(this);
        return __ret;
    }
    
    public virtual unsafe void Interpolate(Double iParam, IMMatrix3x4 iMat0, IMMatrix3x4 iMat1)
    {
        GCHandleScope __pin1 = null;
        GCHandleScope __pin2 = null;
        
        // The nested scopes keep iMat0 and iMat1 covered across Module1.rfu. iParam passes through
        // unchanged, and its range is not checked here.
        using(var __handle__pin1 = new GCHandleScope(iMat0))
        {
            __pin1 = __handle__pin1;
            
            using(var __handle__pin2 = new GCHandleScope(iMat1))
            {
                __pin2 = __handle__pin2;
                
                global::Module1.rfu(getMatrix3x4(), iParam, (global::valradex.Math.Algebra.Matrix3x4*)((IWrapper)iMat0).@get(), (global::valradex.Math.Algebra.Matrix3x4*)((IWrapper)iMat1).@get());
            }
            
        }
        // Placed after both scopes close, so this wrapper stays reachable for the whole native
        // call.
        GC.KeepAlive(this);
    }

    #endregion


    /// <summary>
    /// Returns null once the handle has been released or disposed, and getMatrix3x4 and every
    /// operation above use that value.
    /// </summary>
    public virtual unsafe void* @get()
    {
        var __ret = m_Matrix3x4.@get();
        GC.KeepAlive(this);
        return __ret;
    }

    public virtual void releasePtr()
    {
        m_Matrix3x4.releasePtr();
    }
    

    public virtual unsafe Matrix3x4* getMatrix3x4()
    {
        return ((Matrix3x4*)@get());
    }

    public virtual bool IsDisposed
    {
        get
        {
            var __ret = m_Matrix3x4.IsDisposed();
            GC.KeepAlive(this);
            return __ret;
        }
    }

    public static unsafe MMatrix3x4 GcNew(Matrix3x4* pNative)
    {
        return new MMatrix3x4(pNative);
    }

    public void NoOpMatrix34Hook()
    {
    }

    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] Boolean A_0)
    {
        // With false nothing happens here, because the handle's own finalizer covers that path.
        if(A_0){
            m_Matrix3x4.Dispose(); 
        }
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
        GC.KeepAlive(this);
    }

    }
    public class MMatrix3x4Static : IMMatrix3x4Static
    {

        public MMatrix3x4Static()
        {
        }
    }
}

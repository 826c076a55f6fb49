/*
 * Connects a native Matrix3x3 to the managed MMatrix3x3 through NativeMatrix3x3Handle. Unlike the
 * mesh and surface-point handles, this handle passes its pointer to Module1.qqq when it is
 * disposed, finalized or replaced. Each matrix operation fetches the pointer through getMatrix3x3
 * and passes it, along with any other matrices' pointers, to a Module1 function. It then calls
 * GC.KeepAlive(this), which keeps the wrapper, and so its handle field, reachable until the native
 * call has returned, so the handle's finalizer cannot run mid-call.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

using PointCloud;
using valradex.Data;
using valradex.Data.Surface;
using valradex.Math.Algebra;
using eastl.oy;
    

public sealed unsafe class NativeMatrix3x3Handle : IDisposable {

    public long m_Pin;
    private valradex.Math.Algebra.Matrix3x3* nativePointer;
    /// <summary>
    /// volatile makes a flag written by Dispose on one thread visible to IsDisposed on another.
    /// </summary>
    private volatile bool isDisposed;

    public NativeMatrix3x3Handle(NoInit A_0)
    {
        isDisposed=true;
        nativePointer=(global::valradex.Math.Algebra.Matrix3x3*)0;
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
         // Clears the field right after Module1.qqq, so IsDisposed() reports true and @get returns
         // null from then on.
         global::Module1.qqq((void*) nativePointer); nativePointer=(global::valradex.Math.Algebra.Matrix3x3*)0; 
    }

    /// <summary>
    /// Detaches without calling Module1.qqq: the pointer is forgotten and the flag is set, so a
    /// later Dispose(true) skips doUnmanagedDelete because setDisposed sees the flag.
    /// </summary>
    public void releasePtr()
    {
        if(!isDisposed){
            isDisposed=true;
            nativePointer=(global::valradex.Math.Algebra.Matrix3x3*)0; 
        }
    }

    public Boolean IsDisposed()
    {
        return (isDisposed||nativePointer==(global::valradex.Math.Algebra.Matrix3x3*)0);
    }

    public valradex.Math.Algebra.Matrix3x3* @get()
    {
        return nativePointer;
    }

    [HandleProcessCorruptedStateExceptions]
    protected void Dispose([MarshalAs(UnmanagedType.U1)] Boolean A_0)
    {
        // Dispose(false) calls doUnmanagedDelete without checking the flag, while Dispose(true)
        // goes through setDisposed, which runs it only while the flag is still false.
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
    /// Reached only for handles that were not disposed through Dispose(), since that method calls
    /// GC.SuppressFinalize.
    /// </summary>
    ~NativeMatrix3x3Handle()
    {
        Dispose(false);
    }

    public NativeMatrix3x3Handle(valradex.Math.Algebra.Matrix3x3* inNativePointer)
    {
        nativePointer =inNativePointer;
        isDisposed=false;
    }
    
    /// <summary>
    /// Replaces the owned pointer. For example, setPointer(p2) on a live handle holding p1 sends p1
    /// to Module1.qqq and then holds p2 with the flag cleared. After releasePtr or Dispose, the old
    /// pointer is left alone and p2 is simply adopted.
    /// </summary>
    public void setPointer(valradex.Math.Algebra.Matrix3x3* iPointer)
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
    public partial class MMatrix3x3 : IMMatrix3x3
    {
        /// <summary>
        /// Readonly, so the handle stays the same object for the wrapper's whole life, and each
        /// GC.KeepAlive(this) also keeps this handle reachable.
        /// </summary>
        private readonly NativeMatrix3x3Handle m_Matrix3x3;
    #region virtual methods
    public virtual unsafe Boolean IsEqual(IMMatrix3x3 MatrixToCompare)
    {
        GCHandleScope __pin1 = null;
        
        // __pin1 only mirrors the scope. The scope over MatrixToCompare ends with the using block,
        // after Module1.rfs has returned. A null argument, or one that does not implement
        // IWrapper, throws before any native call.
        using(var __handle__pin1 = new GCHandleScope(MatrixToCompare))
        {
            __pin1 = __handle__pin1;
            
            var __ret = global::Module1.rfs(getMatrix3x3(), (global::valradex.Math.Algebra.Matrix3x3*)((IWrapper)MatrixToCompare).@get());
            GC.KeepAlive(this);
            return __ret;
        }
    }
    
    public virtual unsafe Boolean IsNotEqual(IMMatrix3x3 MatrixToCompare)
    {
        GCHandleScope __pin1 = null;
        
        using(var __handle__pin1 = new GCHandleScope(MatrixToCompare))
        {
            __pin1 = __handle__pin1;
            
            // Follows the same steps as IsEqual, with Module1.rfr.
            var __ret = global::Module1.rfr(getMatrix3x3(), (global::valradex.Math.Algebra.Matrix3x3*)((IWrapper)MatrixToCompare).@get());
            GC.KeepAlive(this);
            return __ret;
        }
    }
    
    public virtual unsafe void InitIdentity()
    {
        global::Module1.rfp(getMatrix3x3());
        GC.KeepAlive(this);
    }
    public virtual unsafe Boolean IsNull()
    {
        var __ret = global::Module1.rfo(getMatrix3x3());
        GC.KeepAlive(this);
        return __ret;
    }
    public virtual unsafe Boolean IsOrthonormal(Boolean iKeepOnlyDirectRotation)
    {
        var __ret = global::Module1.rfn(getMatrix3x3(), iKeepOnlyDirectRotation);
        GC.KeepAlive(this);
        return __ret;
    }
    public virtual unsafe Boolean IsDiagonalAndPositive()
    {
        var __ret = global::Module1.rfm(getMatrix3x3());
        GC.KeepAlive(this);
        return __ret;
    }
    public virtual unsafe void InitNull()
    {
        global::Module1.rfl(getMatrix3x3());
        GC.KeepAlive(this);
    }
    public virtual unsafe void InitRotOx(Double Rotation_angle_in_radian)
    {
        global::Module1.rfk(getMatrix3x3(), Rotation_angle_in_radian);
        GC.KeepAlive(this);
    }
    public virtual unsafe void InitRotOy(Double Rotation_angle_in_radian)
    {
        global::Module1.rfj(getMatrix3x3(), Rotation_angle_in_radian);
        GC.KeepAlive(this);
    }
    public virtual unsafe void InitRotOz(Double Rotation_angle_in_radian)
    {
        global::Module1.rfi(getMatrix3x3(), Rotation_angle_in_radian);
        GC.KeepAlive(this);
    }
    public virtual unsafe Int32 InitRot(Double AngX, Double AngY, Double AngZ, Int16 Unit, Int16 iSequence)
    {
        // All five values go to Module1.rfh unchanged, with no range or unit check here, and its
        // Int32 result is returned as is.
        var __ret = global::Module1.rfh(getMatrix3x3(), AngX, AngY, AngZ, Unit, iSequence);
        GC.KeepAlive(this);
        return __ret;
    }
    
    public virtual unsafe void ComputeSVD(IMMatrix3x3 U, IMMatrix3x3 S, IMMatrix3x3 Vt)
    {
        GCHandleScope __pin1 = null;
        GCHandleScope __pin2 = null;
        GCHandleScope __pin3 = null;
        
        // The three scopes nest in U, S, Vt order and are disposed in reverse, so all three stay
        // open across Module1.rfd. The pointers follow this matrix's pointer in that same order.
        using(var __handle__pin1 = new GCHandleScope(U))
        {
            __pin1 = __handle__pin1;
            
            using(var __handle__pin2 = new GCHandleScope(S))
            {
                __pin2 = __handle__pin2;
                
                using(var __handle__pin3 = new GCHandleScope(Vt))
                {
                    __pin3 = __handle__pin3;
                    
                    global::Module1.rfd(getMatrix3x3(), (global::valradex.Math.Algebra.Matrix3x3*)((IWrapper)U).@get(), (global::valradex.Math.Algebra.Matrix3x3*)((IWrapper)S).@get(), (global::valradex.Math.Algebra.Matrix3x3*)((IWrapper)Vt).@get());
                }
            }
            
        }
        // Placed after the using blocks, so this wrapper stays reachable until all three scopes
        // are closed.
        GC.KeepAlive(this);
    }
    
    public virtual unsafe void ComputeGramSchmidtOrtho(IMMatrix3x3 ortho)
    {
        GCHandleScope __pin1 = null;
        
        using(var __handle__pin1 = new GCHandleScope(ortho))
        {
            __pin1 = __handle__pin1;
            
            global::Module1.rfc(getMatrix3x3(), (global::valradex.Math.Algebra.Matrix3x3*)((IWrapper)ortho).@get());
        }
        GC.KeepAlive(this);
    }
    
    public virtual unsafe void Interpolate(Double iParam, IMMatrix3x3 iMat0, IMMatrix3x3 iMat1)
    {
        GCHandleScope __pin1 = null;
        GCHandleScope __pin2 = null;
        
        using(var __handle__pin1 = new GCHandleScope(iMat0))
        {
            __pin1 = __handle__pin1;
            
            using(var __handle__pin2 = new GCHandleScope(iMat1))
            {
                __pin2 = __handle__pin2;
                
                // iParam is passed through unchanged, between this matrix's pointer and the two
                // other matrices' pointers, and its range is not checked here.
                global::Module1.rfb(getMatrix3x3(), iParam, (global::valradex.Math.Algebra.Matrix3x3*)((IWrapper)iMat0).@get(), (global::valradex.Math.Algebra.Matrix3x3*)((IWrapper)iMat1).@get());
            }
            
        }
        GC.KeepAlive(this);
    }
        
    public virtual unsafe Boolean IsScaleTransform()
    {
        var __ret = global::Module1.rex(getMatrix3x3());
        GC.KeepAlive(this);
        return __ret;
    }
    
    public virtual unsafe Boolean IsRotationTransform()
    {
        var __ret = global::Module1.rew(getMatrix3x3());
        GC.KeepAlive(this);
        return __ret;
    }

    #endregion


    /// <summary>
    /// Returns the handle's current pointer, which is null after releasePtr or Dispose; every
    /// getMatrix3x3 call goes through this.
    /// </summary>
    public virtual unsafe void* @get()
    {
        var __ret = m_Matrix3x3.@get();
        GC.KeepAlive(this);
        return __ret;
    }

    public virtual void releasePtr()
    {
        m_Matrix3x3.releasePtr();
    }
    

    public virtual unsafe Matrix3x3* getMatrix3x3()
    {
        return ((Matrix3x3*)@get());
    }

    public virtual bool IsDisposed
    {
        get
        {
            var __ret = m_Matrix3x3.IsDisposed();
            GC.KeepAlive(this);
            return __ret;
        }
    }

    public static unsafe MMatrix3x3 GcNew(Matrix3x3* pNative)
    {
        return new MMatrix3x3(pNative);
    }

    public void NoOpMatrixHook()
    {
    }

    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] Boolean A_0)
    {
        // Only an explicit Dispose releases the handle here. With false nothing happens, because
        // the handle has its own finalizer for that path.
        if(A_0){
            m_Matrix3x3.Dispose(); 
        }
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
        GC.KeepAlive(this);
    }

    }
    public class MMatrix3x3Static : IMMatrix3x3Static
    {

        public MMatrix3x3Static()
        {
        }
    }
}

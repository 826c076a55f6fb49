/*
 * Wraps a native record of six double values named X, Y, Z, Phi, Theta and Kappa behind the handle
 * held in swigCPtr. Every accessor passes that handle to a LowLevelSdkPINVOKE entry point, then
 * checks SWIGPendingException and rethrows any exception the native call left pending. Ownership
 * is tracked by swigCMemOwnBase. Instances made by the public constructors own their native object
 * and delete it on Dispose or finalization. Wrappers built with cMemoryOwn false only reference a
 * native object and never delete it.
 */
namespace GarveTo {

using System;
using System.Runtime.InteropServices;

public class ImgExteriorOrientationC : IDisposable {
  /// <summary>
  /// HandleRef ties the native pointer to this wrapper, so the wrapper stays reachable and cannot
  /// be finalized while a native call that received the handle is still running.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True when this wrapper must delete the native object; Dispose clears it before deleting, so
  /// the deletion happens at most once.
  /// </summary>
  private bool swigCMemOwnBase;
  
  /// <summary>
  /// Adopts an existing native pointer; cMemoryOwn decides whether Dispose later deletes it, so
  /// pass false for pointers another wrapper already owns.
  /// </summary>
  internal ImgExteriorOrientationC(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }
  
  /// <summary>
  /// A null wrapper maps to a zero pointer rather than throwing, so IsEqual, the copy constructor
  /// and the assign method forward a null argument as IntPtr.Zero.
  /// </summary>
  internal static HandleRef getCPtr(ImgExteriorOrientationC obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
  
  /// <summary>
  /// Runs only for instances that were never disposed, because Dispose suppresses finalization.
  /// </summary>
  ~ImgExteriorOrientationC() {
    Dispose();
  }
  
  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        // Only an owning wrapper deletes; a non-owning one, such as the result of the assign
        // method, just drops its pointer.
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          LowLevelSdkPINVOKE.delete_ImgExteriorOrientationC(swigCPtr);
        }
        // Zeroing the handle makes any repeated Dispose skip this whole block.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      // Called whether or not a pointer was released, so the finalizer never runs after an
      // explicit Dispose.
      GC.SuppressFinalize(this);
    }
  }
  
  public ImgExteriorOrientationC() : this(LowLevelSdkPINVOKE.new_ImgExteriorOrientationC__SWIG_0(), true) {
  }
  
  /// <summary>
  /// Creates a new owning native copy of oSecond; the pending-exception check runs only after the
  /// base constructor has already wrapped the returned pointer.
  /// </summary>
  public ImgExteriorOrientationC(ImgExteriorOrientationC oSecond) : this(LowLevelSdkPINVOKE.new_ImgExteriorOrientationC__SWIG_1(ImgExteriorOrientationC.getCPtr(oSecond)), true) {
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }
  
  /// <summary>
  /// Each getter reads its value from the native object first and checks for a pending exception
  /// afterwards, so a pending error is thrown in place of the value just read.
  /// </summary>
  public double GetX() {
    double ret = LowLevelSdkPINVOKE.ImgExteriorOrientationC_GetX(swigCPtr);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
  
  public void SetX(double dX) {
    LowLevelSdkPINVOKE.ImgExteriorOrientationC_SetX(swigCPtr, dX);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }
  
  public double GetY() {
    double ret = LowLevelSdkPINVOKE.ImgExteriorOrientationC_GetY(swigCPtr);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
  
  public void SetY(double dY) {
    LowLevelSdkPINVOKE.ImgExteriorOrientationC_SetY(swigCPtr, dY);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }
  
  public double GetZ() {
    double ret = LowLevelSdkPINVOKE.ImgExteriorOrientationC_GetZ(swigCPtr);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
  
  public void SetZ(double dZ) {
    LowLevelSdkPINVOKE.ImgExteriorOrientationC_SetZ(swigCPtr, dZ);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }
  
  public double GetPhi() {
    double ret = LowLevelSdkPINVOKE.ImgExteriorOrientationC_GetPhi(swigCPtr);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
  
  public void SetPhi(double dPhi) {
    LowLevelSdkPINVOKE.ImgExteriorOrientationC_SetPhi(swigCPtr, dPhi);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }
  
  public double GetTheta() {
    double ret = LowLevelSdkPINVOKE.ImgExteriorOrientationC_GetTheta(swigCPtr);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
  
  public void SetTheta(double dTheta) {
    LowLevelSdkPINVOKE.ImgExteriorOrientationC_SetTheta(swigCPtr, dTheta);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }
  
  public double GetKappa() {
    double ret = LowLevelSdkPINVOKE.ImgExteriorOrientationC_GetKappa(swigCPtr);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
  
  public void SetKappa(double dKappa) {
    LowLevelSdkPINVOKE.ImgExteriorOrientationC_SetKappa(swigCPtr, dKappa);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }
  
  /// <summary>
  /// The comparison is done entirely by the native side; this wrapper only forwards both handles.
  /// </summary>
  public bool IsEqual(ImgExteriorOrientationC rCmpObject) {
    bool ret = LowLevelSdkPINVOKE.ImgExteriorOrientationC_IsEqual(swigCPtr, ImgExteriorOrientationC.getCPtr(rCmpObject));
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
  
  /// <summary>
  /// Copies oSecond into this object and returns a new wrapper over the returned pointer that does
  /// not own it, so only the original wrapper deletes the native object.
  /// </summary>
  public ImgExteriorOrientationC AssignImgExteriorOrientationC(ImgExteriorOrientationC oSecond) {
    ImgExteriorOrientationC ret = new ImgExteriorOrientationC(LowLevelSdkPINVOKE.ImgExteriorOrientationC_AssignImgExteriorOrientationC(swigCPtr, ImgExteriorOrientationC.getCPtr(oSecond)), false);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}

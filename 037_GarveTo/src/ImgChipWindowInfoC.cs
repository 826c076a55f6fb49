/*
 * Wraps a native chip window described by four doubles: X, Y, width and height. The wrapper stores
 * them only in native code and reaches them through LowLevelSdkPINVOKE getters and setters that
 * rethrow any pending native error. It uses the same HandleRef ownership and one-time Dispose
 * pattern as the other wrappers. Instances are passed by handle to the chip-window setters of
 * ImageInfoC and returned as new owning wrappers by its getters.
 */
using System;
using System.Runtime.InteropServices;

namespace GarveTo {

public class ImgChipWindowInfoC : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  /// <summary>
  /// cMemoryOwn is true for constructors and the ImageInfoC getters, and false for the result of
  /// AssignImgChipWindowInfoC.
  /// </summary>
  internal ImgChipWindowInfoC(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ImgChipWindowInfoC obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ImgChipWindowInfoC() {
    Dispose();
  }

  public virtual void Dispose() {
    // Locking on the instance lets an explicit Dispose and the finalizer run safely in either
    // order; only the first of them with ownership deletes the native object.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          LowLevelSdkPINVOKE.delete_ImgChipWindowInfoC(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public ImgChipWindowInfoC() : this(LowLevelSdkPINVOKE.new_ImgChipWindowInfoC__SWIG_0(), true) {
  }

  /// <summary>
  /// Copies through native code; a null oSecond is passed as a zero handle.
  /// </summary>
  public ImgChipWindowInfoC(ImgChipWindowInfoC oSecond) : this(LowLevelSdkPINVOKE.new_ImgChipWindowInfoC__SWIG_1(ImgChipWindowInfoC.getCPtr(oSecond)), true) {
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }

  public double GetX() {
    double ret = LowLevelSdkPINVOKE.ImgChipWindowInfoC_GetX(swigCPtr);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The value is passed on unchecked; any limits on coordinates or size are enforced, if at all,
  /// in native code.
  /// </summary>
  public void SetX(double dX) {
    LowLevelSdkPINVOKE.ImgChipWindowInfoC_SetX(swigCPtr, dX);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }

  public double GetY() {
    double ret = LowLevelSdkPINVOKE.ImgChipWindowInfoC_GetY(swigCPtr);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void SetY(double dY) {
    LowLevelSdkPINVOKE.ImgChipWindowInfoC_SetY(swigCPtr, dY);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }

  public double GetWindowWidth() {
    double ret = LowLevelSdkPINVOKE.ImgChipWindowInfoC_GetWindowWidth(swigCPtr);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void SetWindowWidth(double dWindowWidth) {
    LowLevelSdkPINVOKE.ImgChipWindowInfoC_SetWindowWidth(swigCPtr, dWindowWidth);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }

  public double GetWindowHeight() {
    double ret = LowLevelSdkPINVOKE.ImgChipWindowInfoC_GetWindowHeight(swigCPtr);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void SetWindowHeight(double dWindowHeight) {
    LowLevelSdkPINVOKE.ImgChipWindowInfoC_SetWindowHeight(swigCPtr, dWindowHeight);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Equality is decided entirely by native code, not by reference or by comparing the four managed
  /// getters.
  /// </summary>
  public bool IsEqual(ImgChipWindowInfoC rCmpObject) {
    bool ret = LowLevelSdkPINVOKE.ImgChipWindowInfoC_IsEqual(swigCPtr, ImgChipWindowInfoC.getCPtr(rCmpObject));
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public ImgChipWindowInfoC AssignImgChipWindowInfoC(ImgChipWindowInfoC oSecond) {
    // The returned wrapper refers to the pointer that native code returns, and does not free it when disposed.
    ImgChipWindowInfoC ret = new ImgChipWindowInfoC(LowLevelSdkPINVOKE.ImgChipWindowInfoC_AssignImgChipWindowInfoC(swigCPtr, ImgChipWindowInfoC.getCPtr(oSecond)), false);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}

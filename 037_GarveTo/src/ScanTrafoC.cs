/*
 * Wraps a native transform made of translation, rotation, scale and a clockwise flag. Each method
 * passes the stored handle to a LowLevelSdkPINVOKE entry and then rethrows any exception that the
 * native call left pending. An ownership flag decides whether Dispose, or the finalizer as a
 * fallback, deletes the native object. Objects built by the public constructors own their pointer.
 * Wrappers built through the internal constructor own it only when cMemoryOwn is true.
 */
namespace GarveTo {


using System;
using System.Runtime.InteropServices;

public class ScanTrafoC : IDisposable {
  /// <summary>
  /// Pairing the pointer with this wrapper keeps the wrapper reachable until each native call
  /// returns, so the finalizer cannot delete the object in the middle of a call.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True only while this wrapper must delete the native object; Dispose clears it before deleting,
  /// so a second Dispose or the finalizer never deletes twice.
  /// </summary>
  private bool swigCMemOwnBase;

  /// <summary>
  /// Pass false for a pointer whose lifetime something else manages; such a wrapper never deletes
  /// it.
  /// </summary>
  internal ScanTrafoC(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Lets callers pass a null ScanTrafoC to native methods; it reaches them as a zero pointer.
  /// </summary>
  internal static HandleRef getCPtr(ScanTrafoC obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Runs only if Dispose was never called, because Dispose suppresses finalization.
  /// </summary>
  ~ScanTrafoC() {
    Dispose();
  }

  /// <summary>
  /// The lock stops two threads, such as the finalizer and a caller, from deleting the same
  /// pointer. The handle is reset even when this wrapper does not own it. After that, later calls
  /// pass a zero handle instead of a pointer that another owner may already have freed.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          LowLevelSdkPINVOKE.delete_ScanTrafoC(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      // Runs on every call, including repeated ones after the handle is already zero.
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// The native default object belongs to this wrapper, so Dispose deletes it.
  /// </summary>
  public ScanTrafoC() : this(LowLevelSdkPINVOKE.new_ScanTrafoC__SWIG_0(), true) {
  }

  /// <summary>
  /// Builds an owned transform from three offsets, three rotations, three scale factors and the
  /// rotation direction.
  /// </summary>
  public ScanTrafoC(double deltaX, double deltaY, double deltaZ, double rotX, double rotY, double rotZ, double scaleX, double scaleY, double scaleZ, bool clockwise) : this(LowLevelSdkPINVOKE.new_ScanTrafoC__SWIG_1(deltaX, deltaY, deltaZ, rotX, rotY, rotZ, scaleX, scaleY, scaleZ, clockwise), true) {
  }

  /// <summary>
  /// Same as the ten-argument form but without a direction, which leaves the native constructor to
  /// choose it.
  /// </summary>
  public ScanTrafoC(double deltaX, double deltaY, double deltaZ, double rotX, double rotY, double rotZ, double scaleX, double scaleY, double scaleZ) : this(LowLevelSdkPINVOKE.new_ScanTrafoC__SWIG_2(deltaX, deltaY, deltaZ, rotX, rotY, rotZ, scaleX, scaleY, scaleZ), true) {
  }

  public void SetTranslation(double X, double Y, double Z) {
    LowLevelSdkPINVOKE.ScanTrafoC_SetTranslation(swigCPtr, X, Y, Z);
    // Every call is followed by this check, so a native error surfaces here as a managed exception
    // rather than being lost.
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }

  public void SetRotation(double X, double Y, double Z, bool clockwise) {
    LowLevelSdkPINVOKE.ScanTrafoC_SetRotation__SWIG_0(swigCPtr, X, Y, Z, clockwise);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The overload without a direction leaves the native side to decide what happens to the stored
  /// clockwise flag.
  /// </summary>
  public void SetRotation(double X, double Y, double Z) {
    LowLevelSdkPINVOKE.ScanTrafoC_SetRotation__SWIG_1(swigCPtr, X, Y, Z);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }

  public void SetScale(double X, double Y, double Z) {
    LowLevelSdkPINVOKE.ScanTrafoC_SetScale(swigCPtr, X, Y, Z);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The native side fills all three out values in one call.
  /// </summary>
  public void GetTranslation(out double X, out double Y, out double Z) {
    LowLevelSdkPINVOKE.ScanTrafoC_GetTranslation(swigCPtr, out X, out Y, out Z);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }

  public void GetRotation(out double X, out double Y, out double Z) {
    LowLevelSdkPINVOKE.ScanTrafoC_GetRotation__SWIG_0(swigCPtr, out X, out Y, out Z);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Unlike the other getters, the direction comes back through the wrapped native bool pointer
  /// rather than an out parameter; a null clockwise sends a zero pointer.
  /// </summary>
  public void GetRotation(out double X, out double Y, out double Z, SWIGTYPE_p_bool clockwise) {
    LowLevelSdkPINVOKE.ScanTrafoC_GetRotation__SWIG_1(swigCPtr, out X, out Y, out Z, SWIGTYPE_p_bool.getCPtr(clockwise));
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }

  public void GetScale(out double X, out double Y, out double Z) {
    LowLevelSdkPINVOKE.ScanTrafoC_GetScale(swigCPtr, out X, out Y, out Z);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }

  public void SetNoScale() {
    LowLevelSdkPINVOKE.ScanTrafoC_SetNoScale(swigCPtr);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }

  public double GetTranslationX() {
    // The value is captured before the pending check, so a native error throws and the value is
    // discarded instead of returned.
    double ret = LowLevelSdkPINVOKE.ScanTrafoC_GetTranslationX(swigCPtr);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public double GetTranslationY() {
    double ret = LowLevelSdkPINVOKE.ScanTrafoC_GetTranslationY(swigCPtr);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public double GetTranslationZ() {
    double ret = LowLevelSdkPINVOKE.ScanTrafoC_GetTranslationZ(swigCPtr);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public double GetRotationX() {
    double ret = LowLevelSdkPINVOKE.ScanTrafoC_GetRotationX(swigCPtr);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public double GetRotationY() {
    double ret = LowLevelSdkPINVOKE.ScanTrafoC_GetRotationY(swigCPtr);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public double GetRotationZ() {
    double ret = LowLevelSdkPINVOKE.ScanTrafoC_GetRotationZ(swigCPtr);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public double GetScaleX() {
    double ret = LowLevelSdkPINVOKE.ScanTrafoC_GetScaleX(swigCPtr);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public double GetScaleY() {
    double ret = LowLevelSdkPINVOKE.ScanTrafoC_GetScaleY(swigCPtr);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public double GetScaleZ() {
    double ret = LowLevelSdkPINVOKE.ScanTrafoC_GetScaleZ(swigCPtr);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Reports the stored rotation direction as a bool, with no pointer wrapper needed.
  /// </summary>
  public bool GetRotationDirCLW() {
    bool ret = LowLevelSdkPINVOKE.ScanTrafoC_GetRotationDirCLW(swigCPtr);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}

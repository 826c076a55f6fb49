/*
 * Wraps one native interior-orientation object behind a handle and exposes its status, X and Y,
 * camera constant, cross-hair position and virtual camera constant. Every call passes the handle
 * to a LowLevelSdkPINVOKE function and then checks SWIGPendingException, so an error recorded on
 * the native side is rethrown here as a managed exception. The ownership flag decides whether
 * Dispose deletes the native object, and the finalizer calls Dispose. After Dispose the handle is
 * zero, so later calls do nothing.
 */
namespace GarveTo {

using System;
using System.Runtime.InteropServices;

public class ImgInteriorOrientationC : IDisposable {
  /// <summary>
  /// HandleRef keeps this wrapper reachable for the whole native call, so the finalizer cannot
  /// delete the object in the middle of a call.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// Public constructors set this to true; the wrapper returned by AssignImgInteriorOrientationC
  /// sets it to false.
  /// </summary>
  private bool swigCMemOwnBase;


  /// <summary>
  /// Adopts an existing native pointer, and cMemoryOwn decides whether Dispose will delete it.
  /// </summary>
  internal ImgInteriorOrientationC(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null wrapper becomes a zero handle, so passing null to the copy constructor, IsEqual or
  /// assignment hands the native side a null pointer.
  /// </summary>
  internal static HandleRef getCPtr(ImgInteriorOrientationC obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Runs only when Dispose was never called, because Dispose suppresses finalization.
  /// </summary>
  ~ImgInteriorOrientationC() {
    Dispose();
  }

  /** Modes for Interior Orientation.
        *@addtogroup int_orientation Interior Orientation
            @{
    @name Interior Orientation
    @anchor group_int_orientation
    */

  public enum InteriorOrientationStatusT
  {
      /// <summary>
      /// Crosses the native boundary as an int: IOS_NONE is 0 and IOS_ORIENTATION_AVAILABLE is 1,
      /// so reordering these changes the values exchanged.
      /// </summary>
      IOS_NONE,
      IOS_ORIENTATION_AVAILABLE
  }

  /// <summary>
  /// Clears the ownership flag before the native delete, so a later call cannot delete the same
  /// pointer twice; a pointer it does not own is only dropped.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          LowLevelSdkPINVOKE.delete_ImgInteriorOrientationC(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      // Also suppresses the finalizer when the handle was already zero, so a repeat call stays
      // harmless.
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// Creates a fresh native object that this wrapper owns.
  /// </summary>
  public ImgInteriorOrientationC() : this(LowLevelSdkPINVOKE.new_ImgInteriorOrientationC__SWIG_0(), true) {
  }

  /// <summary>
  /// The native side copies oSecond; the wrapper already owns the new pointer by the time the
  /// pending-exception check runs.
  /// </summary>
  public ImgInteriorOrientationC(ImgInteriorOrientationC oSecond) : this(LowLevelSdkPINVOKE.new_ImgInteriorOrientationC__SWIG_1(ImgInteriorOrientationC.getCPtr(oSecond)), true) {
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }

  public InteriorOrientationStatusT GetIntOrientationStatus() {
    // The int result is cast without a range check, so a native value other than 0 or 1 becomes an
    // unnamed enum value instead of failing.
    InteriorOrientationStatusT ret = (InteriorOrientationStatusT)LowLevelSdkPINVOKE.ImgInteriorOrientationC_GetIntOrientationStatus(swigCPtr);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void SetIntOrientationStatus(InteriorOrientationStatusT eIntOrientationStatus) {
    LowLevelSdkPINVOKE.ImgInteriorOrientationC_SetIntOrientationStatus(swigCPtr, (int)eIntOrientationStatus);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }

  public double GetX() {
    double ret = LowLevelSdkPINVOKE.ImgInteriorOrientationC_GetX(swigCPtr);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void SetX(double dX) {
    // The value goes to native code unchanged; any rejection shows up only through the pending
    // exception that follows.
    LowLevelSdkPINVOKE.ImgInteriorOrientationC_SetX(swigCPtr, dX);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }

  public double GetY() {
    double ret = LowLevelSdkPINVOKE.ImgInteriorOrientationC_GetY(swigCPtr);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void SetY(double dY) {
    LowLevelSdkPINVOKE.ImgInteriorOrientationC_SetY(swigCPtr, dY);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }

  public double GetCameraConstant() {
    double ret = LowLevelSdkPINVOKE.ImgInteriorOrientationC_GetCameraConstant(swigCPtr);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void SetCameraConstant(double dCameraConstant) {
    LowLevelSdkPINVOKE.ImgInteriorOrientationC_SetCameraConstant(swigCPtr, dCameraConstant);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }

  public double GetCrossHairX() {
    double ret = LowLevelSdkPINVOKE.ImgInteriorOrientationC_GetCrossHairX(swigCPtr);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void SetCrossHairX(double dX) {
    LowLevelSdkPINVOKE.ImgInteriorOrientationC_SetCrossHairX(swigCPtr, dX);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }

  public double GetCrossHairY() {
    double ret = LowLevelSdkPINVOKE.ImgInteriorOrientationC_GetCrossHairY(swigCPtr);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void SetCrossHairY(double dY) {
    LowLevelSdkPINVOKE.ImgInteriorOrientationC_SetCrossHairY(swigCPtr, dY);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Reads a different native value from GetCameraConstant, so setting one does not update the
  /// other on this side.
  /// </summary>
  public double getVirtualCameraConst() {
    double ret = LowLevelSdkPINVOKE.ImgInteriorOrientationC_getVirtualCameraConst(swigCPtr);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setVirtualCameraConst(double dCameraConstant) {
    LowLevelSdkPINVOKE.ImgInteriorOrientationC_setVirtualCameraConst(swigCPtr, dCameraConstant);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }

  public bool IsEqual(ImgInteriorOrientationC rCmpObject) {
    // The comparison is done natively on the two handles; a null argument is sent as a zero
    // pointer.
    bool ret = LowLevelSdkPINVOKE.ImgInteriorOrientationC_IsEqual(swigCPtr, ImgInteriorOrientationC.getCPtr(rCmpObject));
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns a new wrapper that does not own the pointer returned by native assignment; disposing it
  /// leaves that pointer alone, so both wrappers must not end up owning one object.
  /// </summary>
  public ImgInteriorOrientationC AssignImgInteriorOrientationC(ImgInteriorOrientationC oSecond) {
    ImgInteriorOrientationC ret = new ImgInteriorOrientationC(LowLevelSdkPINVOKE.ImgInteriorOrientationC_AssignImgInteriorOrientationC(swigCPtr, ImgInteriorOrientationC.getCPtr(oSecond)), false);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}

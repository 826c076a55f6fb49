/*
 * Wraps a native camera description: calibration status, camera model and property enums, pixel
 * size and Y scale, chip width and height, the K1 and K2 values, serial number and firmware
 * number. Each getter and setter forwards the stored HandleRef to a LowLevelSdkPINVOKE function
 * and then rethrows any error recorded in SWIGPendingException. Enum values cross the boundary as
 * ints in both directions. Ownership follows the same pattern as the other wrappers: constructors
 * create owning wrappers, Dispose or the finalizer deletes the native object at most once, and
 * AssignImgCameraInfoC returns a non-owning wrapper.
 */
using System;
using System.Runtime.InteropServices;

namespace GarveTo {

public class ImgCameraInfoC : IDisposable {
  /// <summary>
  /// The wrapper is the HandleRef target, which keeps it alive for the length of each native call
  /// that receives this handle.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// Decides whether Dispose deletes the native object or only drops the pointer.
  /// </summary>
  private bool swigCMemOwnBase;

  internal ImgCameraInfoC(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Null becomes a zero handle, which is how IsEqual, the copy constructor and assignment pass a
  /// missing argument to native code.
  /// </summary>
  internal static HandleRef getCPtr(ImgCameraInfoC obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ImgCameraInfoC() {
    Dispose();
  }

  public virtual void Dispose() {
    // The lock serializes explicit disposal with finalization; the flag is cleared before the
    // delete call, so the native object is freed at most once.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          LowLevelSdkPINVOKE.delete_ImgCameraInfoC(swigCPtr);
        }
        // Clearing the handle means later calls pass a zero pointer to native code instead of a
        // freed one.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// No explicit values, so CS_NONE is 0, CS_EXT_ORIENTATION_AVAILABLE is 1 and
  /// CS_DISTORTION_AVAILABLE is 2. These are the ints exchanged with native code.
  /// </summary>
  public enum CalibrationStatusT {
    CS_NONE,
    CS_EXT_ORIENTATION_AVAILABLE,
    CS_DISTORTION_AVAILABLE
  }

  /// <summary>
  /// CM_UNDEFINED is pinned to 0 and the rest count up from it: CM_MICRON_MT9P031 is 1,
  /// CM_ST_VS6724 is 2 and CM_APTINA_AR0134 is 3. Reordering the members would change the ints sent
  /// to native code.
  /// </summary>
  public enum CameraModelT {
    CM_UNDEFINED = 0,
    CM_MICRON_MT9P031,
    CM_ST_VS6724,
    CM_APTINA_AR0134
  }

  /// <summary>
  /// Implicit values: CPR_NONE is 0, CPR_FIXEDFOCUS is 1 and CPR_AUTOFOCUS is 2.
  /// </summary>
  public enum CameraPropertyT {
    CPR_NONE,
    CPR_FIXEDFOCUS,
    CPR_AUTOFOCUS
  }

  /// <summary>
  /// Public, unlike the internal default constructor of ImageInfoC, so callers can build camera
  /// info and pass it to SetCameraCalibrationCameraInfo.
  /// </summary>
  public ImgCameraInfoC() : this(LowLevelSdkPINVOKE.new_ImgCameraInfoC__SWIG_0(), true) {
  }

  /// <summary>
  /// A null oSecond reaches native code as a zero handle; the resulting object is owned by the new
  /// wrapper.
  /// </summary>
  public ImgCameraInfoC(ImgCameraInfoC oSecond) : this(LowLevelSdkPINVOKE.new_ImgCameraInfoC__SWIG_1(ImgCameraInfoC.getCPtr(oSecond)), true) {
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }

  public ImgCameraInfoC.CalibrationStatusT GetCalibrationStatus() {
    // The int is cast with no range check, so a native value outside 0 to 2 comes back as an
    // unnamed enum value rather than an error.
    ImgCameraInfoC.CalibrationStatusT ret = (ImgCameraInfoC.CalibrationStatusT)LowLevelSdkPINVOKE.ImgCameraInfoC_GetCalibrationStatus(swigCPtr);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void SetCalibrationStatus(ImgCameraInfoC.CalibrationStatusT eCalibrationStatus) {
    // Any int-backed value is accepted here, including one that is not a declared member; only
    // native code can reject it.
    LowLevelSdkPINVOKE.ImgCameraInfoC_SetCalibrationStatus(swigCPtr, (int)eCalibrationStatus);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }

  public ImgCameraInfoC.CameraModelT GetCameraModel() {
    ImgCameraInfoC.CameraModelT ret = (ImgCameraInfoC.CameraModelT)LowLevelSdkPINVOKE.ImgCameraInfoC_GetCameraModel(swigCPtr);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void SetCameraModel(ImgCameraInfoC.CameraModelT eCameraModel) {
    LowLevelSdkPINVOKE.ImgCameraInfoC_SetCameraModel(swigCPtr, (int)eCameraModel);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }

  public ImgCameraInfoC.CameraPropertyT GetCameraProperty() {
    ImgCameraInfoC.CameraPropertyT ret = (ImgCameraInfoC.CameraPropertyT)LowLevelSdkPINVOKE.ImgCameraInfoC_GetCameraProperty(swigCPtr);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void SetCameraProperty(ImgCameraInfoC.CameraPropertyT eCameraProperty) {
    LowLevelSdkPINVOKE.ImgCameraInfoC_SetCameraProperty(swigCPtr, (int)eCameraProperty);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }

  public double GetPixelSize() {
    double ret = LowLevelSdkPINVOKE.ImgCameraInfoC_GetPixelSize(swigCPtr);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void SetPixelSize(double dPixelSize) {
    LowLevelSdkPINVOKE.ImgCameraInfoC_SetPixelSize(swigCPtr, dPixelSize);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }

  public double GetYPixelScale() {
    double ret = LowLevelSdkPINVOKE.ImgCameraInfoC_GetYPixelScale(swigCPtr);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void SetYPixelScale(double dYPixelScale) {
    LowLevelSdkPINVOKE.ImgCameraInfoC_SetYPixelScale(swigCPtr, dYPixelScale);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Returned as ushort, so the width is limited to 0 through 65535; the same holds for the height
  /// and for both setters.
  /// </summary>
  public ushort GetChipDimensionWidth() {
    ushort ret = LowLevelSdkPINVOKE.ImgCameraInfoC_GetChipDimensionWidth(swigCPtr);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void SetChipDimensionWidth(ushort unChipDimensionWidth) {
    LowLevelSdkPINVOKE.ImgCameraInfoC_SetChipDimensionWidth(swigCPtr, unChipDimensionWidth);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }

  public ushort GetChipDimensionHeight() {
    ushort ret = LowLevelSdkPINVOKE.ImgCameraInfoC_GetChipDimensionHeight(swigCPtr);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void SetChipDimensionHeight(ushort unChipDimensionHeight) {
    LowLevelSdkPINVOKE.ImgCameraInfoC_SetChipDimensionHeight(swigCPtr, unChipDimensionHeight);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }

  public double GetK1() {
    double ret = LowLevelSdkPINVOKE.ImgCameraInfoC_GetK1(swigCPtr);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void SetK1(double dK1) {
    LowLevelSdkPINVOKE.ImgCameraInfoC_SetK1(swigCPtr, dK1);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }

  public double GetK2() {
    double ret = LowLevelSdkPINVOKE.ImgCameraInfoC_GetK2(swigCPtr);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void SetK2(double dK2) {
    LowLevelSdkPINVOKE.ImgCameraInfoC_SetK2(swigCPtr, dK2);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Returned as an unsigned 32-bit value, without sign or conversion, as are the firmware number
  /// and its setter.
  /// </summary>
  public uint GetCameraSerialNum() {
    uint ret = LowLevelSdkPINVOKE.ImgCameraInfoC_GetCameraSerialNum(swigCPtr);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void SetCameraSerialNum(uint ulCameraSerialNum) {
    LowLevelSdkPINVOKE.ImgCameraInfoC_SetCameraSerialNum(swigCPtr, ulCameraSerialNum);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }

  public uint GetFirmwareVersion() {
    uint ret = LowLevelSdkPINVOKE.ImgCameraInfoC_GetFirmwareVersion(swigCPtr);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void SetFirmwareVersion(uint ulFirmwareVersion) {
    LowLevelSdkPINVOKE.ImgCameraInfoC_SetFirmwareVersion(swigCPtr, ulFirmwareVersion);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }

  public bool IsEqual(ImgCameraInfoC rCmpObject) {
    // A null rCmpObject is passed as a zero handle; how native code compares against it is not
    // handled here.
    bool ret = LowLevelSdkPINVOKE.ImgCameraInfoC_IsEqual(swigCPtr, ImgCameraInfoC.getCPtr(rCmpObject));
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public ImgCameraInfoC AssignImgCameraInfoC(ImgCameraInfoC oSecond) {
    // The returned wrapper does not own the pointer that native code returns.
    ImgCameraInfoC ret = new ImgCameraInfoC(LowLevelSdkPINVOKE.ImgCameraInfoC_AssignImgCameraInfoC(swigCPtr, ImgCameraInfoC.getCPtr(oSecond)), false);
    // The pending check runs after the non-owning wrapper is built. Disposing that wrapper only
    // clears its handle, and the handle stays valid only while native code keeps the object alive.
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}

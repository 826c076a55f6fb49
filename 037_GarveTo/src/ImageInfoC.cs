/*
 * Wraps a native image-info object behind a HandleRef and forwards each call through
 * LowLevelSdkPINVOKE, passing that handle as the first argument. Setters pass the handles of other
 * wrapper objects (image, exterior and interior orientation, chip window, camera info), some keyed
 * by one or two uint unique ids. Getters turn each returned pointer into a new owning wrapper, or
 * into null for a zero pointer. After every native call the shared SWIGPendingException state is
 * checked, and any pending error is rethrown as a managed exception. Dispose, called directly or
 * by the finalizer, frees the native object at most once, and only if this wrapper owns it.
 */
using System;
using System.Runtime.InteropServices;

namespace GarveTo {

public class ImageInfoC : IDisposable {
  /// <summary>
  /// Because HandleRef holds this wrapper as its target, the garbage collector cannot finalize the
  /// wrapper while a native call that received the handle is still running.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// When true, Dispose deletes the native object. When false, Dispose only forgets the pointer and
  /// leaves freeing to whoever owns it.
  /// </summary>
  private bool swigCMemOwnBase;

  /// <summary>
  /// Takes the pointer as given, with no null check; a zero pointer makes Dispose skip the delete
  /// entirely.
  /// </summary>
  internal ImageInfoC(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null wrapper maps to a zero handle, so native code receives a null pointer rather than the
  /// call throwing in managed code.
  /// </summary>
  internal static HandleRef getCPtr(ImageInfoC obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Runs only if Dispose was never called, because Dispose suppresses finalization.
  /// </summary>
  ~ImageInfoC() {
    Dispose();
  }

  public virtual void Dispose() {
    // The lock keeps a finalizer and an explicit Dispose from deleting the same native object
    // twice.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          // The flag is cleared before the delete call, so a repeated Dispose cannot reach the
          // delete a second time.
          swigCMemOwnBase = false;
          LowLevelSdkPINVOKE.delete_ImageInfoC(swigCPtr);
        }
        // After disposal every method passes a zero handle to native code, because the wrappers
        // never check for it themselves.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      // Called on every path, including when the handle was already zero, so a disposed or empty
      // wrapper never reaches the finalizer.
      GC.SuppressFinalize(this);
    }
  }

  public void SetImage(ImgImageC oImgImage) {
    LowLevelSdkPINVOKE.ImageInfoC_SetImage(swigCPtr, ImgImageC.getCPtr(oImgImage));
    // Native errors are recorded rather than thrown across the native boundary, so each call must
    // check and rethrow them before returning.
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }

  public void SetExteriorOrientation(ImgExteriorOrientationC oImgExteriorOrientation) {
    LowLevelSdkPINVOKE.ImageInfoC_SetExteriorOrientation(swigCPtr, ImgExteriorOrientationC.getCPtr(oImgExteriorOrientation));
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }

  public void SetInteriorOrientation(uint nUniqueId, ImgInteriorOrientationC oImgInteriorOrientation, bool overwrite) {
    // With overwrite, this overload calls a separate native entry point from the overload that
    // omits it; what overwrite changes is decided in native code.
    LowLevelSdkPINVOKE.ImageInfoC_SetInteriorOrientation__SWIG_0(swigCPtr, nUniqueId, ImgInteriorOrientationC.getCPtr(oImgInteriorOrientation), overwrite);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }

  public void SetInteriorOrientation(uint nUniqueId, ImgInteriorOrientationC oImgInteriorOrientation) {
    // Passes no overwrite flag, so the native entry point decides how an existing entry under
    // nUniqueId is treated.
    LowLevelSdkPINVOKE.ImageInfoC_SetInteriorOrientation__SWIG_1(swigCPtr, nUniqueId, ImgInteriorOrientationC.getCPtr(oImgInteriorOrientation));
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }

  public void SetChipWindowInfo(uint nUniqueId, ImgChipWindowInfoC oImgChipWindowInfo, bool overwrite) {
    LowLevelSdkPINVOKE.ImageInfoC_SetChipWindowInfo__SWIG_0(swigCPtr, nUniqueId, ImgChipWindowInfoC.getCPtr(oImgChipWindowInfo), overwrite);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }

  public void SetChipWindowInfo(uint nUniqueId, ImgChipWindowInfoC oImgChipWindowInfo) {
    LowLevelSdkPINVOKE.ImageInfoC_SetChipWindowInfo__SWIG_1(swigCPtr, nUniqueId, ImgChipWindowInfoC.getCPtr(oImgChipWindowInfo));
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }

  public void SetCameraCalibrationCameraInfo(uint nUniqueId, ImgCameraInfoC oImgCameraInfo, bool overwrite) {
    LowLevelSdkPINVOKE.ImageInfoC_SetCameraCalibrationCameraInfo__SWIG_0(swigCPtr, nUniqueId, ImgCameraInfoC.getCPtr(oImgCameraInfo), overwrite);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }

  public void SetCameraCalibrationCameraInfo(uint nUniqueId, ImgCameraInfoC oImgCameraInfo) {
    LowLevelSdkPINVOKE.ImageInfoC_SetCameraCalibrationCameraInfo__SWIG_1(swigCPtr, nUniqueId, ImgCameraInfoC.getCPtr(oImgCameraInfo));
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }

  public void SetCameraCalibrationExteriorOrientation(uint nUniqueId, ImgExteriorOrientationC oImgExteriorOrientation, bool overwrite) {
    LowLevelSdkPINVOKE.ImageInfoC_SetCameraCalibrationExteriorOrientation__SWIG_0(swigCPtr, nUniqueId, ImgExteriorOrientationC.getCPtr(oImgExteriorOrientation), overwrite);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }

  public void SetCameraCalibrationExteriorOrientation(uint nUniqueId, ImgExteriorOrientationC oImgExteriorOrientation) {
    LowLevelSdkPINVOKE.ImageInfoC_SetCameraCalibrationExteriorOrientation__SWIG_1(swigCPtr, nUniqueId, ImgExteriorOrientationC.getCPtr(oImgExteriorOrientation));
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }

  public void SetCameraCalibrationChipWindowInfo(uint nUniqueId, uint nChipWindowInfoUniqueId, ImgChipWindowInfoC oImgChipWindowInfo, bool overwrite) {
    // Takes two ids: nUniqueId for the calibration entry and nChipWindowInfoUniqueId for the chip
    // window inside it.
    LowLevelSdkPINVOKE.ImageInfoC_SetCameraCalibrationChipWindowInfo__SWIG_0(swigCPtr, nUniqueId, nChipWindowInfoUniqueId, ImgChipWindowInfoC.getCPtr(oImgChipWindowInfo), overwrite);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }

  public void SetCameraCalibrationChipWindowInfo(uint nUniqueId, uint nChipWindowInfoUniqueId, ImgChipWindowInfoC oImgChipWindowInfo) {
    LowLevelSdkPINVOKE.ImageInfoC_SetCameraCalibrationChipWindowInfo__SWIG_1(swigCPtr, nUniqueId, nChipWindowInfoUniqueId, ImgChipWindowInfoC.getCPtr(oImgChipWindowInfo));
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }

  public ImgImageC GetImage() {
    IntPtr cPtr = LowLevelSdkPINVOKE.ImageInfoC_GetImage(swigCPtr);
    // The new wrapper owns the returned pointer, so disposing it deletes that native object. Each
    // call returns a separate wrapper that the caller should dispose.
    ImgImageC ret = (cPtr == IntPtr.Zero) ? null : new ImgImageC(cPtr, true);
    // The check runs after the wrapper is built. If an exception is pending, that wrapper is not
    // returned and is freed only by its finalizer.
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public ImgExteriorOrientationC GetExteriorOrientation() {
    IntPtr cPtr = LowLevelSdkPINVOKE.ImageInfoC_GetExteriorOrientation(swigCPtr);
    ImgExteriorOrientationC ret = (cPtr == IntPtr.Zero) ? null : new ImgExteriorOrientationC(cPtr, true);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public ImgInteriorOrientationC GetInteriorOrientation() {
    IntPtr cPtr = LowLevelSdkPINVOKE.ImageInfoC_GetInteriorOrientation(swigCPtr);
    ImgInteriorOrientationC ret = (cPtr == IntPtr.Zero) ? null : new ImgInteriorOrientationC(cPtr, true);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public ImgChipWindowInfoC GetChipWindowInfo() {
    IntPtr cPtr = LowLevelSdkPINVOKE.ImageInfoC_GetChipWindowInfo(swigCPtr);
    ImgChipWindowInfoC ret = (cPtr == IntPtr.Zero) ? null : new ImgChipWindowInfoC(cPtr, true);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public ImgCameraInfoC GetCameraCalibrationCameraInfo() {
    IntPtr cPtr = LowLevelSdkPINVOKE.ImageInfoC_GetCameraCalibrationCameraInfo(swigCPtr);
    ImgCameraInfoC ret = (cPtr == IntPtr.Zero) ? null : new ImgCameraInfoC(cPtr, true);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public ImgExteriorOrientationC GetCameraCalibrationExteriorOrientation() {
    IntPtr cPtr = LowLevelSdkPINVOKE.ImageInfoC_GetCameraCalibrationExteriorOrientation(swigCPtr);
    ImgExteriorOrientationC ret = (cPtr == IntPtr.Zero) ? null : new ImgExteriorOrientationC(cPtr, true);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public ImgChipWindowInfoC GetCameraCalibrationChipWindowInfo() {
    IntPtr cPtr = LowLevelSdkPINVOKE.ImageInfoC_GetCameraCalibrationChipWindowInfo(swigCPtr);
    ImgChipWindowInfoC ret = (cPtr == IntPtr.Zero) ? null : new ImgChipWindowInfoC(cPtr, true);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public uint GetInteriorOrientationUniqueId() {
    // The id is returned as the raw uint; this code does not compare it with INVALID_UNIQUE_ID.
    uint ret = LowLevelSdkPINVOKE.ImageInfoC_GetInteriorOrientationUniqueId(swigCPtr);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public uint GetChipWindowInfoUniqueId() {
    uint ret = LowLevelSdkPINVOKE.ImageInfoC_GetChipWindowInfoUniqueId(swigCPtr);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public uint GetCameraCalibrationUniqueId() {
    uint ret = LowLevelSdkPINVOKE.ImageInfoC_GetCameraCalibrationUniqueId(swigCPtr);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public uint GetCameraCalibrationChipWindowInfoUniqueId() {
    uint ret = LowLevelSdkPINVOKE.ImageInfoC_GetCameraCalibrationChipWindowInfoUniqueId(swigCPtr);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Read from native code once, when the type is first initialized, and then held as a managed
  /// constant for the rest of the process.
  /// </summary>
  public static readonly uint INVALID_UNIQUE_ID = LowLevelSdkPINVOKE.ImageInfoC_INVALID_UNIQUE_ID_get();

  /// <summary>
  /// Internal, so only code in this assembly can create an empty ImageInfoC; the native object it
  /// makes is owned and deleted on Dispose.
  /// </summary>
  internal ImageInfoC() : this(LowLevelSdkPINVOKE.new_ImageInfoC__SWIG_0(), true) {
  }

  /// <summary>
  /// A null other is passed as a zero handle; any native error during the copy is rethrown after
  /// the new wrapper already holds the result pointer.
  /// </summary>
  public ImageInfoC(ImageInfoC other) : this(LowLevelSdkPINVOKE.new_ImageInfoC__SWIG_1(ImageInfoC.getCPtr(other)), true) {
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }

}

}

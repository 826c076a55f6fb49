/*
 * Wraps a native image record behind the handle in swigCPtr and exposes its fields through paired
 * getters and setters. Each of them calls into LowLevelSdkPINVOKE and then rethrows any exception
 * the native call left pending. Enumerated fields cross the boundary as plain ints and are cast to
 * and from the nested enums. Strings come back as native UTF-16 pointers, converted with
 * Marshal.PtrToStringUni. Public constructors create and own a native object, which Dispose or the
 * finalizer deletes once; wrappers built with cMemoryOwn false never delete.
 */
namespace GarveTo {

using System;
using System.Runtime.InteropServices;

public class ImgImageC : IDisposable {
  /// <summary>
  /// Held as a HandleRef so this wrapper cannot be collected while a native call is still using the
  /// pointer.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// Decides whether Dispose deletes the native object; it is set to false before the delete so a
  /// second Dispose cannot free it again.
  /// </summary>
  private bool swigCMemOwnBase;
  
  /// <summary>
  /// Takes over cPtr as is; callers pass false when the pointer belongs to another wrapper, as
  /// AssignImgImageC does.
  /// </summary>
  internal ImgImageC(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }
  
  /// <summary>
  /// Turns a null wrapper into a zero pointer, so methods taking another ImgImageC send IntPtr.Zero
  /// for null instead of failing in managed code.
  /// </summary>
  internal static HandleRef getCPtr(ImgImageC obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
  
  /// <summary>
  /// Reached only when Dispose was never called, since Dispose suppresses finalization.
  /// </summary>
  ~ImgImageC() {
    Dispose();
  }
  
  public virtual void Dispose() {
    lock(this) {
      // A zero handle means the wrapper was already disposed, so nothing is deleted twice.
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          LowLevelSdkPINVOKE.delete_ImgImageC(swigCPtr);
        }
        // The handle is cleared for owning and non-owning wrappers alike, which detaches this
        // wrapper from the native object.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }
  
  public ImgImageC() : this(LowLevelSdkPINVOKE.new_ImgImageC__SWIG_0(), true) {
  }
  
  /// <summary>
  /// Makes an independent, owned native copy of oSecond; a pending native error is thrown after the
  /// new pointer is already wrapped.
  /// </summary>
  public ImgImageC(ImgImageC oSecond) : this(LowLevelSdkPINVOKE.new_ImgImageC__SWIG_1(ImgImageC.getCPtr(oSecond)), true) {
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }
  
  /// <summary>
  /// Equality is decided by the native side, not by comparing wrapper references, so two distinct
  /// wrappers can compare equal.
  /// </summary>
  public bool IsEqual(ImgImageC rCmpObject) {
    bool ret = LowLevelSdkPINVOKE.ImgImageC_IsEqual(swigCPtr, ImgImageC.getCPtr(rCmpObject));
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
  
  /// <summary>
  /// Copies oSecond into this object; the returned wrapper refers to this object's native instance
  /// and does not own it.
  /// </summary>
  public ImgImageC AssignImgImageC(ImgImageC oSecond) {
    ImgImageC ret = new ImgImageC(LowLevelSdkPINVOKE.ImgImageC_AssignImgImageC(swigCPtr, ImgImageC.getCPtr(oSecond)), false);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
  
  /// <summary>
  /// The native int is cast straight to the enum, and C# accepts any int here. A value such as 0,
  /// which ImageStatusT does not name, comes back as an unnamed enum value instead of an error.
  /// </summary>
  public ImgImageC.ImageStatusT GetImageStatus() {
    ImgImageC.ImageStatusT ret = (ImgImageC.ImageStatusT)LowLevelSdkPINVOKE.ImgImageC_GetImageStatus(swigCPtr);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
  
  public void SetImageStatus(ImgImageC.ImageStatusT eImageStatus) {
    // The cast sends the enum's numeric value, so IMS_CAMERA_UPSIDE_DOWN travels as 1.
    LowLevelSdkPINVOKE.ImgImageC_SetImageStatus(swigCPtr, (int)eImageStatus);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }
  
  /// <summary>
  /// Kinds are distinct values 0 to 3 rather than bits, so compare the result with equality.
  /// </summary>
  public ImgImageC.ImageKindT GetImageKind() {
    ImgImageC.ImageKindT ret = (ImgImageC.ImageKindT)LowLevelSdkPINVOKE.ImgImageC_GetImageKind(swigCPtr);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
  
  public void SetImageKind(ImgImageC.ImageKindT eImageKind) {
    LowLevelSdkPINVOKE.ImgImageC_SetImageKind(swigCPtr, (int)eImageKind);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }
  
  public ImgImageC.CameraT GetCameraType() {
    ImgImageC.CameraT ret = (ImgImageC.CameraT)LowLevelSdkPINVOKE.ImgImageC_GetCameraType(swigCPtr);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
  
  public void SetCameraType(ImgImageC.CameraT eCameraType) {
    LowLevelSdkPINVOKE.ImgImageC_SetCameraType(swigCPtr, (int)eCameraType);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }
  
  /// <summary>
  /// FF_UNDEFINED is 0, so a field the native side never set may read back as that member.
  /// </summary>
  public ImgImageC.FileFormatT GetFileFormatFlag() {
    ImgImageC.FileFormatT ret = (ImgImageC.FileFormatT)LowLevelSdkPINVOKE.ImgImageC_GetFileFormatFlag(swigCPtr);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
  
  public void SetFileFormatFlag(ImgImageC.FileFormatT eFileFormatFlag) {
    LowLevelSdkPINVOKE.ImgImageC_SetFileFormatFlag(swigCPtr, (int)eFileFormatFlag);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }
  
  /// <summary>
  /// Preview bits may be combined, so a result of 3 means both PF_PREVIEW and PF_THUMB.
  /// </summary>
  public ImgImageC.PreviewFlagT GetPreviewFlag() {
    ImgImageC.PreviewFlagT ret = (ImgImageC.PreviewFlagT)LowLevelSdkPINVOKE.ImgImageC_GetPreviewFlag(swigCPtr);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
  
  public void SetPreviewFlag(ImgImageC.PreviewFlagT ePreviewFlag) {
    LowLevelSdkPINVOKE.ImgImageC_SetPreviewFlag(swigCPtr, (int)ePreviewFlag);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }
  
  /// <summary>
  /// Availability bits can arrive combined, for example 0x5 for AF_ANGLE_HZ together with AF_HASH.
  /// The cast keeps the combined value, so test single bits with a bitwise AND rather than
  /// equality.
  /// </summary>
  public ImgImageC.AvailabilityFlagT GetAvailabilityFlag() {
    ImgImageC.AvailabilityFlagT ret = (ImgImageC.AvailabilityFlagT)LowLevelSdkPINVOKE.ImgImageC_GetAvailabilityFlag(swigCPtr);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
  
  /// <summary>
  /// A mask such as AF_ANGLE_V | AF_INCL_CROSS, which is 0x12, passes through the int cast
  /// unchanged.
  /// </summary>
  public void SetAvailabilityFlag(ImgImageC.AvailabilityFlagT eAvailabilityFlag) {
    LowLevelSdkPINVOKE.ImgImageC_SetAvailabilityFlag(swigCPtr, (int)eAvailabilityFlag);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }
  
  /// <summary>
  /// Returned as stored natively; this wrapper applies no unit conversion or range check to any of
  /// the angle or inclination values.
  /// </summary>
  public double GetHzAngle() {
    double ret = LowLevelSdkPINVOKE.ImgImageC_GetHzAngle(swigCPtr);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
  
  public void SetHzAngle(double dHzAngle) {
    LowLevelSdkPINVOKE.ImgImageC_SetHzAngle(swigCPtr, dHzAngle);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }
  
  public double GetVAngle() {
    double ret = LowLevelSdkPINVOKE.ImgImageC_GetVAngle(swigCPtr);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
  
  public void SetVAngle(double dVAngle) {
    LowLevelSdkPINVOKE.ImgImageC_SetVAngle(swigCPtr, dVAngle);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }
  
  public double GetInclinationLength() {
    double ret = LowLevelSdkPINVOKE.ImgImageC_GetInclinationLength(swigCPtr);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
  
  public void SetInclinationLength(double dInclinationLength) {
    LowLevelSdkPINVOKE.ImgImageC_SetInclinationLength(swigCPtr, dInclinationLength);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }
  
  public double GetInclinationCross() {
    double ret = LowLevelSdkPINVOKE.ImgImageC_GetInclinationCross(swigCPtr);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
  
  public void SetInclinationCross(double dInclinationCross) {
    LowLevelSdkPINVOKE.ImgImageC_SetInclinationCross(swigCPtr, dInclinationCross);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }
  
  public ImgImageC.DimensionFormatT GetDimensionFormat() {
    ImgImageC.DimensionFormatT ret = (ImgImageC.DimensionFormatT)LowLevelSdkPINVOKE.ImgImageC_GetDimensionFormat(swigCPtr);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
  
  public void SetDimensionFormat(ImgImageC.DimensionFormatT eDimensionFormat) {
    LowLevelSdkPINVOKE.ImgImageC_SetDimensionFormat(swigCPtr, (int)eDimensionFormat);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }
  
  /// <summary>
  /// Width and height travel as UInt16, so they range from 0 to 65535, and a larger size cannot be
  /// set through this class.
  /// </summary>
  public UInt16 GetDimensionWidth() {
    UInt16 ret = LowLevelSdkPINVOKE.ImgImageC_GetDimensionWidth(swigCPtr);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
  
  public void SetDimensionWidth(UInt16 unDimensionWidth) {
    LowLevelSdkPINVOKE.ImgImageC_SetDimensionWidth(swigCPtr, unDimensionWidth);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }
  
  public UInt16 GetDimensionHeight() {
    UInt16 ret = LowLevelSdkPINVOKE.ImgImageC_GetDimensionHeight(swigCPtr);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
  
  public void SetDimensionHeight(UInt16 unDimensionHeight) {
    LowLevelSdkPINVOKE.ImgImageC_SetDimensionHeight(swigCPtr, unDimensionHeight);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }
  
  /// <summary>
  /// PtrToStringUni copies UTF-16 characters up to the first null into a managed string; a zero
  /// pointer from the native side yields null rather than an empty string.
  /// </summary>
  public string GetImageFileName() {
    string ret = Marshal.PtrToStringUni(LowLevelSdkPINVOKE.ImgImageC_GetImageFileName(swigCPtr));
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
  
  /// <summary>
  /// The bool comes from the native setter unchanged; this wrapper does no length check of its own
  /// against MAX_IMAGE_FILENAME_SIZE before the call.
  /// </summary>
  public bool SetImageFileName(string szImageFileName) {
    bool ret = LowLevelSdkPINVOKE.ImgImageC_SetImageFileName(swigCPtr, szImageFileName);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
  
  public string GetImageFileExtension() {
    string ret = Marshal.PtrToStringUni(LowLevelSdkPINVOKE.ImgImageC_GetImageFileExtension(swigCPtr));
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
  
  /// <summary>
  /// Same pattern as the file name setter, with MAX_IMAGE_FILEEXTENSION_SIZE as the related limit,
  /// and the native result is returned as is.
  /// </summary>
  public bool SetImageFileExtension(string szImageFileExtension) {
    bool ret = LowLevelSdkPINVOKE.ImgImageC_SetImageFileExtension(swigCPtr, szImageFileExtension);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
  
  public string GetImageDescription() {
    string ret = Marshal.PtrToStringUni(LowLevelSdkPINVOKE.ImgImageC_GetImageDescription(swigCPtr));
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
  
  /// <summary>
  /// No check against MAX_IMAGE_DESCRIPTION_SIZE happens here, so any limit is applied only by the
  /// native setter.
  /// </summary>
  public bool SetImageDescription(string szImageDescription) {
    bool ret = LowLevelSdkPINVOKE.ImgImageC_SetImageDescription(swigCPtr, szImageDescription);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
  
  /// <summary>
  /// The double is passed through as is; this class does not convert it to a DateTime.
  /// </summary>
  public double GetCreationTime() {
    double ret = LowLevelSdkPINVOKE.ImgImageC_GetCreationTime(swigCPtr);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
  
  public void SetCreationTime(double dCreationTime) {
    LowLevelSdkPINVOKE.ImgImageC_SetCreationTime(swigCPtr, dCreationTime);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }
  
  public uint GetFirmwareVersion() {
    uint ret = LowLevelSdkPINVOKE.ImgImageC_GetFirmwareVersion(swigCPtr);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
  
  public void SetFirmwareVersion(uint ulFirmwareVersion) {
    LowLevelSdkPINVOKE.ImgImageC_SetFirmwareVersion(swigCPtr, ulFirmwareVersion);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }
  
  /// <summary>
  /// Read as stored natively; AF_HASH in the availability flags is the bit named for this field.
  /// </summary>
  public uint GetFileHash() {
    uint ret = LowLevelSdkPINVOKE.ImgImageC_GetFileHash(swigCPtr);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
  
  public void SetFileHash(uint ulFileHash) {
    LowLevelSdkPINVOKE.ImgImageC_SetFileHash(swigCPtr, ulFileHash);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Holds a single bit value; GetImageStatus may still return other ints through the unchecked
  /// cast.
  /// </summary>
  public enum ImageStatusT {
    IMS_CAMERA_UPSIDE_DOWN = 0x1
  }

  public enum ImageKindT {
    IK_PHOTO = 0x0,
    IK_SCREENSHOT = 0x1,
    IK_VIDEO = 0x2,
    IK_FIELDSKETCH = 0x3
  }

  /// <summary>
  /// Each member is a separate bit (1, 2, 4, 8, 16), so any combination fits in one int without
  /// overlap.
  /// </summary>
  public enum AvailabilityFlagT {
    AF_ANGLE_HZ = 0x1,
    AF_ANGLE_V = 0x2,
    AF_HASH = 0x4,
    AF_INCL_LENGTH = 0x8,
    AF_INCL_CROSS = 0x10
  }

  public enum FileFormatT {
    FF_UNDEFINED = 0x0,
    FF_JPEG = 0x1,
    FF_TIFF = 0x2,
    FF_RAW = 0x3,
    FF_BMP = 0x4,
    FF_MPEG = 0x5,
    FF_AVI = 0x6
  }

  public enum PreviewFlagT {
    PF_PREVIEW = 0x1,
    PF_THUMB = 0x2
  }

  /// <summary>
  /// Two exclusive values, 0 and 1, so test them with equality.
  /// </summary>
  public enum DimensionFormatT {
    DF_LANDSCAPE = 0x0,
    DF_PORTRAIT = 0x1
  }

  /// <summary>
  /// CT_NONE is 0, the value a zero-filled int reads back as.
  /// </summary>
  public enum CameraT {
    CT_NONE = 0x0,
    CT_OVERVIEW_CAM = 0x1,
    CT_DATALOGGER_CAM = 0x2,
    CT_ONAXIS_CAM = 0x3
  }

  /// <summary>
  /// These limits are fetched from the native side once, when the class's static fields are
  /// initialized, not on every access.
  /// </summary>
  public static readonly int MAX_IMAGE_DESCRIPTION_SIZE = LowLevelSdkPINVOKE.ImgImageC_MAX_IMAGE_DESCRIPTION_SIZE_get();
  public static readonly int MAX_IMAGE_FILENAME_SIZE = LowLevelSdkPINVOKE.ImgImageC_MAX_IMAGE_FILENAME_SIZE_get();
  public static readonly int MAX_IMAGE_FILEEXTENSION_SIZE = LowLevelSdkPINVOKE.ImgImageC_MAX_IMAGE_FILEEXTENSION_SIZE_get();
}

}

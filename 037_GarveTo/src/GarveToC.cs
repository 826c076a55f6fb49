/*
 * Wraps one native project object: each public method passes this wrapper's native handle and its
 * arguments to a LowLevelSdkPINVOKE entry point and returns the native result unchanged. Station
 * infos are added and read back by index, while scans, images and panorama images are set, fetched
 * and removed by a unique id. Output units and the HeXML version are stored through their own
 * setters, and GenerateHeXML and GeneratePts write output to a path. Every call uses the same
 * handle, so a call made after Dispose passes a zero handle to native code.
 */
namespace GarveTo {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Managed handle to one native meltario project; the native object is freed either by Dispose or,
/// failing that, by the finalizer.
/// </summary>
public class GarveToC : IDisposable {
  /// <summary>
  /// HandleRef keeps this wrapper reachable for the whole length of each native call that receives
  /// the pointer. Dispose resets it to zero to mark the native object as released.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True while this wrapper must delete the native object. It is protected so that subclasses can
  /// read and clear it.
  /// </summary>
  protected bool swigCMemOwn;

  /// <summary>
  /// With cMemoryOwn false, the wrapper is only a view: Dispose drops the handle but never deletes
  /// the native object.
  /// </summary>
  internal GarveToC(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null wrapper maps to a zero handle, so native code receives a null pointer instead of
  /// managed code throwing NullReferenceException.
  /// </summary>
  internal static HandleRef getCPtr(GarveToC obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~GarveToC() {
    Dispose();
  }

  public virtual void Dispose() {
    // The lock keeps the check-then-delete sequence from running twice at once. The ownership flag
    // is cleared before the delete, so a second Dispose finds nothing to free.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          LowLevelSdkPINVOKE.delete_GarveToC(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      // This runs even when the handle was already zero, so a disposed object is never queued for
      // finalization.
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// Allocates a new native project, and this wrapper takes ownership of it.
  /// </summary>
  public GarveToC() : this(LowLevelSdkPINVOKE.new_GarveToC(), true) {
  }

  public void ClearAll() {
    LowLevelSdkPINVOKE.GarveToC_ClearAll(swigCPtr);
  }

  public void ClearStationInfos() {
    LowLevelSdkPINVOKE.GarveToC_ClearStationInfos(swigCPtr);
  }

  public uint AddStationInfo(StationInfoC spStationInfo) {
    uint ret = LowLevelSdkPINVOKE.GarveToC_AddStationInfo(swigCPtr, StationInfoC.getCPtr(spStationInfo));
    return ret;
  }

  public uint GetNumStationInfos() {
    uint ret = LowLevelSdkPINVOKE.GarveToC_GetNumStationInfos(swigCPtr);
    return ret;
  }

  public RcT GetStationInfo(uint nIndex, out StationInfoC rspStationInfo) {
    // A fresh owning wrapper is allocated before the call and its handle is passed in for native
    // code to use. The out value is therefore never null, whatever code is returned.
    rspStationInfo = new StationInfoC();
    RcT ret = (RcT)LowLevelSdkPINVOKE.GarveToC_GetStationInfo(swigCPtr, nIndex, StationInfoC.getCPtr(rspStationInfo));
    // Native errors are held in a pending slot while the call runs and rethrown here, so the
    // return code is lost when an exception is thrown.
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void SetSdbPath(string rszSdbPath) {
    LowLevelSdkPINVOKE.GarveToC_SetSdbPath(swigCPtr, rszSdbPath);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }

  public void SetScan(uint nUniqueId, ScanC spScan) {
    LowLevelSdkPINVOKE.GarveToC_SetScan(swigCPtr, nUniqueId, ScanC.getCPtr(spScan));
  }

  public void RemoveScan(uint nUniqueId) {
    LowLevelSdkPINVOKE.GarveToC_RemoveScan(swigCPtr, nUniqueId);
  }

  public uint GetNumScans() {
    uint ret = LowLevelSdkPINVOKE.GarveToC_GetNumScans(swigCPtr);
    return ret;
  }

  public void SetImagePath(string rszImagePath) {
    LowLevelSdkPINVOKE.GarveToC_SetImagePath(swigCPtr, rszImagePath);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }

  public void SetImage(uint nUniqueId, ImageInfoC spImage) {
    LowLevelSdkPINVOKE.GarveToC_SetImage(swigCPtr, nUniqueId, ImageInfoC.getCPtr(spImage));
  }

  public RcT GetImage(uint nUniqueId, out ImageInfoC rspImage) {
    // Uses the same fresh-wrapper pattern as GetStationInfo, keyed by unique id instead of index.
    rspImage = new ImageInfoC();
    RcT ret = (RcT)LowLevelSdkPINVOKE.GarveToC_GetImage(swigCPtr, nUniqueId, ImageInfoC.getCPtr(rspImage));
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void RemoveImage(uint nUniqueId) {
    LowLevelSdkPINVOKE.GarveToC_RemoveImage(swigCPtr, nUniqueId);
  }

  public uint GetNumImages() {
    uint ret = LowLevelSdkPINVOKE.GarveToC_GetNumImages(swigCPtr);
    return ret;
  }

  public ImageInfoC ConstructImageInfoC() {
    // The returned wrapper owns the native object, so disposing it deletes that object.
    ImageInfoC ret = new ImageInfoC(LowLevelSdkPINVOKE.GarveToC_ConstructImageInfoC(swigCPtr), true);
    return ret;
  }

  public void SetPanoramaImage(uint nUniqueId, PanoramaImageC rsPanoramaImage) {
    LowLevelSdkPINVOKE.GarveToC_SetPanoramaImage(swigCPtr, nUniqueId, PanoramaImageC.getCPtr(rsPanoramaImage));
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }

  public RcT GetPanoramaImage(uint nUniqueId, out PanoramaImageC rsPanoramaImage) {
    // Uses the same fresh-wrapper pattern as GetStationInfo. The out value is allocated even if
    // the id is unknown.
    rsPanoramaImage = new PanoramaImageC();
    RcT ret = (RcT)LowLevelSdkPINVOKE.GarveToC_GetPanoramaImage(swigCPtr, nUniqueId, PanoramaImageC.getCPtr(rsPanoramaImage));
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void RemovePanoramaImage(uint nUniqueId) {
    LowLevelSdkPINVOKE.GarveToC_RemovePanoramaImage(swigCPtr, nUniqueId);
  }

  public uint GetNumPanoramaImages() {
    uint ret = LowLevelSdkPINVOKE.GarveToC_GetNumPanoramaImages(swigCPtr);
    return ret;
  }

  public RcT GenerateHeXML(string szOutputFile) {
    RcT ret = (RcT)LowLevelSdkPINVOKE.GarveToC_GenerateHeXML(swigCPtr, szOutputFile);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public RcT GeneratePts(string szOutputPath) {
    RcT ret = (RcT)LowLevelSdkPINVOKE.GarveToC_GeneratePts(swigCPtr, szOutputPath);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The enums cross to native code as int. Each shorter overload calls its own native entry point,
  /// so values for the omitted trailing units are decided natively. For example,
  /// SetOutputUnits(linear) passes no value for either angle unit, temperature or pressure.
  /// </summary>
  public void SetOutputUnits(UnitLinearT eUnitLinear, UnitAngleT eUnitAngle, UnitAngleT eLatLongUnitAngle, UnitTemperatureT eUnitTemperature, UnitPressureT eUnitPressure) {
    LowLevelSdkPINVOKE.GarveToC_SetOutputUnits__SWIG_0(swigCPtr, (int)eUnitLinear, (int)eUnitAngle, (int)eLatLongUnitAngle, (int)eUnitTemperature, (int)eUnitPressure);
  }

  public void SetOutputUnits(UnitLinearT eUnitLinear, UnitAngleT eUnitAngle, UnitAngleT eLatLongUnitAngle, UnitTemperatureT eUnitTemperature) {
    LowLevelSdkPINVOKE.GarveToC_SetOutputUnits__SWIG_1(swigCPtr, (int)eUnitLinear, (int)eUnitAngle, (int)eLatLongUnitAngle, (int)eUnitTemperature);
  }

  public void SetOutputUnits(UnitLinearT eUnitLinear, UnitAngleT eUnitAngle, UnitAngleT eLatLongUnitAngle) {
    LowLevelSdkPINVOKE.GarveToC_SetOutputUnits__SWIG_2(swigCPtr, (int)eUnitLinear, (int)eUnitAngle, (int)eLatLongUnitAngle);
  }

  public void SetOutputUnits(UnitLinearT eUnitLinear, UnitAngleT eUnitAngle) {
    LowLevelSdkPINVOKE.GarveToC_SetOutputUnits__SWIG_3(swigCPtr, (int)eUnitLinear, (int)eUnitAngle);
  }

  public void SetOutputUnits(UnitLinearT eUnitLinear) {
    LowLevelSdkPINVOKE.GarveToC_SetOutputUnits__SWIG_4(swigCPtr, (int)eUnitLinear);
  }

  public void SetOutputUnits() {
    LowLevelSdkPINVOKE.GarveToC_SetOutputUnits__SWIG_5(swigCPtr);
  }

  public void SetHeXMLVersion(HeXmlVersionT eHeXMLVersion) {
    LowLevelSdkPINVOKE.GarveToC_SetHeXMLVersion(swigCPtr, (int)eHeXMLVersion);
  }

  public ScanC GetScan(uint nId) {
    IntPtr cPtr = LowLevelSdkPINVOKE.GarveToC_GetScan(swigCPtr, nId);
    // A zero native pointer comes back as null. Otherwise the new wrapper is created as owner of
    // the pointer, so disposing it deletes that native object.
    ScanC ret = (cPtr == IntPtr.Zero) ? null : new ScanC(cPtr, true);
    return ret;
  }

}

}

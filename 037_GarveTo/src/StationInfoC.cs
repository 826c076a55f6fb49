/*
 * Wraps a native station record that holds a name, two unsigned ids, northing, easting,
 * orthometric and instrument heights, a ScanTrafoC transform and a list of scan ids. Every
 * accessor forwards the owned handle to a LowLevelSdkPINVOKE entry and then rethrows any exception
 * the native call left pending. Ownership follows the same rules as ScanTrafoC: Dispose deletes
 * the native object only when this wrapper owns it. The transform can be set from a ScanTrafoC or
 * from separate components, and read back either as a new owning ScanTrafoC or as out values.
 */
namespace GarveTo {


using System;
using System.Runtime.InteropServices;

public class StationInfoC : IDisposable {
  /// <summary>
  /// The HandleRef ties the pointer to this wrapper so the wrapper stays alive during native calls.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// Cleared before the native delete, so repeated Dispose calls or the finalizer never free the
  /// object twice.
  /// </summary>
  private bool swigCMemOwnBase;

  /// <summary>
  /// When cMemoryOwn is false, the wrapper never deletes the pointer it is given.
  /// </summary>
  internal StationInfoC(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Maps a null StationInfoC to a zero pointer for native calls.
  /// </summary>
  internal static HandleRef getCPtr(StationInfoC obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Fallback cleanup if Dispose was not called.
  /// </summary>
  ~StationInfoC() {
    Dispose();
  }

  /// <summary>
  /// Locking serializes cleanup with the finalizer. The handle is zeroed whether or not it was
  /// owned, so later calls send a zero pointer. SuppressFinalize runs on every call.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          LowLevelSdkPINVOKE.delete_StationInfoC(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// Read from native code once, when the type is initialized; compare ids against this field
  /// rather than a literal.
  /// </summary>
  public readonly static uint INVALID_UNIQUE_ID = LowLevelSdkPINVOKE.StationInfoC_INVALID_UNIQUE_ID_get();
  /// <summary>
  /// A null scanTrafo passes a zero pointer. The pending check runs only after the chained
  /// constructor has stored the new pointer with ownership set, so the wrapper already exists when
  /// the exception is thrown.
  /// </summary>
  public StationInfoC(string name, uint nUniqueId, uint nUniquePointId, double northing, double easting, double orthoHeight, double instrumentHeight, ScanTrafoC scanTrafo) : this(LowLevelSdkPINVOKE.new_StationInfoC__SWIG_0(name, nUniqueId, nUniquePointId, northing, easting, orthoHeight, instrumentHeight, ScanTrafoC.getCPtr(scanTrafo)), true) {
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Creates an owned native station with its default values.
  /// </summary>
  public StationInfoC() : this(LowLevelSdkPINVOKE.new_StationInfoC__SWIG_1(), true) {
  }

  /// <summary>
  /// The string is marshaled to the native call, and any native error is rethrown right after.
  /// </summary>
  public void SetName(string name) {
    LowLevelSdkPINVOKE.StationInfoC_SetName(swigCPtr, name);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Every setter follows the same order: the native call, then the pending-exception check.
  /// </summary>
  public void SetUniqueId(uint nUniqueId) {
    LowLevelSdkPINVOKE.StationInfoC_SetUniqueId(swigCPtr, nUniqueId);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }

  public void SetUniquePointId(uint nUniquePointId) {
    LowLevelSdkPINVOKE.StationInfoC_SetUniquePointId(swigCPtr, nUniquePointId);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }

  public void SetNorthing(double northing) {
    LowLevelSdkPINVOKE.StationInfoC_SetNorthing(swigCPtr, northing);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }

  public void SetEasting(double easting) {
    LowLevelSdkPINVOKE.StationInfoC_SetEasting(swigCPtr, easting);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }

  public void SetOrthoHgt(double orthoHgt) {
    LowLevelSdkPINVOKE.StationInfoC_SetOrthoHgt(swigCPtr, orthoHgt);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }

  public void SetInstrumentHgt(double instrumentHgt) {
    LowLevelSdkPINVOKE.StationInfoC_SetInstrumentHgt(swigCPtr, instrumentHgt);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The native string comes back already marshaled to a managed string.
  /// </summary>
  public string GetName() {
    string ret = LowLevelSdkPINVOKE.StationInfoC_GetName(swigCPtr);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The value can be checked against INVALID_UNIQUE_ID.
  /// </summary>
  public uint GetUniqueId() {
    uint ret = LowLevelSdkPINVOKE.StationInfoC_GetUniqueId(swigCPtr);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public uint GetUniquePointId() {
    uint ret = LowLevelSdkPINVOKE.StationInfoC_GetUniquePointId(swigCPtr);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public double GetNorthing() {
    double ret = LowLevelSdkPINVOKE.StationInfoC_GetNorthing(swigCPtr);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public double GetEasting() {
    double ret = LowLevelSdkPINVOKE.StationInfoC_GetEasting(swigCPtr);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public double GetOrthoHgt() {
    double ret = LowLevelSdkPINVOKE.StationInfoC_GetOrthoHgt(swigCPtr);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public double GetInstrumentHgt() {
    double ret = LowLevelSdkPINVOKE.StationInfoC_GetInstrumentHgt(swigCPtr);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Passes only the transform's handle and leaves trafo's ownership flag untouched, so that
  /// wrapper still deletes its own native object when disposed.
  /// </summary>
  public void SetScanTrafo(ScanTrafoC trafo) {
    LowLevelSdkPINVOKE.StationInfoC_SetScanTrafo__SWIG_0(swigCPtr, ScanTrafoC.getCPtr(trafo));
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Sets the transform from its components, including the rotation direction.
  /// </summary>
  public void SetScanTrafo(double deltaX, double deltaY, double deltaZ, double rotX, double rotY, double rotZ, double scaleX, double scaleY, double scaleZ, bool clockwise) {
    LowLevelSdkPINVOKE.StationInfoC_SetScanTrafo__SWIG_1(swigCPtr, deltaX, deltaY, deltaZ, rotX, rotY, rotZ, scaleX, scaleY, scaleZ, clockwise);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Same as the previous overload but with no direction argument.
  /// </summary>
  public void SetScanTrafo(double deltaX, double deltaY, double deltaZ, double rotX, double rotY, double rotZ, double scaleX, double scaleY, double scaleZ) {
    LowLevelSdkPINVOKE.StationInfoC_SetScanTrafo__SWIG_2(swigCPtr, deltaX, deltaY, deltaZ, rotX, rotY, rotZ, scaleX, scaleY, scaleZ);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Each call wraps the returned pointer in a new ScanTrafoC that owns it, so callers should
  /// dispose the result. A zero pointer yields null. The wrapper is built before the pending check,
  /// so if an exception is thrown, the finalizer is left to clean it up.
  /// </summary>
  public ScanTrafoC GetScanTrafo() {
    IntPtr cPtr = LowLevelSdkPINVOKE.StationInfoC_GetScanTrafo__SWIG_0(swigCPtr);
    ScanTrafoC ret = (cPtr == IntPtr.Zero) ? null : new ScanTrafoC(cPtr, true);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns the nine transform components as out values without creating a ScanTrafoC.
  /// </summary>
  public void GetScanTrafo(out double deltaX, out double deltaY, out double deltaZ, out double rotX, out double rotY, out double rotZ, out double scaleX, out double scaleY, out double scaleZ) {
    LowLevelSdkPINVOKE.StationInfoC_GetScanTrafo__SWIG_1(swigCPtr, out deltaX, out deltaY, out deltaZ, out rotX, out rotY, out rotZ, out scaleX, out scaleY, out scaleZ);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Also reports the rotation direction through the wrapped native bool pointer; a null clockwise
  /// passes a zero pointer.
  /// </summary>
  public void GetScanTrafo(out double deltaX, out double deltaY, out double deltaZ, out double rotX, out double rotY, out double rotZ, out double scaleX, out double scaleY, out double scaleZ, SWIGTYPE_p_bool clockwise) {
    LowLevelSdkPINVOKE.StationInfoC_GetScanTrafo__SWIG_2(swigCPtr, out deltaX, out deltaY, out deltaZ, out rotX, out rotY, out rotZ, out scaleX, out scaleY, out scaleZ, SWIGTYPE_p_bool.getCPtr(clockwise));
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Empties the station's native list of scan ids.
  /// </summary>
  public void ClearScanUniqueIds() {
    LowLevelSdkPINVOKE.StationInfoC_ClearScanUniqueIds(swigCPtr);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Appends one scan id to the native list.
  /// </summary>
  public void AddScanUniqueId(uint nScanUniqueId) {
    LowLevelSdkPINVOKE.StationInfoC_AddScanUniqueId(swigCPtr, nScanUniqueId);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The count comes from native code; GetScanUniqueId reads entries by index.
  /// </summary>
  public uint GetNumScanUniqueIds() {
    uint ret = LowLevelSdkPINVOKE.StationInfoC_GetNumScanUniqueIds(swigCPtr);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The native status is cast to RcT, and the id is written to rnScanUniqueId. Because the out
  /// value is whatever native code wrote, check the returned RcT before using it.
  /// </summary>
  public RcT GetScanUniqueId(uint nIndex, out uint rnScanUniqueId) {
    RcT ret = (RcT)LowLevelSdkPINVOKE.StationInfoC_GetScanUniqueId(swigCPtr, nIndex, out rnScanUniqueId);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}

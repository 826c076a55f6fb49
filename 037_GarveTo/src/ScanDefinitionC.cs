/*
 * Wraps a native scan definition made of a list of points plus scan rate, distance filter and
 * object distance settings. Every method forwards to LowLevelSdkPINVOKE with the stored handle. A
 * wrapper built with ownership true deletes its native object at most once, on the first Dispose
 * or in the finalizer. The typed accessors, such as GetScanArea, return non-owning wrappers over
 * the native pointer they get back, or null when that pointer is zero. IsEqual, AddPoint and
 * GetPoints take wrapper arguments and rethrow any exception the native side left pending.
 */
namespace GarveTo {

using System;
using System.Runtime.InteropServices;

public class ScanDefinitionC : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal ScanDefinitionC(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    // HandleRef keeps this wrapper reachable for the duration of each native call made with
    // swigCPtr.
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ScanDefinitionC obj) {
    // Null maps to a zero handle, so IsEqual(null) or AddPoint(null) passes a null pointer to the
    // native side.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ScanDefinitionC() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        // The flag is cleared before delete_ScanDefinitionC, so the native object is deleted at
        // most once even if Dispose runs again. The handle is then zeroed, so later calls skip
        // this block entirely.
        if (swigCMemOwn) {
          swigCMemOwn = false;
          LowLevelSdkPINVOKE.delete_ScanDefinitionC(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      // Suppressing finalization after an explicit Dispose stops the finalizer from running this
      // method a second time.
      GC.SuppressFinalize(this);
    }
  }

  public ScanDefinitionT GetScanDefinitionType() {
    ScanDefinitionT ret = (ScanDefinitionT)LowLevelSdkPINVOKE.ScanDefinitionC_GetScanDefinitionType(swigCPtr);
    return ret;
  }

  public bool IsEqual(ScanDefinitionC rCmpObject) {
    // The comparison runs natively on both handles, and a pending native exception is rethrown
    // before any result is returned.
    bool ret = LowLevelSdkPINVOKE.ScanDefinitionC_IsEqual(swigCPtr, ScanDefinitionC.getCPtr(rCmpObject));
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void AddPoint(ScanDefPointC roPoint) {
    LowLevelSdkPINVOKE.ScanDefinitionC_AddPoint(swigCPtr, ScanDefPointC.getCPtr(roPoint));
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }

  public void RemoveLastPoint() {
    LowLevelSdkPINVOKE.ScanDefinitionC_RemoveLastPoint(swigCPtr);
  }

  public void CompleteBoundaryDefinition() {
    LowLevelSdkPINVOKE.ScanDefinitionC_CompleteBoundaryDefinition(swigCPtr);
  }

  public void Clear() {
    LowLevelSdkPINVOKE.ScanDefinitionC_Clear(swigCPtr);
  }

  public uint GetPointCount() {
    uint ret = LowLevelSdkPINVOKE.ScanDefinitionC_GetPointCount(swigCPtr);
    return ret;
  }

  public void GetPoints(SWIGTYPE_p_std__vectorT_SDI__ScanDefPointC_t rvecPoints) {
    LowLevelSdkPINVOKE.ScanDefinitionC_GetPoints(swigCPtr, SWIGTYPE_p_std__vectorT_SDI__ScanDefPointC_t.getCPtr(rvecPoints));
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }

  public void SetScanRate(ScanRateT eScanRate) {
    // Enum values cross as ints in declaration order, so SR_Adaptive sends 3. GetScanRate casts
    // back unchecked, so a native value such as 7 yields an unnamed ScanRateT rather than an
    // error.
    LowLevelSdkPINVOKE.ScanDefinitionC_SetScanRate(swigCPtr, (int)eScanRate);
  }

  public ScanRateT GetScanRate() {
    ScanRateT ret = (ScanRateT)LowLevelSdkPINVOKE.ScanDefinitionC_GetScanRate(swigCPtr);
    return ret;
  }

  public void SetDistanceFilterStatus(DistanceFilterT eDistanceFilter) {
    // DistanceFilterT crosses the same way: DF_NONE is 0, DF_MIN 1, DF_MAX 2 and DF_MIN_MAX 3.
    LowLevelSdkPINVOKE.ScanDefinitionC_SetDistanceFilterStatus(swigCPtr, (int)eDistanceFilter);
  }

  public DistanceFilterT GetDistanceFilterStatus() {
    DistanceFilterT ret = (DistanceFilterT)LowLevelSdkPINVOKE.ScanDefinitionC_GetDistanceFilterStatus(swigCPtr);
    return ret;
  }

  public void SetMinFilterDist(double dValue) {
    LowLevelSdkPINVOKE.ScanDefinitionC_SetMinFilterDist(swigCPtr, dValue);
  }

  public double GetMinFilterDist() {
    double ret = LowLevelSdkPINVOKE.ScanDefinitionC_GetMinFilterDist(swigCPtr);
    return ret;
  }

  public void SetMaxFilterDist(double dValue) {
    LowLevelSdkPINVOKE.ScanDefinitionC_SetMaxFilterDist(swigCPtr, dValue);
  }

  public double GetMaxFilterDist() {
    double ret = LowLevelSdkPINVOKE.ScanDefinitionC_GetMaxFilterDist(swigCPtr);
    return ret;
  }

  public void SetObjectDist(double dValue) {
    LowLevelSdkPINVOKE.ScanDefinitionC_SetObjectDist(swigCPtr, dValue);
  }

  public double GetObjectDist() {
    double ret = LowLevelSdkPINVOKE.ScanDefinitionC_GetObjectDist(swigCPtr);
    return ret;
  }

  public ScanAreaC GetScanArea() {
    IntPtr cPtr = LowLevelSdkPINVOKE.ScanDefinitionC_GetScanArea(swigCPtr);
    // The wrapper is created with ownership false. Tracing ScanAreaC.Dispose, disposing it then
    // only zeroes its two handles, without deleting or throwing.
    ScanAreaC ret = (cPtr == IntPtr.Zero) ? null : new ScanAreaC(cPtr, false);
    return ret;
  }

  public ScanRectangularAreaC GetScanRectangularArea() {
    IntPtr cPtr = LowLevelSdkPINVOKE.ScanDefinitionC_GetScanRectangularArea(swigCPtr);
    ScanRectangularAreaC ret = (cPtr == IntPtr.Zero) ? null : new ScanRectangularAreaC(cPtr, false);
    return ret;
  }

  public ScanPolygonAreaC GetScanPolygonArea() {
    IntPtr cPtr = LowLevelSdkPINVOKE.ScanDefinitionC_GetScanPolygonArea(swigCPtr);
    ScanPolygonAreaC ret = (cPtr == IntPtr.Zero) ? null : new ScanPolygonAreaC(cPtr, false);
    return ret;
  }

  public ScanDomeAreaC GetScanDomeArea() {
    IntPtr cPtr = LowLevelSdkPINVOKE.ScanDefinitionC_GetScanDomeArea(swigCPtr);
    ScanDomeAreaC ret = (cPtr == IntPtr.Zero) ? null : new ScanDomeAreaC(cPtr, false);
    return ret;
  }

  public enum DistanceFilterT {
    DF_NONE,
    DF_MIN,
    DF_MAX,
    DF_MIN_MAX
  }

  public enum ScanDefinitionT {
    SD_UNDEFINED,
    SD_RECTANGULAR,
    SD_POLYLINE,
    SD_DOME,
    SD_POINTLIST,
    SD_LINE
  }

  public enum ScanRateT {
    SR_Full,
    SR_Middle,
    SR_Low,
    SR_Adaptive
  }

}

}

/*
 * Wraps a native scan definition point made of an Hz value, a V value and an optional distance.
 * Constructors allocate a native point that the wrapper owns, either empty, from two or three
 * values, or copied from another point. Accessors forward to native getters and setters, and the
 * distance has its own clear and availability calls.
 */
namespace GarveTo {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Uses the same ownership and Dispose pattern as GarveToC: owning instances delete their native
/// point on Dispose or on finalization.
/// </summary>
public class ScanDefPointC : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal ScanDefPointC(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ScanDefPointC obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ScanDefPointC() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          LowLevelSdkPINVOKE.delete_ScanDefPointC(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public ScanDefPointC() : this(LowLevelSdkPINVOKE.new_ScanDefPointC__SWIG_0(), true) {
  }

  public ScanDefPointC(double dHz, double dV, double dDistance) : this(LowLevelSdkPINVOKE.new_ScanDefPointC__SWIG_1(dHz, dV, dDistance), true) {
  }

  /// <summary>
  /// This two-value form passes no distance to native code.
  /// </summary>
  public ScanDefPointC(double dHz, double dV) : this(LowLevelSdkPINVOKE.new_ScanDefPointC__SWIG_2(dHz, dV), true) {
  }

  /// <summary>
  /// Copy constructor: the new wrapper owns a separate native object built from oSecond, and native
  /// errors are rethrown after construction.
  /// </summary>
  public ScanDefPointC(ScanDefPointC oSecond) : this(LowLevelSdkPINVOKE.new_ScanDefPointC__SWIG_3(ScanDefPointC.getCPtr(oSecond)), true) {
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }

  public bool IsEqual(ScanDefPointC rCmpObject) {
    bool ret = LowLevelSdkPINVOKE.ScanDefPointC_IsEqual(swigCPtr, ScanDefPointC.getCPtr(rCmpObject));
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns a non-owning wrapper around the pointer that native assignment returns, so disposing
  /// the result frees nothing.
  /// </summary>
  public ScanDefPointC AssignScanDefPointC(ScanDefPointC oSecond) {
    ScanDefPointC ret = new ScanDefPointC(LowLevelSdkPINVOKE.ScanDefPointC_AssignScanDefPointC(swigCPtr, ScanDefPointC.getCPtr(oSecond)), false);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// IsEqual and this method call different native entry points. IsNotEqualScanDefPointC is also
  /// its own native call, not a negation computed in managed code.
  /// </summary>
  public bool IsEqualScanDefPointC(ScanDefPointC rOther) {
    bool ret = LowLevelSdkPINVOKE.ScanDefPointC_IsEqualScanDefPointC(swigCPtr, ScanDefPointC.getCPtr(rOther));
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool IsNotEqualScanDefPointC(ScanDefPointC rOther) {
    bool ret = LowLevelSdkPINVOKE.ScanDefPointC_IsNotEqualScanDefPointC(swigCPtr, ScanDefPointC.getCPtr(rOther));
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public double GetHz() {
    double ret = LowLevelSdkPINVOKE.ScanDefPointC_GetHz(swigCPtr);
    return ret;
  }

  public void SetHz(double dHz) {
    LowLevelSdkPINVOKE.ScanDefPointC_SetHz(swigCPtr, dHz);
  }

  public double GetV() {
    double ret = LowLevelSdkPINVOKE.ScanDefPointC_GetV(swigCPtr);
    return ret;
  }

  public void SetV(double dV) {
    LowLevelSdkPINVOKE.ScanDefPointC_SetV(swigCPtr, dV);
  }

  public double GetDistance() {
    double ret = LowLevelSdkPINVOKE.ScanDefPointC_GetDistance(swigCPtr);
    return ret;
  }

  public void SetDistance(double dDistance) {
    LowLevelSdkPINVOKE.ScanDefPointC_SetDistance(swigCPtr, dDistance);
  }

  /// <summary>
  /// Removes only the distance. Hz and V are left as they are, and IsDistanceAvailable reflects the
  /// change.
  /// </summary>
  public void ClearDistance() {
    LowLevelSdkPINVOKE.ScanDefPointC_ClearDistance(swigCPtr);
  }

  public bool IsDistanceAvailable() {
    bool ret = LowLevelSdkPINVOKE.ScanDefPointC_IsDistanceAvailable(swigCPtr);
    return ret;
  }

}

}

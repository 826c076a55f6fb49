/*
 * Extends the scan definition wrapper with area-scan settings: horizontal and vertical angle
 * resolution, scan direction, scan mode, scan velocity and point reduction. Each setting is
 * forwarded to a LowLevelSdkPINVOKE call using this class's own handle. The base class holds an
 * upcast pointer to the same native object, and inherited methods reach it through that pointer.
 * Dispose clears this class's handle and then chains to the base Dispose.
 */
namespace GarveTo {

using System;
using System.Runtime.InteropServices;

public class ScanAreaC : ScanDefinitionC {
  private HandleRef swigCPtr;

  /// <summary>
  /// The base receives the pointer converted by ScanAreaC_SWIGUpcast, while this class keeps the
  /// pointer as given, so the two stored handles need not hold the same value.
  /// </summary>
  internal ScanAreaC(IntPtr cPtr, bool cMemoryOwn) : base(LowLevelSdkPINVOKE.ScanAreaC_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ScanAreaC obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  public override void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        // The ownership flag is the protected base field, and it is cleared before the throw. On a
        // second call the handle is zeroed, and base.Dispose runs without deleting because it sees
        // the flag as false.
        if (swigCMemOwn) {
          swigCMemOwn = false;
          throw new MethodAccessException("C++ destructor does not have public access");
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      // Chaining last lets the base zero its own upcast handle under the same lock.
      base.Dispose();
    }
  }

  public double GetAngleResolutionHz() {
    double ret = LowLevelSdkPINVOKE.ScanAreaC_GetAngleResolutionHz(swigCPtr);
    return ret;
  }

  public double GetAngleResolutionV() {
    double ret = LowLevelSdkPINVOKE.ScanAreaC_GetAngleResolutionV(swigCPtr);
    return ret;
  }

  public void SetAngleResolutionHz(double dResolution) {
    LowLevelSdkPINVOKE.ScanAreaC_SetAngleResolutionHz(swigCPtr, dResolution);
  }

  public void SetAngleResolutionV(double dResolution) {
    LowLevelSdkPINVOKE.ScanAreaC_SetAngleResolutionV(swigCPtr, dResolution);
  }

  public void SetAngleResolution(double dResolutionHz, double dResolutionV) {
    LowLevelSdkPINVOKE.ScanAreaC_SetAngleResolution(swigCPtr, dResolutionHz, dResolutionV);
  }

  public void GetPointsWithCalculatedDistance(SWIGTYPE_p_std__vectorT_SDI__ScanDefPointC_t vecPointsIn, double dDefaultDistance) {
    LowLevelSdkPINVOKE.ScanAreaC_GetPointsWithCalculatedDistance(swigCPtr, SWIGTYPE_p_std__vectorT_SDI__ScanDefPointC_t.getCPtr(vecPointsIn), dDefaultDistance);
    // An exception left pending by the native call is rethrown here before the method returns.
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }

  public void SetScanDirection(ScanDirectionT eScanDirection) {
    // The enum is sent as its int value in declaration order: SD_VERTICAL is 0 and SD_HORIZONTAL
    // is 1. GetScanDirection casts the returned int back without a range check.
    LowLevelSdkPINVOKE.ScanAreaC_SetScanDirection(swigCPtr, (int)eScanDirection);
  }

  public ScanDirectionT GetScanDirection() {
    ScanDirectionT ret = (ScanDirectionT)LowLevelSdkPINVOKE.ScanAreaC_GetScanDirection(swigCPtr);
    return ret;
  }

  public void SetScanMode(ScanModeT eScanMode) {
    // SM_Continuous is sent as 0 and SM_StopNGo as 1, following the declaration order.
    LowLevelSdkPINVOKE.ScanAreaC_SetScanMode(swigCPtr, (int)eScanMode);
  }

  public ScanModeT GetScanMode() {
    ScanModeT ret = (ScanModeT)LowLevelSdkPINVOKE.ScanAreaC_GetScanMode(swigCPtr);
    return ret;
  }

  public void SetScanVel(double dValue) {
    LowLevelSdkPINVOKE.ScanAreaC_SetScanVel(swigCPtr, dValue);
  }

  public double GetScanVel() {
    double ret = LowLevelSdkPINVOKE.ScanAreaC_GetScanVel(swigCPtr);
    return ret;
  }

  public void SetPointReduction(ushort nValue) {
    LowLevelSdkPINVOKE.ScanAreaC_SetPointReduction(swigCPtr, nValue);
  }

  public ushort GetPointReduction() {
    ushort ret = LowLevelSdkPINVOKE.ScanAreaC_GetPointReduction(swigCPtr);
    return ret;
  }

  public enum ScanDirectionT {
    SD_VERTICAL,
    SD_HORIZONTAL
  }

  public enum ScanModeT {
    SM_Continuous,
    SM_StopNGo
  }

}

}

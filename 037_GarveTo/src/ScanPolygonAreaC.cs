/*
 * Wraps a native polygon scan area as a subclass of the area wrapper. Points are handed over as a
 * wrapped native vector through AddPoints, and the derived pointer kept here is used for those
 * calls and for deletion.
 */
namespace GarveTo {

using System;
using System.Runtime.InteropServices;

public class ScanPolygonAreaC : ScanAreaC {
  private HandleRef swigCPtr;

  /// <summary>
  /// The base constructor gets the upcast pointer and the ownership flag, while this field keeps
  /// the derived pointer.
  /// </summary>
  internal ScanPolygonAreaC(IntPtr cPtr, bool cMemoryOwn) : base(LowLevelSdkPINVOKE.ScanPolygonAreaC_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ScanPolygonAreaC obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ScanPolygonAreaC() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        // The ownership flag is shared with the base, so clearing it before the delete leaves it
        // false when base.Dispose follows.
        if (swigCMemOwn) {
          swigCMemOwn = false;
          LowLevelSdkPINVOKE.delete_ScanPolygonAreaC(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public ScanPolygonAreaC() : this(LowLevelSdkPINVOKE.new_ScanPolygonAreaC__SWIG_0(), true) {
  }

  public ScanPolygonAreaC(ScanPolygonAreaC oSecond) : this(LowLevelSdkPINVOKE.new_ScanPolygonAreaC__SWIG_1(ScanPolygonAreaC.getCPtr(oSecond)), true) {
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Builds the area from an implementation pointer, and the new wrapper owns the result.
  /// </summary>
  public ScanPolygonAreaC(SWIGTYPE_p_SDI__ScanPolygonAreaImplC pPolygoneAreaImpl) : this(LowLevelSdkPINVOKE.new_ScanPolygonAreaC__SWIG_2(SWIGTYPE_p_SDI__ScanPolygonAreaImplC.getCPtr(pPolygoneAreaImpl)), true) {
  }

  /// <summary>
  /// The vector is passed by its native handle, not copied into managed memory. Native errors
  /// raised while adding are rethrown after the call.
  /// </summary>
  public void AddPoints(SWIGTYPE_p_std__vectorT_SDI__ScanDefPointC_t rvecPoints) {
    LowLevelSdkPINVOKE.ScanPolygonAreaC_AddPoints(swigCPtr, SWIGTYPE_p_std__vectorT_SDI__ScanDefPointC_t.getCPtr(rvecPoints));
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }

  public ScanPolygonAreaC AssignScanPolygonAreaC(ScanPolygonAreaC oSecond) {
    // The false flag makes the result a non-owning view, so disposing it frees nothing.
    ScanPolygonAreaC ret = new ScanPolygonAreaC(LowLevelSdkPINVOKE.ScanPolygonAreaC_AssignScanPolygonAreaC(swigCPtr, ScanPolygonAreaC.getCPtr(oSecond)), false);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}

/*
 * Wraps a native rectangular scan area as a subclass of the area wrapper. The rectangle is
 * described by two ScanDefPointC corners: SetRectangle passes them in, and GetRectangle hands the
 * caller's corner wrappers to native code and returns its bool. The derived pointer kept here is
 * used for these calls and for deletion.
 */
namespace GarveTo {

using System;
using System.Runtime.InteropServices;

public class ScanRectangularAreaC : ScanAreaC {
  private HandleRef swigCPtr;

  /// <summary>
  /// The base constructor gets the pointer converted by the upcast entry point, together with the
  /// ownership flag. This class keeps the original derived pointer.
  /// </summary>
  internal ScanRectangularAreaC(IntPtr cPtr, bool cMemoryOwn) : base(LowLevelSdkPINVOKE.ScanRectangularAreaC_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ScanRectangularAreaC obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ScanRectangularAreaC() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        // The ownership flag is inherited, so clearing it before the delete leaves it false when
        // base.Dispose runs after it.
        if (swigCMemOwn) {
          swigCMemOwn = false;
          LowLevelSdkPINVOKE.delete_ScanRectangularAreaC(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public ScanRectangularAreaC() : this(LowLevelSdkPINVOKE.new_ScanRectangularAreaC__SWIG_0(), true) {
  }

  public ScanRectangularAreaC(ScanRectangularAreaC oSecond) : this(LowLevelSdkPINVOKE.new_ScanRectangularAreaC__SWIG_1(ScanRectangularAreaC.getCPtr(oSecond)), true) {
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }

  public ScanRectangularAreaC(SWIGTYPE_p_SDI__ScanRectangularAreaImplC pRectangularAreaImpl) : this(LowLevelSdkPINVOKE.new_ScanRectangularAreaC__SWIG_2(SWIGTYPE_p_SDI__ScanRectangularAreaImplC.getCPtr(pRectangularAreaImpl)), true) {
  }

  /// <summary>
  /// Both corners are passed by native handle. A null corner becomes a null pointer, and native
  /// errors are rethrown after the call.
  /// </summary>
  public void SetRectangle(ScanDefPointC roFirstPoint, ScanDefPointC roSecondPoint) {
    LowLevelSdkPINVOKE.ScanRectangularAreaC_SetRectangle(swigCPtr, ScanDefPointC.getCPtr(roFirstPoint), ScanDefPointC.getCPtr(roSecondPoint));
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Unlike the Get methods of GarveToC, this method allocates nothing. The caller supplies both
  /// corner wrappers, their handles go to native code, and the bool result is returned as native
  /// code gives it.
  /// </summary>
  public bool GetRectangle(ScanDefPointC roFirstPoint, ScanDefPointC roSecondPoint) {
    bool ret = LowLevelSdkPINVOKE.ScanRectangularAreaC_GetRectangle(swigCPtr, ScanDefPointC.getCPtr(roFirstPoint), ScanDefPointC.getCPtr(roSecondPoint));
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public ScanRectangularAreaC AssignScanRectangularAreaC(ScanRectangularAreaC oSecond) {
    // The false flag makes the result a non-owning view of the pointer that native assignment
    // returns.
    ScanRectangularAreaC ret = new ScanRectangularAreaC(LowLevelSdkPINVOKE.ScanRectangularAreaC_AssignScanRectangularAreaC(swigCPtr, ScanRectangularAreaC.getCPtr(oSecond)), false);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}

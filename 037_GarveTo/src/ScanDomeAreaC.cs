/*
 * Wraps a native dome scan area as a subclass of the area wrapper. The base holds the upcast
 * pointer, while this class keeps the pointer to the derived native object for its own calls and
 * for deletion.
 */
namespace GarveTo {

using System;
using System.Runtime.InteropServices;

public class ScanDomeAreaC : ScanAreaC {
  private HandleRef swigCPtr;

  /// <summary>
  /// The base constructor receives the pointer converted by the upcast entry point, together with
  /// the ownership flag. This class keeps the original derived pointer.
  /// </summary>
  internal ScanDomeAreaC(IntPtr cPtr, bool cMemoryOwn) : base(LowLevelSdkPINVOKE.ScanDomeAreaC_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ScanDomeAreaC obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ScanDomeAreaC() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        // The ownership flag is inherited, so clearing it here before the delete leaves it false
        // when base.Dispose runs afterwards.
        if (swigCMemOwn) {
          swigCMemOwn = false;
          LowLevelSdkPINVOKE.delete_ScanDomeAreaC(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public ScanDomeAreaC() : this(LowLevelSdkPINVOKE.new_ScanDomeAreaC__SWIG_0(), true) {
  }

  public ScanDomeAreaC(ScanDomeAreaC oSecond) : this(LowLevelSdkPINVOKE.new_ScanDomeAreaC__SWIG_1(ScanDomeAreaC.getCPtr(oSecond)), true) {
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Builds the area from an implementation pointer, and the new wrapper owns the result.
  /// </summary>
  public ScanDomeAreaC(SWIGTYPE_p_SDI__ScanDomeAreaImplC pDomeAreaImpl) : this(LowLevelSdkPINVOKE.new_ScanDomeAreaC__SWIG_2(SWIGTYPE_p_SDI__ScanDomeAreaImplC.getCPtr(pDomeAreaImpl)), true) {
  }

  public ScanDomeAreaC AssignScanDomeAreaC(ScanDomeAreaC oSecond) {
    // The false flag makes the result a non-owning view of whatever pointer native assignment
    // returns.
    ScanDomeAreaC ret = new ScanDomeAreaC(LowLevelSdkPINVOKE.ScanDomeAreaC_AssignScanDomeAreaC(swigCPtr, ScanDomeAreaC.getCPtr(oSecond)), false);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}

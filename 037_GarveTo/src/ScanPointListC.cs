/*
 * Wraps a native scan point list as a subclass of the scan definition wrapper. The base holds the
 * upcast pointer, while this class keeps the derived pointer used for deletion and assignment.
 */
namespace GarveTo {

using System;
using System.Runtime.InteropServices;

public class ScanPointListC : ScanDefinitionC {
  private HandleRef swigCPtr;

  /// <summary>
  /// The upcast entry point converts the pointer for the base constructor, which also receives the
  /// ownership flag. This class keeps the unconverted pointer.
  /// </summary>
  internal ScanPointListC(IntPtr cPtr, bool cMemoryOwn) : base(LowLevelSdkPINVOKE.ScanPointListC_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ScanPointListC obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ScanPointListC() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        // Clears the inherited ownership flag before deleting through the derived entry point. The
        // flag is therefore already false when base.Dispose runs after it.
        if (swigCMemOwn) {
          swigCMemOwn = false;
          LowLevelSdkPINVOKE.delete_ScanPointListC(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public ScanPointListC() : this(LowLevelSdkPINVOKE.new_ScanPointListC__SWIG_0(), true) {
  }

  /// <summary>
  /// Copy constructor: the new wrapper owns a separate native list, and native errors are rethrown
  /// after construction.
  /// </summary>
  public ScanPointListC(ScanPointListC oSecond) : this(LowLevelSdkPINVOKE.new_ScanPointListC__SWIG_1(ScanPointListC.getCPtr(oSecond)), true) {
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }

  public ScanPointListC(SWIGTYPE_p_SDI__ScanPointListImplC pScanPointListImpl) : this(LowLevelSdkPINVOKE.new_ScanPointListC__SWIG_2(SWIGTYPE_p_SDI__ScanPointListImplC.getCPtr(pScanPointListImpl)), true) {
  }

  public ScanPointListC AssignScanPointListC(ScanPointListC oSecond) {
    // Returns a non-owning wrapper, so disposing the result leaves the native list alone.
    ScanPointListC ret = new ScanPointListC(LowLevelSdkPINVOKE.ScanPointListC_AssignScanPointListC(swigCPtr, ScanPointListC.getCPtr(oSecond)), false);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}

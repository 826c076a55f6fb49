/*
 * Extends the scan wrapper with a panorama image id, keeping its own handle alongside the
 * base-class handle obtained through ScanC_SWIGSmartPtrUpcast. Dispose releases the derived handle
 * first and then calls base.Dispose.
 */
using System;
using System.Runtime.InteropServices;

namespace GarveTo {

public class ScanC : SDI_ScanC {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  /// <summary>
  /// The base always owns the upcast pointer, whatever cMemoryOwn says; only swigCMemOwnDerived
  /// follows the caller's flag.
  /// </summary>
  internal ScanC(IntPtr cPtr, bool cMemoryOwn) : base(LowLevelSdkPINVOKE.ScanC_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ScanC obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ScanC() {
    Dispose();
  }

  /// <summary>
  /// base.Dispose runs inside the lock after the derived pointer is handled, so both handles are
  /// released together, and a repeated call finds both already zero.
  /// </summary>
  public override void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          LowLevelSdkPINVOKE.delete_ScanC(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public ScanC() : this(LowLevelSdkPINVOKE.new_ScanC__SWIG_0(), true) {
  }

  /// <summary>
  /// A null roScan is passed as a null pointer.
  /// </summary>
  public ScanC(SDI_ScanC roScan, uint nPanoramaImageUniqueId) : this(LowLevelSdkPINVOKE.new_ScanC__SWIG_1(SDI_ScanC.getCPtr(roScan), nPanoramaImageUniqueId), true) {
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }

  public ScanC(SDI_ScanC roScan) : this(LowLevelSdkPINVOKE.new_ScanC__SWIG_2(SDI_ScanC.getCPtr(roScan)), true) {
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }

  public ScanC(uint nPanoramaImageUniqueId) : this(LowLevelSdkPINVOKE.new_ScanC__SWIG_3(nPanoramaImageUniqueId), true) {
  }

  public void SetPanoramaImageUniqueId(uint nUniqueId) {
    LowLevelSdkPINVOKE.ScanC_SetPanoramaImageUniqueId(swigCPtr, nUniqueId);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }

  public uint GetPanoramaImageUniqueId() {
    uint ret = LowLevelSdkPINVOKE.ScanC_GetPanoramaImageUniqueId(swigCPtr);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Read from the native library once, during type initialization.
  /// </summary>
  public static readonly int NO_PANORAMA_IMAGE = LowLevelSdkPINVOKE.ScanC_NO_PANORAMA_IMAGE_get();

}

}

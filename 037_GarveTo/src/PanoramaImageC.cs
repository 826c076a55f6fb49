/*
 * Wraps a native panorama image record in a managed class. Each property forwards to a
 * LowLevelSdkPINVOKE getter or setter with the stored handle, and the two string properties
 * rethrow any exception the native call left pending. The public constructor creates a new native
 * object and marks it as owned. Dispose and the finalizer both zero the stored handle.
 */
namespace GarveTo {

using System;
using System.Runtime.InteropServices;

public class PanoramaImageC : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal PanoramaImageC(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    // HandleRef ties this wrapper to the pointer, so the wrapper stays reachable until each native
    // call that uses the handle returns.
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(PanoramaImageC obj) {
    // A null wrapper maps to a zero handle, so native calls given null receive a null pointer.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~PanoramaImageC() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      // The lock plus the zero check mean a repeat call, such as the finalizer after an explicit
      // Dispose, finds a zero handle and changes nothing.
      if (swigCPtr.Handle != IntPtr.Zero) {
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public PanoramaImageC() : this(LowLevelSdkPINVOKE.new_PanoramaImageC(), true) {
  }

  public string szFileName {
    set {
      LowLevelSdkPINVOKE.PanoramaImageC_szFileName_set(swigCPtr, value);
      // The pending check turns an exception recorded by the native setter into a managed throw
      // before the setter returns.
      if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = LowLevelSdkPINVOKE.PanoramaImageC_szFileName_get(swigCPtr);
      if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public string szFileFormat {
    set {
      LowLevelSdkPINVOKE.PanoramaImageC_szFileFormat_set(swigCPtr, value);
      if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = LowLevelSdkPINVOKE.PanoramaImageC_szFileFormat_get(swigCPtr);
      if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public VectorOfImageIds vecImageIdSequence {
    set {
      LowLevelSdkPINVOKE.PanoramaImageC_vecImageIdSequence_set(swigCPtr, VectorOfImageIds.getCPtr(value));
    } 
    get {
      IntPtr cPtr = LowLevelSdkPINVOKE.PanoramaImageC_vecImageIdSequence_get(swigCPtr);
      // A zero native pointer yields null; otherwise the returned wrapper is built with ownership
      // false over the pointer the native getter returned.
      VectorOfImageIds ret = (cPtr == IntPtr.Zero) ? null : new VectorOfImageIds(cPtr, false);
      return ret;
    } 
  }

  public uint uiPanoUid {
    set {
      LowLevelSdkPINVOKE.PanoramaImageC_uiPanoUid_set(swigCPtr, value);
    } 
    get {
      uint ret = LowLevelSdkPINVOKE.PanoramaImageC_uiPanoUid_get(swigCPtr);
      return ret;
    } 
  }

}

}

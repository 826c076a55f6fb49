/*
 * Wraps a native scan object behind a handle and forwards each getter and setter to a matching
 * LowLevelSdkPINVOKE entry point, passing the stored handle as the first argument. After every
 * native call the code checks SWIGPendingException and, if one is pending, throws it instead of
 * returning the result, so errors reported by native code surface as managed exceptions. The
 * ownership flag decides whether Dispose or the finalizer deletes the native object, and wrappers
 * made around returned pointers do not own them. Names, file fields, dates, state, point counts,
 * signal and intensity limits and coordinate bounds are all read and written natively, with
 * nothing cached on the managed side.
 */
using System;
using System.Runtime.InteropServices;

namespace GarveTo {

/// <summary>
/// Disposing explicitly frees an owned native object at a known point instead of waiting for the
/// finalizer.
/// </summary>
public class SDI_ScanC : IDisposable {
  /// <summary>
  /// Records this wrapper alongside the pointer so the GC keeps the wrapper alive for the duration
  /// of any native call that takes the HandleRef; it is set to a zero handle once disposed.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True when this wrapper must delete the native object. It is cleared before the delete so a
  /// repeated Dispose cannot delete twice.
  /// </summary>
  private bool swigCMemOwnBase;

  /// <summary>
  /// Used for pointers returned by native calls; cMemoryOwn false means the native object is left
  /// alive when this wrapper is disposed.
  /// </summary>
  internal SDI_ScanC(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null wrapper maps to a zero handle, so native methods receive a null pointer rather than a
  /// NullReferenceException being raised here.
  /// </summary>
  internal static HandleRef getCPtr(SDI_ScanC obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Runs only if Dispose was never called, because Dispose suppresses finalization.
  /// </summary>
  ~SDI_ScanC() {
    Dispose();
  }

  public virtual void Dispose() {
    // The lock makes concurrent Dispose calls, or Dispose and the finalizer, take turns, so the
    // native delete runs at most once.
    lock(this) {
      // A zero handle means the wrapper is already disposed, and then only SuppressFinalize runs.
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          LowLevelSdkPINVOKE.delete_SDI_ScanC(swigCPtr);
        }
        // The handle is zeroed for non-owning wrappers too, so any later call on this wrapper
        // passes a null pointer to native code.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// Creates a new native scan that this wrapper owns.
  /// </summary>
  public SDI_ScanC() : this(LowLevelSdkPINVOKE.new_SDI_ScanC__SWIG_0(), true) {
  }

  /// <summary>
  /// Copies oSecond natively; a null oSecond reaches native code as a null pointer. The
  /// pending-exception check runs after the chained constructor has already wrapped and taken
  /// ownership of the returned pointer.
  /// </summary>
  public SDI_ScanC(SDI_ScanC oSecond) : this(LowLevelSdkPINVOKE.new_SDI_ScanC__SWIG_1(SDI_ScanC.getCPtr(oSecond)), true) {
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Compares the native objects, not the managed references; a null rCmpObject is passed as a null
  /// pointer.
  /// </summary>
  public bool IsEqual(SDI_ScanC rCmpObject) {
    bool ret = LowLevelSdkPINVOKE.SDI_ScanC_IsEqual(swigCPtr, SDI_ScanC.getCPtr(rCmpObject));
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The result is wrapped without ownership, as it refers to this scan's native object, so it
  /// must not outlive this one.
  /// </summary>
  public SDI_ScanC AssignScanC(SDI_ScanC oSecond) {
    SDI_ScanC ret = new SDI_ScanC(LowLevelSdkPINVOKE.SDI_ScanC_AssignScanC(swigCPtr, SDI_ScanC.getCPtr(oSecond)), false);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public ScanDefinitionC GetScanDefinition() {
    // A zero pointer becomes null instead of a wrapper around IntPtr.Zero. The wrapper does not
    // own the definition, so disposing it leaves the native definition in place.
    IntPtr cPtr = LowLevelSdkPINVOKE.SDI_ScanC_GetScanDefinition(swigCPtr);
    ScanDefinitionC ret = (cPtr == IntPtr.Zero) ? null : new ScanDefinitionC(cPtr, false);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public ScanDefinitionC CreateScanDefinition(ScanDefinitionC.ScanDefinitionT eType) {
    // The enum is passed as its int value, and an undefined enum value is not rejected here.
    IntPtr cPtr = LowLevelSdkPINVOKE.SDI_ScanC_CreateScanDefinition__SWIG_0(swigCPtr, (int)eType);
    ScanDefinitionC ret = (cPtr == IntPtr.Zero) ? null : new ScanDefinitionC(cPtr, false);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Same null mapping and non-owning result as the other overload; a null poCloneObject is passed
  /// as a null pointer.
  /// </summary>
  public ScanDefinitionC CreateScanDefinition(ScanDefinitionC poCloneObject) {
    IntPtr cPtr = LowLevelSdkPINVOKE.SDI_ScanC_CreateScanDefinition__SWIG_1(swigCPtr, ScanDefinitionC.getCPtr(poCloneObject));
    ScanDefinitionC ret = (cPtr == IntPtr.Zero) ? null : new ScanDefinitionC(cPtr, false);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public string GetScanName() {
    // PtrToStringUni reads a null-terminated UTF-16 string from the returned pointer and yields
    // null for a zero pointer. The result is a managed copy, so it does not change when the native
    // name changes later.
    string ret = Marshal.PtrToStringUni(LowLevelSdkPINVOKE.SDI_ScanC_GetScanName(swigCPtr));
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool SetScanName(string szScanName) {
    // The bool result is the native call's own return value, but a pending exception takes
    // precedence over it.
    bool ret = LowLevelSdkPINVOKE.SDI_ScanC_SetScanName(swigCPtr, szScanName);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public string GetMeltaRioFileName() {
    string ret = Marshal.PtrToStringUni(LowLevelSdkPINVOKE.SDI_ScanC_GetMeltaRioFileName(swigCPtr));
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool SetMeltaRioFileName(string szScanFileName) {
    bool ret = LowLevelSdkPINVOKE.SDI_ScanC_SetMeltaRioFileName(swigCPtr, szScanFileName);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public string GetMeltaRioFilePath() {
    string ret = Marshal.PtrToStringUni(LowLevelSdkPINVOKE.SDI_ScanC_GetMeltaRioFilePath(swigCPtr));
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool SetMeltaRioFilePath(string wszDataFilePath) {
    bool ret = LowLevelSdkPINVOKE.SDI_ScanC_SetMeltaRioFilePath(swigCPtr, wszDataFilePath);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public string GetScanDescription() {
    string ret = Marshal.PtrToStringUni(LowLevelSdkPINVOKE.SDI_ScanC_GetScanDescription(swigCPtr));
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void SetScanDescription(string szScanDescription) {
    // Unlike the name and file setters, this one returns no flag, so failures show only through a
    // pending exception.
    LowLevelSdkPINVOKE.SDI_ScanC_SetScanDescription(swigCPtr, szScanDescription);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }

  public double GetScanCreationDate() {
    // The date is carried as a raw double, and this class does no conversion to DateTime.
    double ret = LowLevelSdkPINVOKE.SDI_ScanC_GetScanCreationDate(swigCPtr);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void SetScanCreationDate(double dDateCreated) {
    LowLevelSdkPINVOKE.SDI_ScanC_SetScanCreationDate(swigCPtr, dDateCreated);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }

  public double GetScanModifiedDate() {
    double ret = LowLevelSdkPINVOKE.SDI_ScanC_GetScanModifiedDate(swigCPtr);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void SetScanModifiedDate(double dDateModified) {
    LowLevelSdkPINVOKE.SDI_ScanC_SetScanModifiedDate(swigCPtr, dDateModified);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }

  public double GetScanStartDate() {
    double ret = LowLevelSdkPINVOKE.SDI_ScanC_GetScanStartDate(swigCPtr);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void SetScanStartDate(double dDateStart) {
    LowLevelSdkPINVOKE.SDI_ScanC_SetScanStartDate(swigCPtr, dDateStart);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }

  public double GetScanEndDate() {
    double ret = LowLevelSdkPINVOKE.SDI_ScanC_GetScanEndDate(swigCPtr);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void SetScanEndDate(double dDateEnd) {
    LowLevelSdkPINVOKE.SDI_ScanC_SetScanEndDate(swigCPtr, dDateEnd);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }

  public SDI_ScanC.ScanStateEnumT GetScanState() {
    // The cast does not check the value, so an unrecognised native code comes back as a
    // ScanStateEnumT outside the three named members.
    SDI_ScanC.ScanStateEnumT ret = (SDI_ScanC.ScanStateEnumT)LowLevelSdkPINVOKE.SDI_ScanC_GetScanState(swigCPtr);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void SetScanState(SDI_ScanC.ScanStateEnumT eScanState) {
    LowLevelSdkPINVOKE.SDI_ScanC_SetScanState(swigCPtr, (int)eScanState);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }

  public uint GetNumberOfPoints() {
    // Returned as uint, so counts above int.MaxValue stay positive here.
    uint ret = LowLevelSdkPINVOKE.SDI_ScanC_GetNumberOfPoints(swigCPtr);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void SetNumberOfPoints(uint ulNumOfPoints) {
    LowLevelSdkPINVOKE.SDI_ScanC_SetNumberOfPoints(swigCPtr, ulNumOfPoints);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }

  public uint GetMinSNR() {
    uint ret = LowLevelSdkPINVOKE.SDI_ScanC_GetMinSNR(swigCPtr);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void SetMinSNR(uint ulMinSNR) {
    LowLevelSdkPINVOKE.SDI_ScanC_SetMinSNR(swigCPtr, ulMinSNR);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }

  public uint GetMaxSNR() {
    uint ret = LowLevelSdkPINVOKE.SDI_ScanC_GetMaxSNR(swigCPtr);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void SetMaxSNR(uint ulMaxSNR) {
    LowLevelSdkPINVOKE.SDI_ScanC_SetMaxSNR(swigCPtr, ulMaxSNR);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }

  public uint GetMinIntensity() {
    uint ret = LowLevelSdkPINVOKE.SDI_ScanC_GetMinIntensity(swigCPtr);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void SetMinIntensity(uint ulMinIntensity) {
    LowLevelSdkPINVOKE.SDI_ScanC_SetMinIntensity(swigCPtr, ulMinIntensity);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }

  public uint GetMaxIntensity() {
    uint ret = LowLevelSdkPINVOKE.SDI_ScanC_GetMaxIntensity(swigCPtr);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void SetMaxIntensity(uint ulMaxIntensity) {
    LowLevelSdkPINVOKE.SDI_ScanC_SetMaxIntensity(swigCPtr, ulMaxIntensity);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }

  public double GetMinDist() {
    double ret = LowLevelSdkPINVOKE.SDI_ScanC_GetMinDist(swigCPtr);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void SetMinDist(double dMinDist) {
    // Min and max are set by separate calls, and the wrapper does not check one against the other.
    LowLevelSdkPINVOKE.SDI_ScanC_SetMinDist(swigCPtr, dMinDist);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }

  public double GetMaxDist() {
    double ret = LowLevelSdkPINVOKE.SDI_ScanC_GetMaxDist(swigCPtr);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void SetMaxDist(double dMaxDist) {
    LowLevelSdkPINVOKE.SDI_ScanC_SetMaxDist(swigCPtr, dMaxDist);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }

  public double GetMinEasting() {
    // Easting, northing and height limits follow the same pattern: one native getter and one
    // setter per limit, with no pairing check in the wrapper.
    double ret = LowLevelSdkPINVOKE.SDI_ScanC_GetMinEasting(swigCPtr);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void SetMinEasting(double dMinEasting) {
    LowLevelSdkPINVOKE.SDI_ScanC_SetMinEasting(swigCPtr, dMinEasting);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }

  public double GetMaxEasting() {
    double ret = LowLevelSdkPINVOKE.SDI_ScanC_GetMaxEasting(swigCPtr);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void SetMaxEasting(double dMaxEasting) {
    LowLevelSdkPINVOKE.SDI_ScanC_SetMaxEasting(swigCPtr, dMaxEasting);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }

  public double GetMinNorthing() {
    double ret = LowLevelSdkPINVOKE.SDI_ScanC_GetMinNorthing(swigCPtr);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void SetMinNorthing(double dMinNorthing) {
    LowLevelSdkPINVOKE.SDI_ScanC_SetMinNorthing(swigCPtr, dMinNorthing);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }

  public double GetMaxNorthing() {
    double ret = LowLevelSdkPINVOKE.SDI_ScanC_GetMaxNorthing(swigCPtr);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void SetMaxNorthing(double dMaxNorthing) {
    LowLevelSdkPINVOKE.SDI_ScanC_SetMaxNorthing(swigCPtr, dMaxNorthing);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }

  public double GetMinHeight() {
    double ret = LowLevelSdkPINVOKE.SDI_ScanC_GetMinHeight(swigCPtr);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void SetMinHeight(double dMinHeight) {
    LowLevelSdkPINVOKE.SDI_ScanC_SetMinHeight(swigCPtr, dMinHeight);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }

  public double GetMaxHeight() {
    double ret = LowLevelSdkPINVOKE.SDI_ScanC_GetMaxHeight(swigCPtr);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void SetMaxHeight(double dMaxHeight) {
    LowLevelSdkPINVOKE.SDI_ScanC_SetMaxHeight(swigCPtr, dMaxHeight);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }

  public void SetOutputFormat(uint ulOutputFormatBitMask) {
    // The mask combines ScanOutputFormatT values; for example (uint)(SOF_SDB |
    // SOF_ASCII_CARTESIAN) is 1 + 8 = 9.
    LowLevelSdkPINVOKE.SDI_ScanC_SetOutputFormat(swigCPtr, ulOutputFormatBitMask);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }

  public uint GetOutputFormat() {
    uint ret = LowLevelSdkPINVOKE.SDI_ScanC_GetOutputFormat(swigCPtr);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void SetDisplay(bool bDisplay) {
    // Stores the flag natively, and IsDisplayed reads it back.
    LowLevelSdkPINVOKE.SDI_ScanC_SetDisplay(swigCPtr, bDisplay);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
  }

  public bool IsDisplayed() {
    bool ret = LowLevelSdkPINVOKE.SDI_ScanC_IsDisplayed(swigCPtr);
    if (LowLevelSdkPINVOKE.SWIGPendingException.Pending) throw LowLevelSdkPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Each limit is fetched from the native library once, during type initialization; a failure
  /// there surfaces as a TypeInitializationException when the class is first used.
  /// </summary>
  public static readonly int MAX_SCAN_NAME_SIZE = LowLevelSdkPINVOKE.SDI_ScanC_MAX_SCAN_NAME_SIZE_get();
  public static readonly int MAX_SCAN_FILENAME_SIZE = LowLevelSdkPINVOKE.SDI_ScanC_MAX_SCAN_FILENAME_SIZE_get();
  public static readonly int MAX_SCAN_DESCRIPTION_SIZE = LowLevelSdkPINVOKE.SDI_ScanC_MAX_SCAN_DESCRIPTION_SIZE_get();
  public static readonly int MAX_SCAN_PATH_SIZE = LowLevelSdkPINVOKE.SDI_ScanC_MAX_SCAN_PATH_SIZE_get();

  /// <summary>
  /// The named values apart from SOF_NONE and SOF_ALL are distinct powers of two, so they can be
  /// OR-ed into the SetOutputFormat mask. SOF_ALL is 127, covering bits 1 through 64, so it does
  /// not include SOF_CORBA_STREAM (128).
  /// </summary>
  public enum ScanOutputFormatT {
    SOF_NONE = 0,
    SOF_SDB = 1,
    SOF_PTS = 2,
    SOF_ASCII_SPHERICAL = 4,
    SOF_ASCII_CARTESIAN = 8,
    SOF_BMP_INTENSITY = 16,
    SOF_BMP_SNR = 32,
    SOF_CORBA_STREAM = 128,
    SOF_ALL = 127
  }

  /// <summary>
  /// These are the int codes that SetScanState sends and GetScanState casts back.
  /// </summary>
  public enum ScanStateEnumT {
    SS_NOTDEFINED = 0,
    SS_DEFINED = 1,
    SS_SCANNED = 2
  }

}

}

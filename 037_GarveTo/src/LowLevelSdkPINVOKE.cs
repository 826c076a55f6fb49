/*
 * Declares, for the GarveTo wrappers, every function the LowLevelSdk native library exports: each
 * static extern takes the native object as a HandleRef, which keeps its managed owner reachable
 * until the call returns, plus plain values, strings or out doubles. Errors travel the other way.
 * First use of the class runs the field initializer that creates SWIGExceptionHelper, whose static
 * constructor hands the library fourteen delegates; a native failure calls one, which builds a
 * managed exception, chains any exception already parked on this thread as its inner one, and
 * parks the new one in SWIGPendingException until Retrieve takes it.
 */
namespace GarveTo {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// SWIG P/Invoke entry points of the scan/imaging low-level SDK, one per exported function. Native
/// errors come back through the registered callbacks and are rethrown via SWIGPendingException.
/// </summary>
class LowLevelSdkPINVOKE {
  /// <summary>
  /// Library name shared by every DllImport below, given without extension so the runtime adds the
  /// platform's own when the first call loads it.
  /// </summary>
  internal const string DLL = "LowLevelSdk";

  /// <summary>
  /// Exists for its static constructor: the exception callbacks are registered once per application
  /// domain, when the outer class's static field creates the one instance.
  /// </summary>
  protected class SWIGExceptionHelper {
    /// <summary>
    /// Signatures the native side calls back through. With no marshalling attributes, their string
    /// parameters use default platform-invoke string marshalling, so the library must pass narrow
    /// character strings, not wide ones.
    /// </summary>
    public delegate void ExceptionDelegate(string message);
    /// <summary>
    /// The two-string form carries a message and then a parameter name, for the three argument
    /// exception kinds.
    /// </summary>
    public delegate void ExceptionArgumentDelegate(string message, string paramName);

    /// <summary>
    /// Each lambda calls Retrieve while building its exception, before Set runs, so whatever was
    /// parked on this thread becomes the inner exception and the slot is empty again when Set
    /// stores the new one. Trace: a native error reported as arithmetic parks an
    /// ArithmeticException; a second error reported through this delegate retrieves it, wraps it in
    /// an ApplicationException and parks that, so Set never finds the slot occupied on this path.
    /// </summary>
    static readonly ExceptionDelegate applicationDelegate = m => Set(new ApplicationException(m, SWIGPendingException.Retrieve()));
    /// <summary>
    /// Held in static readonly fields because the library keeps only function pointers to them; a
    /// delegate the garbage collector could reclaim would leave the native side calling into a dead
    /// thunk.
    /// </summary>
    static readonly ExceptionDelegate arithmeticDelegate = m => Set(new ArithmeticException(m, SWIGPendingException.Retrieve()));
    /// <summary>
    /// Every ExceptionDelegate lambda has the same shape and differs only in the exception type it
    /// constructs.
    /// </summary>
    static readonly ExceptionDelegate divideByZeroDelegate = m => Set(new DivideByZeroException(m, SWIGPendingException.Retrieve()));
    static readonly ExceptionDelegate indexOutOfRangeDelegate = m => Set(new IndexOutOfRangeException(m, SWIGPendingException.Retrieve()));
    static readonly ExceptionDelegate invalidCastDelegate = m => Set(new InvalidCastException(m, SWIGPendingException.Retrieve()));
    static readonly ExceptionDelegate invalidOperationDelegate = m => Set(new InvalidOperationException(m, SWIGPendingException.Retrieve()));
    /// <summary>
    /// Fully qualified, since System.IO is not imported in this file.
    /// </summary>
    static readonly ExceptionDelegate ioDelegate = m => Set(new System.IO.IOException(m, SWIGPendingException.Retrieve()));
    static readonly ExceptionDelegate nullReferenceDelegate = m => Set(new NullReferenceException(m, SWIGPendingException.Retrieve()));
    static readonly ExceptionDelegate outOfMemoryDelegate = m => Set(new OutOfMemoryException(m, SWIGPendingException.Retrieve()));
    static readonly ExceptionDelegate overflowDelegate = m => Set(new OverflowException(m, SWIGPendingException.Retrieve()));
    /// <summary>
    /// Goes to the parameter named systemExceptionDelegate; only its position matters to the native
    /// side.
    /// </summary>
    static readonly ExceptionDelegate systemDelegate = m => Set(new SystemException(m, SWIGPendingException.Retrieve()));
    /// <summary>
    /// ArgumentException takes the message first and the parameter name second and has an overload
    /// with an inner exception, so the parked one is chained the normal way.
    /// </summary>
    static readonly ExceptionArgumentDelegate argumentDelegate = (m, p) => Set(new ArgumentException(m, p, SWIGPendingException.Retrieve()));
    /// <summary>
    /// ArgumentNullException takes the parameter name first; the order is swapped against the
    /// ArgumentException above because that is what this constructor expects.
    /// </summary>
    static readonly ExceptionArgumentDelegate argumentNullDelegate = (m, p) => Set(new ArgumentNullException(p, WithInner(m)));
    /// <summary>
    /// Uses the parameter-name and message form as well, so no actual value is recorded on the
    /// exception.
    /// </summary>
    static readonly ExceptionArgumentDelegate argumentOutOfRangeDelegate = (m, p) => Set(new ArgumentOutOfRangeException(p, WithInner(m)));

    /// <summary>
    /// The native function stores these pointers by position: passing them in another order would
    /// make one kind of native error raise a different managed type. Here the C# name and the
    /// exported name are the same.
    /// </summary>
    [DllImport(DLL, EntryPoint="SWIGRegisterExceptionCallbacks_LowLevelSdk")]
    public static extern void SWIGRegisterExceptionCallbacks_LowLevelSdk(
                                ExceptionDelegate applicationDelegate, ExceptionDelegate arithmeticDelegate, ExceptionDelegate divideByZeroDelegate,
                                ExceptionDelegate indexOutOfRangeDelegate, ExceptionDelegate invalidCastDelegate, ExceptionDelegate invalidOperationDelegate,
                                ExceptionDelegate ioDelegate, ExceptionDelegate nullReferenceDelegate, ExceptionDelegate outOfMemoryDelegate,
                                ExceptionDelegate overflowDelegate, ExceptionDelegate systemExceptionDelegate);

    /// <summary>
    /// The C# name differs from the exported one, so only the EntryPoint string binds it; renaming
    /// the method is harmless, editing that string is not.
    /// </summary>
    [DllImport(DLL, EntryPoint="SWIGRegisterExceptionArgumentCallbacks_LowLevelSdk")]
    public static extern void SWIGRegisterExceptionCallbacksArgument_LowLevelSdk(
                                ExceptionArgumentDelegate argumentDelegate, ExceptionArgumentDelegate argumentNullDelegate, ExceptionArgumentDelegate argumentOutOfRangeDelegate);

    /// <summary>
    /// Shortcut that keeps the lambdas short; it adds no checks of its own beyond those in
    /// SWIGPendingException.Set.
    /// </summary>
    static void Set(Exception e) => SWIGPendingException.Set(e);

    /// <summary>
    /// ArgumentNull/OutOfRange take no inner exception, so a pending one is folded into the message.
    /// </summary>
    static string WithInner(string message) {
      // Retrieve clears the slot, so the folded exception is consumed here. Trace: message "bad
      // index" with a parked exception whose message is "io fail" yields "bad index Inner
      // Exception: io fail"; with nothing parked the message comes back unchanged.
      Exception e = SWIGPendingException.Retrieve();
      return e != null ? message + " Inner Exception: " + e.Message : message;
    }

    /// <summary>
    /// Runs once, before the instance below is created, so the library holds every callback before
    /// any import of the outer class is called.
    /// </summary>
    static SWIGExceptionHelper() {
      SWIGRegisterExceptionCallbacks_LowLevelSdk(applicationDelegate, arithmeticDelegate, divideByZeroDelegate, indexOutOfRangeDelegate,
                                invalidCastDelegate, invalidOperationDelegate, ioDelegate, nullReferenceDelegate, outOfMemoryDelegate,
                                overflowDelegate, systemDelegate);
      // Only the three argument kinds go through this second registration; the other eleven went
      // through the call above.
      SWIGRegisterExceptionCallbacksArgument_LowLevelSdk(argumentDelegate, argumentNullDelegate, argumentOutOfRangeDelegate);
    }
  }

  /// <summary>
  /// Never used directly: creating it forces the helper's static constructor, and this initializer
  /// runs when the outer class is first touched.
  /// </summary>
  protected static SWIGExceptionHelper swigExceptionHelper = new SWIGExceptionHelper();

  /// <summary>
  /// The exception a native call raised on this thread, held until the wrapper rethrows it.
  /// </summary>
  public class SWIGPendingException {
    /// <summary>
    /// One slot per thread, so an error raised during a native call on one thread cannot be picked
    /// up on another; every thread's slot starts out null.
    /// </summary>
    [ThreadStatic]
    private static Exception pendingException = null;
    /// <summary>
    /// Counts filled slots across all threads, which lets Pending and Retrieve answer no without
    /// reading the thread-static slot when no thread has anything parked.
    /// </summary>
    private static int numExceptionsPending = 0;
    /// <summary>
    /// Guards only increments and decrements of the counter; the slot needs no lock because each
    /// thread has its own.
    /// </summary>
    private static readonly object exceptionsLock = new object();

    public static bool Pending {
      // True only when the shared counter is above zero and this thread's own slot is set; an
      // exception parked on another thread alone yields false.
      get { return numExceptionsPending > 0 && pendingException != null; }
    }

    public static void Set(Exception e) {
      // Refuses to overwrite: the earlier exception's text goes into the message and the new one
      // becomes the inner exception of the ApplicationException thrown. In that case the slot and
      // the counter stay as they were.
      if (pendingException != null)
        throw new ApplicationException("FATAL: An earlier pending exception from unmanaged code was missed and thus not thrown (" + pendingException.ToString() + ")", e);
      // The slot is written before the lock is taken, since only the shared counter needs it.
      pendingException = e;
      lock(exceptionsLock) {
        numExceptionsPending++;
      }
    }

    /// <summary>
    /// Returns null when nothing is parked for this thread. Trace: after Set(A) the counter goes
    /// from 0 to 1; Retrieve returns A, clears the slot and brings the counter back to 0; a second
    /// Retrieve returns null.
    /// </summary>
    public static Exception Retrieve() {
      Exception e = null;
      if (numExceptionsPending > 0 && pendingException != null) {
        e = pendingException;
        pendingException = null;
        lock(exceptionsLock) {
          // Decremented under the same lock as the increment in Set, so concurrent threads cannot
          // lose a count.
          numExceptionsPending--;
        }
      }
      return e;
    }
  }

  /// <summary>
  /// An explicit static constructor, even an empty one, stops the runtime from running the static
  /// field initializers at a time of its own choosing: they run exactly before the first access to
  /// any member. Without it, calling an import that touches no static field would not be guaranteed
  /// to register the callbacks first.
  /// </summary>
  static LowLevelSdkPINVOKE() {
  }

  /// <summary>
  /// In every GarveToC_ entry the first HandleRef is the GarveToC object itself. This one also
  /// passes a second native object and returns a uint straight from the library.
  /// </summary>
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_GarveToC_AddStationInfo")]
  public static extern uint GarveToC_AddStationInfo(HandleRef jarg1, HandleRef jarg2);
  /// <summary>
  /// Both clear entries take only the GarveToC handle and return nothing, so they report nothing
  /// back through a return value.
  /// </summary>
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_GarveToC_ClearAll")]
  public static extern void GarveToC_ClearAll(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_GarveToC_ClearStationInfos")]
  public static extern void GarveToC_ClearStationInfos(HandleRef jarg1);
  /// <summary>
  /// Returns a raw IntPtr, not a HandleRef: the caller decides which managed wrapper takes the
  /// pointer and who releases it.
  /// </summary>
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_GarveToC_ConstructImageInfoC")]
  public static extern IntPtr GarveToC_ConstructImageInfoC(HandleRef jarg1);
  /// <summary>
  /// CharSet.Unicode sends the string as a null-terminated UTF-16 buffer that is valid only for the
  /// duration of the call; the int result is returned unconverted.
  /// </summary>
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_GarveToC_GenerateHeXML", CharSet=CharSet.Unicode)]
  public static extern int GarveToC_GenerateHeXML(HandleRef jarg1, string jarg2);
  /// <summary>
  /// Same shape as GenerateHeXML: the GarveToC handle and one UTF-16 string in, an int out.
  /// </summary>
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_GarveToC_GeneratePts", CharSet=CharSet.Unicode)]
  public static extern int GarveToC_GeneratePts(HandleRef jarg1, string jarg2);
  /// <summary>
  /// Takes a uint after the GarveToC handle and a second object handle; unlike GetScan it returns
  /// an int rather than a pointer.
  /// </summary>
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_GarveToC_GetImage")]
  public static extern int GarveToC_GetImage(HandleRef jarg1, uint jarg2, HandleRef jarg3);
  /// <summary>
  /// The GetNum entries return uint counts; comparing one with an int loop variable makes C# widen
  /// both to long, so the comparison stays correct even above int.MaxValue.
  /// </summary>
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_GarveToC_GetNumImages")]
  public static extern uint GarveToC_GetNumImages(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_GarveToC_GetNumPanoramaImages")]
  public static extern uint GarveToC_GetNumPanoramaImages(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_GarveToC_GetNumScans")]
  public static extern uint GarveToC_GetNumScans(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_GarveToC_GetNumStationInfos")]
  public static extern uint GarveToC_GetNumStationInfos(HandleRef jarg1);
  /// <summary>
  /// Same parameters and int result as GetImage, for panorama images.
  /// </summary>
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_GarveToC_GetPanoramaImage")]
  public static extern int GarveToC_GetPanoramaImage(HandleRef jarg1, uint jarg2, HandleRef jarg3);
  /// <summary>
  /// Returns a raw IntPtr instead of filling a passed object; the wrapper that receives it decides
  /// ownership.
  /// </summary>
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_GarveToC_GetScan")]
  public static extern IntPtr GarveToC_GetScan(HandleRef jarg1, uint jarg2);
  /// <summary>
  /// Same parameters and int result as GetImage, for station infos.
  /// </summary>
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_GarveToC_GetStationInfo")]
  public static extern int GarveToC_GetStationInfo(HandleRef jarg1, uint jarg2, HandleRef jarg3);
  /// <summary>
  /// The Remove entries take the GarveToC handle and a uint and return nothing.
  /// </summary>
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_GarveToC_RemoveImage")]
  public static extern void GarveToC_RemoveImage(HandleRef jarg1, uint jarg2);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_GarveToC_RemovePanoramaImage")]
  public static extern void GarveToC_RemovePanoramaImage(HandleRef jarg1, uint jarg2);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_GarveToC_RemoveScan")]
  public static extern void GarveToC_RemoveScan(HandleRef jarg1, uint jarg2);
  /// <summary>
  /// Takes the int value of a HeXmlVersionT; since the enum's values are the native ones, a cast
  /// passes them through unchanged.
  /// </summary>
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_GarveToC_SetHeXMLVersion")]
  public static extern void GarveToC_SetHeXMLVersion(HandleRef jarg1, int jarg2);
  /// <summary>
  /// SetImage, SetPanoramaImage and SetScan take the GarveToC handle, a uint and a second object
  /// handle, the same parameters as their Get counterparts.
  /// </summary>
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_GarveToC_SetImage")]
  public static extern void GarveToC_SetImage(HandleRef jarg1, uint jarg2, HandleRef jarg3);
  /// <summary>
  /// The UTF-16 buffer the marshaller builds for the string lives only for the call, so the library
  /// must copy the text if it keeps it; SetSdbPath follows the same rule.
  /// </summary>
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_GarveToC_SetImagePath", CharSet=CharSet.Unicode)]
  public static extern void GarveToC_SetImagePath(HandleRef jarg1, string jarg2);
  /// <summary>
  /// One entry per C++ overload: SWIG_0 takes five ints and each later entry one int fewer, down to
  /// SWIG_5 with only the handle. The suffix, not the argument count, selects the native function,
  /// so the arguments must match the entry called.
  /// </summary>
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_GarveToC_SetOutputUnits__SWIG_0")]
  public static extern void GarveToC_SetOutputUnits__SWIG_0(HandleRef jarg1, int jarg2, int jarg3, int jarg4, int jarg5, int jarg6);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_GarveToC_SetOutputUnits__SWIG_1")]
  public static extern void GarveToC_SetOutputUnits__SWIG_1(HandleRef jarg1, int jarg2, int jarg3, int jarg4, int jarg5);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_GarveToC_SetOutputUnits__SWIG_2")]
  public static extern void GarveToC_SetOutputUnits__SWIG_2(HandleRef jarg1, int jarg2, int jarg3, int jarg4);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_GarveToC_SetOutputUnits__SWIG_3")]
  public static extern void GarveToC_SetOutputUnits__SWIG_3(HandleRef jarg1, int jarg2, int jarg3);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_GarveToC_SetOutputUnits__SWIG_4")]
  public static extern void GarveToC_SetOutputUnits__SWIG_4(HandleRef jarg1, int jarg2);
  /// <summary>
  /// Last of the SetOutputUnits overloads, passing nothing but the GarveToC handle.
  /// </summary>
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_GarveToC_SetOutputUnits__SWIG_5")]
  public static extern void GarveToC_SetOutputUnits__SWIG_5(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_GarveToC_SetPanoramaImage")]
  public static extern void GarveToC_SetPanoramaImage(HandleRef jarg1, uint jarg2, HandleRef jarg3);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_GarveToC_SetScan")]
  public static extern void GarveToC_SetScan(HandleRef jarg1, uint jarg2, HandleRef jarg3);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_GarveToC_SetSdbPath", CharSet=CharSet.Unicode)]
  public static extern void GarveToC_SetSdbPath(HandleRef jarg1, string jarg2);
  /// <summary>
  /// ImageInfoC getters return sub-objects as raw IntPtrs and their unique ids as uint; whoever
  /// wraps such a pointer decides whether it is owned.
  /// </summary>
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImageInfoC_GetCameraCalibrationCameraInfo")]
  public static extern IntPtr ImageInfoC_GetCameraCalibrationCameraInfo(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImageInfoC_GetCameraCalibrationChipWindowInfo")]
  public static extern IntPtr ImageInfoC_GetCameraCalibrationChipWindowInfo(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImageInfoC_GetCameraCalibrationChipWindowInfoUniqueId")]
  public static extern uint ImageInfoC_GetCameraCalibrationChipWindowInfoUniqueId(HandleRef jarg1);
  /// <summary>
  /// Camera calibration and stand-alone getters come in pairs: one returns the object pointer, its
  /// UniqueId partner the uint id.
  /// </summary>
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImageInfoC_GetCameraCalibrationExteriorOrientation")]
  public static extern IntPtr ImageInfoC_GetCameraCalibrationExteriorOrientation(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImageInfoC_GetCameraCalibrationUniqueId")]
  public static extern uint ImageInfoC_GetCameraCalibrationUniqueId(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImageInfoC_GetChipWindowInfo")]
  public static extern IntPtr ImageInfoC_GetChipWindowInfo(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImageInfoC_GetChipWindowInfoUniqueId")]
  public static extern uint ImageInfoC_GetChipWindowInfoUniqueId(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImageInfoC_GetExteriorOrientation")]
  public static extern IntPtr ImageInfoC_GetExteriorOrientation(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImageInfoC_GetImage")]
  public static extern IntPtr ImageInfoC_GetImage(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImageInfoC_GetInteriorOrientation")]
  public static extern IntPtr ImageInfoC_GetInteriorOrientation(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImageInfoC_GetInteriorOrientationUniqueId")]
  public static extern uint ImageInfoC_GetInteriorOrientationUniqueId(HandleRef jarg1);
  /// <summary>
  /// A native constant read through a function call, so its value lives only in the library; ids
  /// are compared against the result rather than against a literal.
  /// </summary>
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImageInfoC_INVALID_UNIQUE_ID_get")]
  public static extern uint ImageInfoC_INVALID_UNIQUE_ID_get();
  /// <summary>
  /// SWIG_0 and SWIG_1 differ only by the trailing bool. A C# bool parameter is marshalled by
  /// default as a four-byte Win32 BOOL, zero for false and one for true.
  /// </summary>
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImageInfoC_SetCameraCalibrationCameraInfo__SWIG_0")]
  public static extern void ImageInfoC_SetCameraCalibrationCameraInfo__SWIG_0(HandleRef jarg1, uint jarg2, HandleRef jarg3, bool jarg4);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImageInfoC_SetCameraCalibrationCameraInfo__SWIG_1")]
  public static extern void ImageInfoC_SetCameraCalibrationCameraInfo__SWIG_1(HandleRef jarg1, uint jarg2, HandleRef jarg3);
  /// <summary>
  /// The chip-window calibration setter takes two uints before the object handle, one more than the
  /// other calibration setters.
  /// </summary>
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImageInfoC_SetCameraCalibrationChipWindowInfo__SWIG_0")]
  public static extern void ImageInfoC_SetCameraCalibrationChipWindowInfo__SWIG_0(HandleRef jarg1, uint jarg2, uint jarg3, HandleRef jarg4, bool jarg5);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImageInfoC_SetCameraCalibrationChipWindowInfo__SWIG_1")]
  public static extern void ImageInfoC_SetCameraCalibrationChipWindowInfo__SWIG_1(HandleRef jarg1, uint jarg2, uint jarg3, HandleRef jarg4);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImageInfoC_SetCameraCalibrationExteriorOrientation__SWIG_0")]
  public static extern void ImageInfoC_SetCameraCalibrationExteriorOrientation__SWIG_0(HandleRef jarg1, uint jarg2, HandleRef jarg3, bool jarg4);
  /// <summary>
  /// Exterior orientation calibration follows the same pair: with and without the trailing bool.
  /// </summary>
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImageInfoC_SetCameraCalibrationExteriorOrientation__SWIG_1")]
  public static extern void ImageInfoC_SetCameraCalibrationExteriorOrientation__SWIG_1(HandleRef jarg1, uint jarg2, HandleRef jarg3);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImageInfoC_SetChipWindowInfo__SWIG_0")]
  public static extern void ImageInfoC_SetChipWindowInfo__SWIG_0(HandleRef jarg1, uint jarg2, HandleRef jarg3, bool jarg4);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImageInfoC_SetChipWindowInfo__SWIG_1")]
  public static extern void ImageInfoC_SetChipWindowInfo__SWIG_1(HandleRef jarg1, uint jarg2, HandleRef jarg3);
  /// <summary>
  /// Unlike the calibration setters, SetExteriorOrientation and SetImage take no uint, only the
  /// handle of the object to store.
  /// </summary>
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImageInfoC_SetExteriorOrientation")]
  public static extern void ImageInfoC_SetExteriorOrientation(HandleRef jarg1, HandleRef jarg2);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImageInfoC_SetImage")]
  public static extern void ImageInfoC_SetImage(HandleRef jarg1, HandleRef jarg2);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImageInfoC_SetInteriorOrientation__SWIG_0")]
  public static extern void ImageInfoC_SetInteriorOrientation__SWIG_0(HandleRef jarg1, uint jarg2, HandleRef jarg3, bool jarg4);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImageInfoC_SetInteriorOrientation__SWIG_1")]
  public static extern void ImageInfoC_SetInteriorOrientation__SWIG_1(HandleRef jarg1, uint jarg2, HandleRef jarg3);
  /// <summary>
  /// The Assign entries receive target and source handles and return a raw IntPtr, which no managed
  /// code here wraps or frees.
  /// </summary>
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgCameraInfoC_AssignImgCameraInfoC")]
  public static extern IntPtr ImgCameraInfoC_AssignImgCameraInfoC(HandleRef jarg1, HandleRef jarg2);
  /// <summary>
  /// Calibration status, camera model and camera property cross as int in both directions; a
  /// managed enum is cast to and from these values.
  /// </summary>
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgCameraInfoC_GetCalibrationStatus")]
  public static extern int ImgCameraInfoC_GetCalibrationStatus(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgCameraInfoC_GetCameraModel")]
  public static extern int ImgCameraInfoC_GetCameraModel(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgCameraInfoC_GetCameraProperty")]
  public static extern int ImgCameraInfoC_GetCameraProperty(HandleRef jarg1);
  /// <summary>
  /// Serial number and firmware version are uint; chip height and width are ushort, so they range
  /// from 0 to 65535.
  /// </summary>
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgCameraInfoC_GetCameraSerialNum")]
  public static extern uint ImgCameraInfoC_GetCameraSerialNum(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgCameraInfoC_GetChipDimensionHeight")]
  public static extern ushort ImgCameraInfoC_GetChipDimensionHeight(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgCameraInfoC_GetChipDimensionWidth")]
  public static extern ushort ImgCameraInfoC_GetChipDimensionWidth(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgCameraInfoC_GetFirmwareVersion")]
  public static extern uint ImgCameraInfoC_GetFirmwareVersion(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgCameraInfoC_GetK1")]
  public static extern double ImgCameraInfoC_GetK1(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgCameraInfoC_GetK2")]
  public static extern double ImgCameraInfoC_GetK2(HandleRef jarg1);
  /// <summary>
  /// Pixel size and Y pixel scale are doubles passed by value; no unit conversion happens at this
  /// boundary.
  /// </summary>
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgCameraInfoC_GetPixelSize")]
  public static extern double ImgCameraInfoC_GetPixelSize(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgCameraInfoC_GetYPixelScale")]
  public static extern double ImgCameraInfoC_GetYPixelScale(HandleRef jarg1);
  /// <summary>
  /// Reads the native result as a four-byte BOOL; any nonzero value becomes true.
  /// </summary>
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgCameraInfoC_IsEqual")]
  public static extern bool ImgCameraInfoC_IsEqual(HandleRef jarg1, HandleRef jarg2);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgCameraInfoC_SetCalibrationStatus")]
  public static extern void ImgCameraInfoC_SetCalibrationStatus(HandleRef jarg1, int jarg2);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgCameraInfoC_SetCameraModel")]
  public static extern void ImgCameraInfoC_SetCameraModel(HandleRef jarg1, int jarg2);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgCameraInfoC_SetCameraProperty")]
  public static extern void ImgCameraInfoC_SetCameraProperty(HandleRef jarg1, int jarg2);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgCameraInfoC_SetCameraSerialNum")]
  public static extern void ImgCameraInfoC_SetCameraSerialNum(HandleRef jarg1, uint jarg2);
  /// <summary>
  /// C# has no implicit conversion from int to ushort, so callers must cast; an unchecked cast of
  /// 70000 wraps to 4464.
  /// </summary>
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgCameraInfoC_SetChipDimensionHeight")]
  public static extern void ImgCameraInfoC_SetChipDimensionHeight(HandleRef jarg1, ushort jarg2);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgCameraInfoC_SetChipDimensionWidth")]
  public static extern void ImgCameraInfoC_SetChipDimensionWidth(HandleRef jarg1, ushort jarg2);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgCameraInfoC_SetFirmwareVersion")]
  public static extern void ImgCameraInfoC_SetFirmwareVersion(HandleRef jarg1, uint jarg2);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgCameraInfoC_SetK1")]
  public static extern void ImgCameraInfoC_SetK1(HandleRef jarg1, double jarg2);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgCameraInfoC_SetK2")]
  public static extern void ImgCameraInfoC_SetK2(HandleRef jarg1, double jarg2);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgCameraInfoC_SetPixelSize")]
  public static extern void ImgCameraInfoC_SetPixelSize(HandleRef jarg1, double jarg2);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgCameraInfoC_SetYPixelScale")]
  public static extern void ImgCameraInfoC_SetYPixelScale(HandleRef jarg1, double jarg2);
  /// <summary>
  /// ImgChipWindowInfoC carries X, Y, width and height as doubles, with the same two-handle Assign
  /// as the other info classes.
  /// </summary>
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgChipWindowInfoC_AssignImgChipWindowInfoC")]
  public static extern IntPtr ImgChipWindowInfoC_AssignImgChipWindowInfoC(HandleRef jarg1, HandleRef jarg2);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgChipWindowInfoC_GetWindowHeight")]
  public static extern double ImgChipWindowInfoC_GetWindowHeight(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgChipWindowInfoC_GetWindowWidth")]
  public static extern double ImgChipWindowInfoC_GetWindowWidth(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgChipWindowInfoC_GetX")]
  public static extern double ImgChipWindowInfoC_GetX(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgChipWindowInfoC_GetY")]
  public static extern double ImgChipWindowInfoC_GetY(HandleRef jarg1);
  /// <summary>
  /// Compares the objects behind two handles and reads back a four-byte BOOL.
  /// </summary>
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgChipWindowInfoC_IsEqual")]
  public static extern bool ImgChipWindowInfoC_IsEqual(HandleRef jarg1, HandleRef jarg2);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgChipWindowInfoC_SetWindowHeight")]
  public static extern void ImgChipWindowInfoC_SetWindowHeight(HandleRef jarg1, double jarg2);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgChipWindowInfoC_SetWindowWidth")]
  public static extern void ImgChipWindowInfoC_SetWindowWidth(HandleRef jarg1, double jarg2);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgChipWindowInfoC_SetX")]
  public static extern void ImgChipWindowInfoC_SetX(HandleRef jarg1, double jarg2);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgChipWindowInfoC_SetY")]
  public static extern void ImgChipWindowInfoC_SetY(HandleRef jarg1, double jarg2);
  /// <summary>
  /// Exterior orientation holds three angles named Kappa, Phi and Theta plus X, Y and Z, all
  /// doubles, each with its own getter and setter.
  /// </summary>
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgExteriorOrientationC_AssignImgExteriorOrientationC")]
  public static extern IntPtr ImgExteriorOrientationC_AssignImgExteriorOrientationC(HandleRef jarg1, HandleRef jarg2);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgExteriorOrientationC_GetKappa")]
  public static extern double ImgExteriorOrientationC_GetKappa(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgExteriorOrientationC_GetPhi")]
  public static extern double ImgExteriorOrientationC_GetPhi(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgExteriorOrientationC_GetTheta")]
  public static extern double ImgExteriorOrientationC_GetTheta(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgExteriorOrientationC_GetX")]
  public static extern double ImgExteriorOrientationC_GetX(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgExteriorOrientationC_GetY")]
  public static extern double ImgExteriorOrientationC_GetY(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgExteriorOrientationC_GetZ")]
  public static extern double ImgExteriorOrientationC_GetZ(HandleRef jarg1);
  /// <summary>
  /// Compares the objects behind two handles, with the same four-byte BOOL result.
  /// </summary>
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgExteriorOrientationC_IsEqual")]
  public static extern bool ImgExteriorOrientationC_IsEqual(HandleRef jarg1, HandleRef jarg2);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgExteriorOrientationC_SetKappa")]
  public static extern void ImgExteriorOrientationC_SetKappa(HandleRef jarg1, double jarg2);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgExteriorOrientationC_SetPhi")]
  public static extern void ImgExteriorOrientationC_SetPhi(HandleRef jarg1, double jarg2);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgExteriorOrientationC_SetTheta")]
  public static extern void ImgExteriorOrientationC_SetTheta(HandleRef jarg1, double jarg2);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgExteriorOrientationC_SetX")]
  public static extern void ImgExteriorOrientationC_SetX(HandleRef jarg1, double jarg2);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgExteriorOrientationC_SetY")]
  public static extern void ImgExteriorOrientationC_SetY(HandleRef jarg1, double jarg2);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgExteriorOrientationC_SetZ")]
  public static extern void ImgExteriorOrientationC_SetZ(HandleRef jarg1, double jarg2);
  /// <summary>
  /// ImgImageC mixes value kinds: flags, kinds, formats and statuses as int, dimensions as ushort,
  /// hash and firmware as uint, angles and creation time as double.
  /// </summary>
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgImageC_AssignImgImageC")]
  public static extern IntPtr ImgImageC_AssignImgImageC(HandleRef jarg1, HandleRef jarg2);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgImageC_GetAvailabilityFlag")]
  public static extern int ImgImageC_GetAvailabilityFlag(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgImageC_GetCameraType")]
  public static extern int ImgImageC_GetCameraType(HandleRef jarg1);
  /// <summary>
  /// Creation time crosses as a double; this class applies no date conversion in either direction.
  /// </summary>
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgImageC_GetCreationTime")]
  public static extern double ImgImageC_GetCreationTime(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgImageC_GetDimensionFormat")]
  public static extern int ImgImageC_GetDimensionFormat(HandleRef jarg1);
  /// <summary>
  /// Image height and width are ushort, 0 to 65535, like the chip dimensions of the camera info.
  /// </summary>
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgImageC_GetDimensionHeight")]
  public static extern ushort ImgImageC_GetDimensionHeight(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgImageC_GetDimensionWidth")]
  public static extern ushort ImgImageC_GetDimensionWidth(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgImageC_GetFileFormatFlag")]
  public static extern int ImgImageC_GetFileFormatFlag(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgImageC_GetFileHash")]
  public static extern uint ImgImageC_GetFileHash(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgImageC_GetFirmwareVersion")]
  public static extern uint ImgImageC_GetFirmwareVersion(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgImageC_GetHzAngle")]
  public static extern double ImgImageC_GetHzAngle(HandleRef jarg1);
  /// <summary>
  /// The three text getters return raw IntPtrs, not strings, so no marshaller frees anything; the
  /// caller reads the characters and no managed code here releases the buffer.
  /// </summary>
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgImageC_GetImageDescription")]
  public static extern IntPtr ImgImageC_GetImageDescription(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgImageC_GetImageFileExtension")]
  public static extern IntPtr ImgImageC_GetImageFileExtension(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgImageC_GetImageFileName")]
  public static extern IntPtr ImgImageC_GetImageFileName(HandleRef jarg1);
  /// <summary>
  /// Image kind, image status and preview flag cross as int.
  /// </summary>
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgImageC_GetImageKind")]
  public static extern int ImgImageC_GetImageKind(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgImageC_GetImageStatus")]
  public static extern int ImgImageC_GetImageStatus(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgImageC_GetInclinationCross")]
  public static extern double ImgImageC_GetInclinationCross(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgImageC_GetInclinationLength")]
  public static extern double ImgImageC_GetInclinationLength(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgImageC_GetPreviewFlag")]
  public static extern int ImgImageC_GetPreviewFlag(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgImageC_GetVAngle")]
  public static extern double ImgImageC_GetVAngle(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgImageC_IsEqual")]
  public static extern bool ImgImageC_IsEqual(HandleRef jarg1, HandleRef jarg2);
  /// <summary>
  /// The MAX_*_SIZE values are native constants fetched as int on every call.
  /// </summary>
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgImageC_MAX_IMAGE_DESCRIPTION_SIZE_get")]
  public static extern int ImgImageC_MAX_IMAGE_DESCRIPTION_SIZE_get();
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgImageC_MAX_IMAGE_FILEEXTENSION_SIZE_get")]
  public static extern int ImgImageC_MAX_IMAGE_FILEEXTENSION_SIZE_get();
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgImageC_MAX_IMAGE_FILENAME_SIZE_get")]
  public static extern int ImgImageC_MAX_IMAGE_FILENAME_SIZE_get();
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgImageC_SetAvailabilityFlag")]
  public static extern void ImgImageC_SetAvailabilityFlag(HandleRef jarg1, int jarg2);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgImageC_SetCameraType")]
  public static extern void ImgImageC_SetCameraType(HandleRef jarg1, int jarg2);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgImageC_SetCreationTime")]
  public static extern void ImgImageC_SetCreationTime(HandleRef jarg1, double jarg2);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgImageC_SetDimensionFormat")]
  public static extern void ImgImageC_SetDimensionFormat(HandleRef jarg1, int jarg2);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgImageC_SetDimensionHeight")]
  public static extern void ImgImageC_SetDimensionHeight(HandleRef jarg1, ushort jarg2);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgImageC_SetDimensionWidth")]
  public static extern void ImgImageC_SetDimensionWidth(HandleRef jarg1, ushort jarg2);
  /// <summary>
  /// File format flag, file hash and firmware version setters take the same types their getters
  /// return.
  /// </summary>
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgImageC_SetFileFormatFlag")]
  public static extern void ImgImageC_SetFileFormatFlag(HandleRef jarg1, int jarg2);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgImageC_SetFileHash")]
  public static extern void ImgImageC_SetFileHash(HandleRef jarg1, uint jarg2);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgImageC_SetFirmwareVersion")]
  public static extern void ImgImageC_SetFirmwareVersion(HandleRef jarg1, uint jarg2);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgImageC_SetHzAngle")]
  public static extern void ImgImageC_SetHzAngle(HandleRef jarg1, double jarg2);
  /// <summary>
  /// The text setters return bool, unlike the other setters, and send their string as UTF-16 for
  /// the duration of the call.
  /// </summary>
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgImageC_SetImageDescription", CharSet=CharSet.Unicode)]
  public static extern bool ImgImageC_SetImageDescription(HandleRef jarg1, string jarg2);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgImageC_SetImageFileExtension", CharSet=CharSet.Unicode)]
  public static extern bool ImgImageC_SetImageFileExtension(HandleRef jarg1, string jarg2);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgImageC_SetImageFileName", CharSet=CharSet.Unicode)]
  public static extern bool ImgImageC_SetImageFileName(HandleRef jarg1, string jarg2);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgImageC_SetImageKind")]
  public static extern void ImgImageC_SetImageKind(HandleRef jarg1, int jarg2);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgImageC_SetImageStatus")]
  public static extern void ImgImageC_SetImageStatus(HandleRef jarg1, int jarg2);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgImageC_SetInclinationCross")]
  public static extern void ImgImageC_SetInclinationCross(HandleRef jarg1, double jarg2);
  /// <summary>
  /// Inclination setters take doubles, matching their getters.
  /// </summary>
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgImageC_SetInclinationLength")]
  public static extern void ImgImageC_SetInclinationLength(HandleRef jarg1, double jarg2);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgImageC_SetPreviewFlag")]
  public static extern void ImgImageC_SetPreviewFlag(HandleRef jarg1, int jarg2);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgImageC_SetVAngle")]
  public static extern void ImgImageC_SetVAngle(HandleRef jarg1, double jarg2);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgInteriorOrientationC_AssignImgInteriorOrientationC")]
  public static extern IntPtr ImgInteriorOrientationC_AssignImgInteriorOrientationC(HandleRef jarg1, HandleRef jarg2);
  /// <summary>
  /// Interior orientation holds a camera constant, cross-hair X and Y, X and Y and a status int.
  /// </summary>
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgInteriorOrientationC_GetCameraConstant")]
  public static extern double ImgInteriorOrientationC_GetCameraConstant(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgInteriorOrientationC_GetCrossHairX")]
  public static extern double ImgInteriorOrientationC_GetCrossHairX(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgInteriorOrientationC_GetCrossHairY")]
  public static extern double ImgInteriorOrientationC_GetCrossHairY(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgInteriorOrientationC_GetIntOrientationStatus")]
  public static extern int ImgInteriorOrientationC_GetIntOrientationStatus(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgInteriorOrientationC_GetX")]
  public static extern double ImgInteriorOrientationC_GetX(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgInteriorOrientationC_GetY")]
  public static extern double ImgInteriorOrientationC_GetY(HandleRef jarg1);
  /// <summary>
  /// Same two-handle comparison and four-byte BOOL result as the other IsEqual entries.
  /// </summary>
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgInteriorOrientationC_IsEqual")]
  public static extern bool ImgInteriorOrientationC_IsEqual(HandleRef jarg1, HandleRef jarg2);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgInteriorOrientationC_SetCameraConstant")]
  public static extern void ImgInteriorOrientationC_SetCameraConstant(HandleRef jarg1, double jarg2);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgInteriorOrientationC_SetCrossHairX")]
  public static extern void ImgInteriorOrientationC_SetCrossHairX(HandleRef jarg1, double jarg2);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgInteriorOrientationC_SetCrossHairY")]
  public static extern void ImgInteriorOrientationC_SetCrossHairY(HandleRef jarg1, double jarg2);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgInteriorOrientationC_SetIntOrientationStatus")]
  public static extern void ImgInteriorOrientationC_SetIntOrientationStatus(HandleRef jarg1, int jarg2);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgInteriorOrientationC_SetX")]
  public static extern void ImgInteriorOrientationC_SetX(HandleRef jarg1, double jarg2);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgInteriorOrientationC_SetY")]
  public static extern void ImgInteriorOrientationC_SetY(HandleRef jarg1, double jarg2);
  /// <summary>
  /// The lower-case get and set keep the native spelling: entry point names are matched
  /// case-sensitively, so the EntryPoint string must stay exactly as exported.
  /// </summary>
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgInteriorOrientationC_getVirtualCameraConst")]
  public static extern double ImgInteriorOrientationC_getVirtualCameraConst(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ImgInteriorOrientationC_setVirtualCameraConst")]
  public static extern void ImgInteriorOrientationC_setVirtualCameraConst(HandleRef jarg1, double jarg2);
  /// <summary>
  /// Returned as an int rather than a char, so the value reaches managed code without being
  /// narrowed to 16 bits.
  /// </summary>
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ODM_NOT_A_WCHAR_get")]
  public static extern int ODM_NOT_A_WCHAR_get();
  /// <summary>
  /// Returning string makes the marshaller copy the native UTF-16 text and then free the native
  /// buffer with CoTaskMemFree, so the library must allocate it with the matching allocator.
  /// </summary>
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_PanoramaImageC_szFileFormat_get", CharSet=CharSet.Unicode)]
  public static extern string PanoramaImageC_szFileFormat_get(HandleRef jarg1);
  /// <summary>
  /// The field setters pass UTF-16 text that is valid only for the call.
  /// </summary>
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_PanoramaImageC_szFileFormat_set", CharSet=CharSet.Unicode)]
  public static extern void PanoramaImageC_szFileFormat_set(HandleRef jarg1, string jarg2);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_PanoramaImageC_szFileName_get", CharSet=CharSet.Unicode)]
  public static extern string PanoramaImageC_szFileName_get(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_PanoramaImageC_szFileName_set", CharSet=CharSet.Unicode)]
  public static extern void PanoramaImageC_szFileName_set(HandleRef jarg1, string jarg2);
  /// <summary>
  /// uiPanoUid crosses as uint in both directions.
  /// </summary>
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_PanoramaImageC_uiPanoUid_get")]
  public static extern uint PanoramaImageC_uiPanoUid_get(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_PanoramaImageC_uiPanoUid_set")]
  public static extern void PanoramaImageC_uiPanoUid_set(HandleRef jarg1, uint jarg2);
  /// <summary>
  /// The vecImageIdSequence getter returns a raw IntPtr, while its setter takes a handle.
  /// </summary>
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_PanoramaImageC_vecImageIdSequence_get")]
  public static extern IntPtr PanoramaImageC_vecImageIdSequence_get(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_PanoramaImageC_vecImageIdSequence_set")]
  public static extern void PanoramaImageC_vecImageIdSequence_set(HandleRef jarg1, HandleRef jarg2);
  /// <summary>
  /// CreateScanDefinition has two overloads, one taking an int and one taking another object's
  /// handle, both returning a raw IntPtr.
  /// </summary>
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_SDI_ScanC_AssignScanC")]
  public static extern IntPtr SDI_ScanC_AssignScanC(HandleRef jarg1, HandleRef jarg2);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_SDI_ScanC_CreateScanDefinition__SWIG_0")]
  public static extern IntPtr SDI_ScanC_CreateScanDefinition__SWIG_0(HandleRef jarg1, int jarg2);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_SDI_ScanC_CreateScanDefinition__SWIG_1")]
  public static extern IntPtr SDI_ScanC_CreateScanDefinition__SWIG_1(HandleRef jarg1, HandleRef jarg2);
  /// <summary>
  /// Distance, easting, height and northing limits are doubles; intensity and SNR limits are uint.
  /// </summary>
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_SDI_ScanC_GetMaxDist")]
  public static extern double SDI_ScanC_GetMaxDist(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_SDI_ScanC_GetMaxEasting")]
  public static extern double SDI_ScanC_GetMaxEasting(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_SDI_ScanC_GetMaxHeight")]
  public static extern double SDI_ScanC_GetMaxHeight(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_SDI_ScanC_GetMaxIntensity")]
  public static extern uint SDI_ScanC_GetMaxIntensity(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_SDI_ScanC_GetMaxNorthing")]
  public static extern double SDI_ScanC_GetMaxNorthing(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_SDI_ScanC_GetMaxSNR")]
  public static extern uint SDI_ScanC_GetMaxSNR(HandleRef jarg1);
  /// <summary>
  /// The MeltaRio file name and path getters return raw IntPtrs like the other text getters, while
  /// their setters return bool.
  /// </summary>
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_SDI_ScanC_GetMeltaRioFileName")]
  public static extern IntPtr SDI_ScanC_GetMeltaRioFileName(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_SDI_ScanC_GetMeltaRioFilePath")]
  public static extern IntPtr SDI_ScanC_GetMeltaRioFilePath(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_SDI_ScanC_GetMinDist")]
  public static extern double SDI_ScanC_GetMinDist(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_SDI_ScanC_GetMinEasting")]
  public static extern double SDI_ScanC_GetMinEasting(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_SDI_ScanC_GetMinHeight")]
  public static extern double SDI_ScanC_GetMinHeight(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_SDI_ScanC_GetMinIntensity")]
  public static extern uint SDI_ScanC_GetMinIntensity(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_SDI_ScanC_GetMinNorthing")]
  public static extern double SDI_ScanC_GetMinNorthing(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_SDI_ScanC_GetMinSNR")]
  public static extern uint SDI_ScanC_GetMinSNR(HandleRef jarg1);
  /// <summary>
  /// Point count and output format are uint; the four dates are doubles with no conversion here.
  /// </summary>
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_SDI_ScanC_GetNumberOfPoints")]
  public static extern uint SDI_ScanC_GetNumberOfPoints(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_SDI_ScanC_GetOutputFormat")]
  public static extern uint SDI_ScanC_GetOutputFormat(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_SDI_ScanC_GetScanCreationDate")]
  public static extern double SDI_ScanC_GetScanCreationDate(HandleRef jarg1);
  /// <summary>
  /// Returns the scan definition as a raw IntPtr; the name and description getters below also
  /// return IntPtrs.
  /// </summary>
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_SDI_ScanC_GetScanDefinition")]
  public static extern IntPtr SDI_ScanC_GetScanDefinition(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_SDI_ScanC_GetScanDescription")]
  public static extern IntPtr SDI_ScanC_GetScanDescription(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_SDI_ScanC_GetScanEndDate")]
  public static extern double SDI_ScanC_GetScanEndDate(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_SDI_ScanC_GetScanModifiedDate")]
  public static extern double SDI_ScanC_GetScanModifiedDate(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_SDI_ScanC_GetScanName")]
  public static extern IntPtr SDI_ScanC_GetScanName(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_SDI_ScanC_GetScanStartDate")]
  public static extern double SDI_ScanC_GetScanStartDate(HandleRef jarg1);
  /// <summary>
  /// Scan state crosses as int in both directions.
  /// </summary>
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_SDI_ScanC_GetScanState")]
  public static extern int SDI_ScanC_GetScanState(HandleRef jarg1);
  /// <summary>
  /// IsDisplayed and SetDisplay use the default four-byte BOOL for their bool.
  /// </summary>
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_SDI_ScanC_IsDisplayed")]
  public static extern bool SDI_ScanC_IsDisplayed(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_SDI_ScanC_IsEqual")]
  public static extern bool SDI_ScanC_IsEqual(HandleRef jarg1, HandleRef jarg2);
  /// <summary>
  /// Four size limits read from native constants: description, file name, name and path.
  /// </summary>
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_SDI_ScanC_MAX_SCAN_DESCRIPTION_SIZE_get")]
  public static extern int SDI_ScanC_MAX_SCAN_DESCRIPTION_SIZE_get();
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_SDI_ScanC_MAX_SCAN_FILENAME_SIZE_get")]
  public static extern int SDI_ScanC_MAX_SCAN_FILENAME_SIZE_get();
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_SDI_ScanC_MAX_SCAN_NAME_SIZE_get")]
  public static extern int SDI_ScanC_MAX_SCAN_NAME_SIZE_get();
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_SDI_ScanC_MAX_SCAN_PATH_SIZE_get")]
  public static extern int SDI_ScanC_MAX_SCAN_PATH_SIZE_get();
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_SDI_ScanC_SetDisplay")]
  public static extern void SDI_ScanC_SetDisplay(HandleRef jarg1, bool jarg2);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_SDI_ScanC_SetMaxDist")]
  public static extern void SDI_ScanC_SetMaxDist(HandleRef jarg1, double jarg2);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_SDI_ScanC_SetMaxEasting")]
  public static extern void SDI_ScanC_SetMaxEasting(HandleRef jarg1, double jarg2);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_SDI_ScanC_SetMaxHeight")]
  public static extern void SDI_ScanC_SetMaxHeight(HandleRef jarg1, double jarg2);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_SDI_ScanC_SetMaxIntensity")]
  public static extern void SDI_ScanC_SetMaxIntensity(HandleRef jarg1, uint jarg2);
  /// <summary>
  /// Limit setters take exactly the types their getters return, so a value read can be written back
  /// without conversion.
  /// </summary>
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_SDI_ScanC_SetMaxNorthing")]
  public static extern void SDI_ScanC_SetMaxNorthing(HandleRef jarg1, double jarg2);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_SDI_ScanC_SetMaxSNR")]
  public static extern void SDI_ScanC_SetMaxSNR(HandleRef jarg1, uint jarg2);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_SDI_ScanC_SetMeltaRioFileName", CharSet=CharSet.Unicode)]
  public static extern bool SDI_ScanC_SetMeltaRioFileName(HandleRef jarg1, string jarg2);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_SDI_ScanC_SetMeltaRioFilePath", CharSet=CharSet.Unicode)]
  public static extern bool SDI_ScanC_SetMeltaRioFilePath(HandleRef jarg1, string jarg2);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_SDI_ScanC_SetMinDist")]
  public static extern void SDI_ScanC_SetMinDist(HandleRef jarg1, double jarg2);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_SDI_ScanC_SetMinEasting")]
  public static extern void SDI_ScanC_SetMinEasting(HandleRef jarg1, double jarg2);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_SDI_ScanC_SetMinHeight")]
  public static extern void SDI_ScanC_SetMinHeight(HandleRef jarg1, double jarg2);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_SDI_ScanC_SetMinIntensity")]
  public static extern void SDI_ScanC_SetMinIntensity(HandleRef jarg1, uint jarg2);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_SDI_ScanC_SetMinNorthing")]
  public static extern void SDI_ScanC_SetMinNorthing(HandleRef jarg1, double jarg2);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_SDI_ScanC_SetMinSNR")]
  public static extern void SDI_ScanC_SetMinSNR(HandleRef jarg1, uint jarg2);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_SDI_ScanC_SetNumberOfPoints")]
  public static extern void SDI_ScanC_SetNumberOfPoints(HandleRef jarg1, uint jarg2);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_SDI_ScanC_SetOutputFormat")]
  public static extern void SDI_ScanC_SetOutputFormat(HandleRef jarg1, uint jarg2);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_SDI_ScanC_SetScanCreationDate")]
  public static extern void SDI_ScanC_SetScanCreationDate(HandleRef jarg1, double jarg2);
  /// <summary>
  /// SetScanDescription returns nothing, while SetScanName and the MeltaRio setters return bool.
  /// </summary>
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_SDI_ScanC_SetScanDescription", CharSet=CharSet.Unicode)]
  public static extern void SDI_ScanC_SetScanDescription(HandleRef jarg1, string jarg2);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_SDI_ScanC_SetScanEndDate")]
  public static extern void SDI_ScanC_SetScanEndDate(HandleRef jarg1, double jarg2);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_SDI_ScanC_SetScanModifiedDate")]
  public static extern void SDI_ScanC_SetScanModifiedDate(HandleRef jarg1, double jarg2);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_SDI_ScanC_SetScanName", CharSet=CharSet.Unicode)]
  public static extern bool SDI_ScanC_SetScanName(HandleRef jarg1, string jarg2);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_SDI_ScanC_SetScanStartDate")]
  public static extern void SDI_ScanC_SetScanStartDate(HandleRef jarg1, double jarg2);
  /// <summary>
  /// Takes the scan state as the same int its getter returns.
  /// </summary>
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_SDI_ScanC_SetScanState")]
  public static extern void SDI_ScanC_SetScanState(HandleRef jarg1, int jarg2);
  /// <summary>
  /// ScanAreaC has angle resolutions Hz and V and a scan velocity as doubles, point reduction as
  /// ushort, and direction and mode as int.
  /// </summary>
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ScanAreaC_GetAngleResolutionHz")]
  public static extern double ScanAreaC_GetAngleResolutionHz(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ScanAreaC_GetAngleResolutionV")]
  public static extern double ScanAreaC_GetAngleResolutionV(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ScanAreaC_GetPointReduction")]
  public static extern ushort ScanAreaC_GetPointReduction(HandleRef jarg1);
  /// <summary>
  /// Takes a second object handle and a double and returns nothing, so any result reaches the
  /// caller only through the native object behind that second handle.
  /// </summary>
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ScanAreaC_GetPointsWithCalculatedDistance")]
  public static extern void ScanAreaC_GetPointsWithCalculatedDistance(HandleRef jarg1, HandleRef jarg2, double jarg3);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ScanAreaC_GetScanDirection")]
  public static extern int ScanAreaC_GetScanDirection(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ScanAreaC_GetScanMode")]
  public static extern int ScanAreaC_GetScanMode(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ScanAreaC_GetScanVel")]
  public static extern double ScanAreaC_GetScanVel(HandleRef jarg1);
  /// <summary>
  /// SWIGUpcast takes and returns a raw pointer, turning a ScanAreaC pointer into a pointer to its
  /// native base class. Under C++ multiple inheritance the two addresses can differ, so reusing the
  /// IntPtr unchanged is not equivalent.
  /// </summary>
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ScanAreaC_SWIGUpcast")]
  public static extern IntPtr ScanAreaC_SWIGUpcast(IntPtr jarg1);
  /// <summary>
  /// Sets both angle resolutions in one call; the Hz and V setters below set one each.
  /// </summary>
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ScanAreaC_SetAngleResolution")]
  public static extern void ScanAreaC_SetAngleResolution(HandleRef jarg1, double jarg2, double jarg3);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ScanAreaC_SetAngleResolutionHz")]
  public static extern void ScanAreaC_SetAngleResolutionHz(HandleRef jarg1, double jarg2);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ScanAreaC_SetAngleResolutionV")]
  public static extern void ScanAreaC_SetAngleResolutionV(HandleRef jarg1, double jarg2);
  /// <summary>
  /// ushort again, so the point reduction ranges from 0 to 65535.
  /// </summary>
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ScanAreaC_SetPointReduction")]
  public static extern void ScanAreaC_SetPointReduction(HandleRef jarg1, ushort jarg2);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ScanAreaC_SetScanDirection")]
  public static extern void ScanAreaC_SetScanDirection(HandleRef jarg1, int jarg2);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ScanAreaC_SetScanMode")]
  public static extern void ScanAreaC_SetScanMode(HandleRef jarg1, int jarg2);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ScanAreaC_SetScanVel")]
  public static extern void ScanAreaC_SetScanVel(HandleRef jarg1, double jarg2);
  /// <summary>
  /// NO_PANORAMA_IMAGE is an int while the unique id is a uint; C# compares int with uint by
  /// widening both to long, so a negative constant never equals any id unless one side is cast
  /// first.
  /// </summary>
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ScanC_GetPanoramaImageUniqueId")]
  public static extern uint ScanC_GetPanoramaImageUniqueId(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ScanC_NO_PANORAMA_IMAGE_get")]
  public static extern int ScanC_NO_PANORAMA_IMAGE_get();
  /// <summary>
  /// Smart-pointer form of the upcast: it converts the native smart pointer rather than a plain
  /// one.
  /// </summary>
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ScanC_SWIGSmartPtrUpcast")]
  public static extern IntPtr ScanC_SWIGSmartPtrUpcast(IntPtr jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ScanC_SetPanoramaImageUniqueId")]
  public static extern void ScanC_SetPanoramaImageUniqueId(HandleRef jarg1, uint jarg2);
  /// <summary>
  /// ScanDefPointC has Hz, V and a distance; IsDistanceAvailable reports whether the distance is
  /// set and ClearDistance clears it.
  /// </summary>
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ScanDefPointC_AssignScanDefPointC")]
  public static extern IntPtr ScanDefPointC_AssignScanDefPointC(HandleRef jarg1, HandleRef jarg2);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ScanDefPointC_ClearDistance")]
  public static extern void ScanDefPointC_ClearDistance(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ScanDefPointC_GetDistance")]
  public static extern double ScanDefPointC_GetDistance(HandleRef jarg1);
  /// <summary>
  /// Hz and V cross as doubles in both directions.
  /// </summary>
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ScanDefPointC_GetHz")]
  public static extern double ScanDefPointC_GetHz(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ScanDefPointC_GetV")]
  public static extern double ScanDefPointC_GetV(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ScanDefPointC_IsDistanceAvailable")]
  public static extern bool ScanDefPointC_IsDistanceAvailable(HandleRef jarg1);
  /// <summary>
  /// Three comparison entry points exist, IsEqual, IsEqualScanDefPointC and
  /// IsNotEqualScanDefPointC, each reading a four-byte BOOL.
  /// </summary>
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ScanDefPointC_IsEqual")]
  public static extern bool ScanDefPointC_IsEqual(HandleRef jarg1, HandleRef jarg2);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ScanDefPointC_IsEqualScanDefPointC")]
  public static extern bool ScanDefPointC_IsEqualScanDefPointC(HandleRef jarg1, HandleRef jarg2);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ScanDefPointC_IsNotEqualScanDefPointC")]
  public static extern bool ScanDefPointC_IsNotEqualScanDefPointC(HandleRef jarg1, HandleRef jarg2);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ScanDefPointC_SetDistance")]
  public static extern void ScanDefPointC_SetDistance(HandleRef jarg1, double jarg2);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ScanDefPointC_SetHz")]
  public static extern void ScanDefPointC_SetHz(HandleRef jarg1, double jarg2);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ScanDefPointC_SetV")]
  public static extern void ScanDefPointC_SetV(HandleRef jarg1, double jarg2);
  /// <summary>
  /// ScanDefinitionC builds its point list through AddPoint, RemoveLastPoint and Clear;
  /// CompleteBoundaryDefinition takes only the handle.
  /// </summary>
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ScanDefinitionC_AddPoint")]
  public static extern void ScanDefinitionC_AddPoint(HandleRef jarg1, HandleRef jarg2);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ScanDefinitionC_Clear")]
  public static extern void ScanDefinitionC_Clear(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ScanDefinitionC_CompleteBoundaryDefinition")]
  public static extern void ScanDefinitionC_CompleteBoundaryDefinition(HandleRef jarg1);
  /// <summary>
  /// Distance filter status, scan rate and definition type are int; filter and object distances are
  /// doubles.
  /// </summary>
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ScanDefinitionC_GetDistanceFilterStatus")]
  public static extern int ScanDefinitionC_GetDistanceFilterStatus(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ScanDefinitionC_GetMaxFilterDist")]
  public static extern double ScanDefinitionC_GetMaxFilterDist(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ScanDefinitionC_GetMinFilterDist")]
  public static extern double ScanDefinitionC_GetMinFilterDist(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ScanDefinitionC_GetObjectDist")]
  public static extern double ScanDefinitionC_GetObjectDist(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ScanDefinitionC_GetPointCount")]
  public static extern uint ScanDefinitionC_GetPointCount(HandleRef jarg1);
  /// <summary>
  /// Fills the object behind the second handle and returns nothing.
  /// </summary>
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ScanDefinitionC_GetPoints")]
  public static extern void ScanDefinitionC_GetPoints(HandleRef jarg1, HandleRef jarg2);
  /// <summary>
  /// The area getters return raw IntPtrs, one getter per area kind.
  /// </summary>
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ScanDefinitionC_GetScanArea")]
  public static extern IntPtr ScanDefinitionC_GetScanArea(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ScanDefinitionC_GetScanDefinitionType")]
  public static extern int ScanDefinitionC_GetScanDefinitionType(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ScanDefinitionC_GetScanDomeArea")]
  public static extern IntPtr ScanDefinitionC_GetScanDomeArea(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ScanDefinitionC_GetScanPolygonArea")]
  public static extern IntPtr ScanDefinitionC_GetScanPolygonArea(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ScanDefinitionC_GetScanRate")]
  public static extern int ScanDefinitionC_GetScanRate(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ScanDefinitionC_GetScanRectangularArea")]
  public static extern IntPtr ScanDefinitionC_GetScanRectangularArea(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ScanDefinitionC_IsEqual")]
  public static extern bool ScanDefinitionC_IsEqual(HandleRef jarg1, HandleRef jarg2);
  /// <summary>
  /// Takes only the handle; the point count getter above tells how many points are left.
  /// </summary>
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ScanDefinitionC_RemoveLastPoint")]
  public static extern void ScanDefinitionC_RemoveLastPoint(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ScanDefinitionC_SetDistanceFilterStatus")]
  public static extern void ScanDefinitionC_SetDistanceFilterStatus(HandleRef jarg1, int jarg2);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ScanDefinitionC_SetMaxFilterDist")]
  public static extern void ScanDefinitionC_SetMaxFilterDist(HandleRef jarg1, double jarg2);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ScanDefinitionC_SetMinFilterDist")]
  public static extern void ScanDefinitionC_SetMinFilterDist(HandleRef jarg1, double jarg2);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ScanDefinitionC_SetObjectDist")]
  public static extern void ScanDefinitionC_SetObjectDist(HandleRef jarg1, double jarg2);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ScanDefinitionC_SetScanRate")]
  public static extern void ScanDefinitionC_SetScanRate(HandleRef jarg1, int jarg2);
  /// <summary>
  /// Dome, point list, polygon and rectangular areas each have Assign and SWIGUpcast entries; the
  /// upcasts take and return raw pointers.
  /// </summary>
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ScanDomeAreaC_AssignScanDomeAreaC")]
  public static extern IntPtr ScanDomeAreaC_AssignScanDomeAreaC(HandleRef jarg1, HandleRef jarg2);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ScanDomeAreaC_SWIGUpcast")]
  public static extern IntPtr ScanDomeAreaC_SWIGUpcast(IntPtr jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ScanPointListC_AssignScanPointListC")]
  public static extern IntPtr ScanPointListC_AssignScanPointListC(HandleRef jarg1, HandleRef jarg2);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ScanPointListC_SWIGUpcast")]
  public static extern IntPtr ScanPointListC_SWIGUpcast(IntPtr jarg1);
  /// <summary>
  /// Passes a second object handle to the polygon area and returns nothing.
  /// </summary>
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ScanPolygonAreaC_AddPoints")]
  public static extern void ScanPolygonAreaC_AddPoints(HandleRef jarg1, HandleRef jarg2);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ScanPolygonAreaC_AssignScanPolygonAreaC")]
  public static extern IntPtr ScanPolygonAreaC_AssignScanPolygonAreaC(HandleRef jarg1, HandleRef jarg2);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ScanPolygonAreaC_SWIGUpcast")]
  public static extern IntPtr ScanPolygonAreaC_SWIGUpcast(IntPtr jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ScanRectangularAreaC_AssignScanRectangularAreaC")]
  public static extern IntPtr ScanRectangularAreaC_AssignScanRectangularAreaC(HandleRef jarg1, HandleRef jarg2);
  /// <summary>
  /// GetRectangle fills two object handles and returns a four-byte BOOL; SetRectangle takes the
  /// same two handles and returns nothing.
  /// </summary>
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ScanRectangularAreaC_GetRectangle")]
  public static extern bool ScanRectangularAreaC_GetRectangle(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ScanRectangularAreaC_SWIGUpcast")]
  public static extern IntPtr ScanRectangularAreaC_SWIGUpcast(IntPtr jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ScanRectangularAreaC_SetRectangle")]
  public static extern void ScanRectangularAreaC_SetRectangle(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);
  /// <summary>
  /// ScanTrafoC gives rotation, scale and translation both per-axis getters and a getter with three
  /// out doubles.
  /// </summary>
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ScanTrafoC_GetRotationDirCLW")]
  public static extern bool ScanTrafoC_GetRotationDirCLW(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ScanTrafoC_GetRotationX")]
  public static extern double ScanTrafoC_GetRotationX(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ScanTrafoC_GetRotationY")]
  public static extern double ScanTrafoC_GetRotationY(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ScanTrafoC_GetRotationZ")]
  public static extern double ScanTrafoC_GetRotationZ(HandleRef jarg1);
  /// <summary>
  /// out double parameters are passed as pointers to managed storage that the library writes;
  /// SWIG_1 adds an object handle after the three.
  /// </summary>
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ScanTrafoC_GetRotation__SWIG_0")]
  public static extern void ScanTrafoC_GetRotation__SWIG_0(HandleRef jarg1, out double jarg2, out double jarg3, out double jarg4);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ScanTrafoC_GetRotation__SWIG_1")]
  public static extern void ScanTrafoC_GetRotation__SWIG_1(HandleRef jarg1, out double jarg2, out double jarg3, out double jarg4, HandleRef jarg5);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ScanTrafoC_GetScale")]
  public static extern void ScanTrafoC_GetScale(HandleRef jarg1, out double jarg2, out double jarg3, out double jarg4);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ScanTrafoC_GetScaleX")]
  public static extern double ScanTrafoC_GetScaleX(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ScanTrafoC_GetScaleY")]
  public static extern double ScanTrafoC_GetScaleY(HandleRef jarg1);
  /// <summary>
  /// Per-axis scale getters return doubles directly, with no out parameters.
  /// </summary>
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ScanTrafoC_GetScaleZ")]
  public static extern double ScanTrafoC_GetScaleZ(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ScanTrafoC_GetTranslation")]
  public static extern void ScanTrafoC_GetTranslation(HandleRef jarg1, out double jarg2, out double jarg3, out double jarg4);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ScanTrafoC_GetTranslationX")]
  public static extern double ScanTrafoC_GetTranslationX(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ScanTrafoC_GetTranslationY")]
  public static extern double ScanTrafoC_GetTranslationY(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ScanTrafoC_GetTranslationZ")]
  public static extern double ScanTrafoC_GetTranslationZ(HandleRef jarg1);
  /// <summary>
  /// Takes only the handle and returns nothing.
  /// </summary>
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ScanTrafoC_SetNoScale")]
  public static extern void ScanTrafoC_SetNoScale(HandleRef jarg1);
  /// <summary>
  /// SetRotation SWIG_0 adds a trailing bool that SWIG_1 lacks; GetRotationDirCLW reads a bool
  /// back.
  /// </summary>
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ScanTrafoC_SetRotation__SWIG_0")]
  public static extern void ScanTrafoC_SetRotation__SWIG_0(HandleRef jarg1, double jarg2, double jarg3, double jarg4, bool jarg5);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ScanTrafoC_SetRotation__SWIG_1")]
  public static extern void ScanTrafoC_SetRotation__SWIG_1(HandleRef jarg1, double jarg2, double jarg3, double jarg4);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ScanTrafoC_SetScale")]
  public static extern void ScanTrafoC_SetScale(HandleRef jarg1, double jarg2, double jarg3, double jarg4);
  /// <summary>
  /// Three doubles, in the same order GetTranslation writes them.
  /// </summary>
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_ScanTrafoC_SetTranslation")]
  public static extern void ScanTrafoC_SetTranslation(HandleRef jarg1, double jarg2, double jarg3, double jarg4);
  /// <summary>
  /// StationInfoC keeps a list of scan unique ids, grown by AddScanUniqueId and emptied by
  /// ClearScanUniqueIds.
  /// </summary>
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_StationInfoC_AddScanUniqueId")]
  public static extern void StationInfoC_AddScanUniqueId(HandleRef jarg1, uint jarg2);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_StationInfoC_ClearScanUniqueIds")]
  public static extern void StationInfoC_ClearScanUniqueIds(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_StationInfoC_GetEasting")]
  public static extern double StationInfoC_GetEasting(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_StationInfoC_GetInstrumentHgt")]
  public static extern double StationInfoC_GetInstrumentHgt(HandleRef jarg1);
  /// <summary>
  /// Returns a marshalled string: the native UTF-16 buffer is copied and then freed with
  /// CoTaskMemFree.
  /// </summary>
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_StationInfoC_GetName", CharSet=CharSet.Unicode)]
  public static extern string StationInfoC_GetName(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_StationInfoC_GetNorthing")]
  public static extern double StationInfoC_GetNorthing(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_StationInfoC_GetNumScanUniqueIds")]
  public static extern uint StationInfoC_GetNumScanUniqueIds(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_StationInfoC_GetOrthoHgt")]
  public static extern double StationInfoC_GetOrthoHgt(HandleRef jarg1);
  /// <summary>
  /// SWIG_0 returns the trafo as a raw IntPtr; SWIG_1 writes nine doubles through out parameters
  /// instead, and SWIG_2 adds an object handle after them.
  /// </summary>
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_StationInfoC_GetScanTrafo__SWIG_0")]
  public static extern IntPtr StationInfoC_GetScanTrafo__SWIG_0(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_StationInfoC_GetScanTrafo__SWIG_1")]
  public static extern void StationInfoC_GetScanTrafo__SWIG_1(HandleRef jarg1, out double jarg2, out double jarg3, out double jarg4, out double jarg5, out double jarg6, out double jarg7, out double jarg8, out double jarg9, out double jarg10);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_StationInfoC_GetScanTrafo__SWIG_2")]
  public static extern void StationInfoC_GetScanTrafo__SWIG_2(HandleRef jarg1, out double jarg2, out double jarg3, out double jarg4, out double jarg5, out double jarg6, out double jarg7, out double jarg8, out double jarg9, out double jarg10, HandleRef jarg11);
  /// <summary>
  /// Returns an int and writes the id through the out uint; the uint argument comes before it.
  /// </summary>
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_StationInfoC_GetScanUniqueId")]
  public static extern int StationInfoC_GetScanUniqueId(HandleRef jarg1, uint jarg2, out uint jarg3);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_StationInfoC_GetUniqueId")]
  public static extern uint StationInfoC_GetUniqueId(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_StationInfoC_GetUniquePointId")]
  public static extern uint StationInfoC_GetUniquePointId(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_StationInfoC_INVALID_UNIQUE_ID_get")]
  public static extern uint StationInfoC_INVALID_UNIQUE_ID_get();
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_StationInfoC_SetEasting")]
  public static extern void StationInfoC_SetEasting(HandleRef jarg1, double jarg2);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_StationInfoC_SetInstrumentHgt")]
  public static extern void StationInfoC_SetInstrumentHgt(HandleRef jarg1, double jarg2);
  /// <summary>
  /// The name goes over as UTF-16 for the duration of the call.
  /// </summary>
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_StationInfoC_SetName", CharSet=CharSet.Unicode)]
  public static extern void StationInfoC_SetName(HandleRef jarg1, string jarg2);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_StationInfoC_SetNorthing")]
  public static extern void StationInfoC_SetNorthing(HandleRef jarg1, double jarg2);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_StationInfoC_SetOrthoHgt")]
  public static extern void StationInfoC_SetOrthoHgt(HandleRef jarg1, double jarg2);
  /// <summary>
  /// SetScanTrafo takes either a trafo handle or nine doubles, SWIG_1 with a trailing bool and
  /// SWIG_2 without.
  /// </summary>
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_StationInfoC_SetScanTrafo__SWIG_0")]
  public static extern void StationInfoC_SetScanTrafo__SWIG_0(HandleRef jarg1, HandleRef jarg2);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_StationInfoC_SetScanTrafo__SWIG_1")]
  public static extern void StationInfoC_SetScanTrafo__SWIG_1(HandleRef jarg1, double jarg2, double jarg3, double jarg4, double jarg5, double jarg6, double jarg7, double jarg8, double jarg9, double jarg10, bool jarg11);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_StationInfoC_SetScanTrafo__SWIG_2")]
  public static extern void StationInfoC_SetScanTrafo__SWIG_2(HandleRef jarg1, double jarg2, double jarg3, double jarg4, double jarg5, double jarg6, double jarg7, double jarg8, double jarg9, double jarg10);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_StationInfoC_SetUniqueId")]
  public static extern void StationInfoC_SetUniqueId(HandleRef jarg1, uint jarg2);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_StationInfoC_SetUniquePointId")]
  public static extern void StationInfoC_SetUniquePointId(HandleRef jarg1, uint jarg2);
  /// <summary>
  /// Each delete_ entry releases the native object behind the handle; the HandleRef only keeps the
  /// wrapper alive during this call, and the pointer must not be passed to any entry afterwards.
  /// </summary>
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_delete_GarveToC")]
  public static extern void delete_GarveToC(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_delete_ImageInfoC")]
  public static extern void delete_ImageInfoC(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_delete_ImgCameraInfoC")]
  public static extern void delete_ImgCameraInfoC(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_delete_ImgChipWindowInfoC")]
  public static extern void delete_ImgChipWindowInfoC(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_delete_ImgExteriorOrientationC")]
  public static extern void delete_ImgExteriorOrientationC(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_delete_ImgImageC")]
  public static extern void delete_ImgImageC(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_delete_ImgInteriorOrientationC")]
  public static extern void delete_ImgInteriorOrientationC(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_delete_SDI_ScanC")]
  public static extern void delete_SDI_ScanC(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_delete_ScanC")]
  public static extern void delete_ScanC(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_delete_ScanDefPointC")]
  public static extern void delete_ScanDefPointC(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_delete_ScanDefinitionC")]
  public static extern void delete_ScanDefinitionC(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_delete_ScanDomeAreaC")]
  public static extern void delete_ScanDomeAreaC(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_delete_ScanPointListC")]
  public static extern void delete_ScanPointListC(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_delete_ScanPolygonAreaC")]
  public static extern void delete_ScanPolygonAreaC(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_delete_ScanRectangularAreaC")]
  public static extern void delete_ScanRectangularAreaC(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_delete_ScanTrafoC")]
  public static extern void delete_ScanTrafoC(HandleRef jarg1);
  /// <summary>
  /// Last of the delete_ entries, one per wrapped class with the same single-handle signature.
  /// </summary>
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_delete_StationInfoC")]
  public static extern void delete_StationInfoC(HandleRef jarg1);
  /// <summary>
  /// CharSet.Unicode makes the char argument marshal as one 16-bit UTF-16 unit; with the default
  /// ANSI setting it would be narrowed to a single byte. Each call sees one code unit, so a
  /// surrogate pair is checked half by half.
  /// </summary>
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_isAlnum", CharSet=CharSet.Unicode)]
  public static extern bool isAlnum(char jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_isAlpha", CharSet=CharSet.Unicode)]
  public static extern bool isAlpha(char jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_isAnsi", CharSet=CharSet.Unicode)]
  public static extern bool isAnsi(char jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_isAscii", CharSet=CharSet.Unicode)]
  public static extern bool isAscii(char jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_isBom", CharSet=CharSet.Unicode)]
  public static extern bool isBom(char jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_isCtrl", CharSet=CharSet.Unicode)]
  public static extern bool isCtrl(char jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_isDigit", CharSet=CharSet.Unicode)]
  public static extern bool isDigit(char jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_isGraph", CharSet=CharSet.Unicode)]
  public static extern bool isGraph(char jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_isLower", CharSet=CharSet.Unicode)]
  public static extern bool isLower(char jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_isPrint", CharSet=CharSet.Unicode)]
  public static extern bool isPrint(char jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_isSpace", CharSet=CharSet.Unicode)]
  public static extern bool isSpace(char jarg1);
  /// <summary>
  /// Same marshalling as the other character tests: one UTF-16 unit in, a four-byte BOOL out.
  /// </summary>
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_isUnicode", CharSet=CharSet.Unicode)]
  public static extern bool isUnicode(char jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_isUpper", CharSet=CharSet.Unicode)]
  public static extern bool isUpper(char jarg1);
  /// <summary>
  /// Takes nothing and returns the raw pointer of a new native object, which delete_GarveToC
  /// releases.
  /// </summary>
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_new_GarveToC")]
  public static extern IntPtr new_GarveToC();
  /// <summary>
  /// Most classes have a SWIG_0 form with no arguments and a SWIG_1 form taking an existing
  /// object's handle, each returning a raw IntPtr.
  /// </summary>
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_new_ImageInfoC__SWIG_0")]
  public static extern IntPtr new_ImageInfoC__SWIG_0();
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_new_ImageInfoC__SWIG_1")]
  public static extern IntPtr new_ImageInfoC__SWIG_1(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_new_ImgCameraInfoC__SWIG_0")]
  public static extern IntPtr new_ImgCameraInfoC__SWIG_0();
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_new_ImgCameraInfoC__SWIG_1")]
  public static extern IntPtr new_ImgCameraInfoC__SWIG_1(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_new_ImgChipWindowInfoC__SWIG_0")]
  public static extern IntPtr new_ImgChipWindowInfoC__SWIG_0();
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_new_ImgChipWindowInfoC__SWIG_1")]
  public static extern IntPtr new_ImgChipWindowInfoC__SWIG_1(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_new_ImgExteriorOrientationC__SWIG_0")]
  public static extern IntPtr new_ImgExteriorOrientationC__SWIG_0();
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_new_ImgExteriorOrientationC__SWIG_1")]
  public static extern IntPtr new_ImgExteriorOrientationC__SWIG_1(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_new_ImgImageC__SWIG_0")]
  public static extern IntPtr new_ImgImageC__SWIG_0();
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_new_ImgImageC__SWIG_1")]
  public static extern IntPtr new_ImgImageC__SWIG_1(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_new_ImgInteriorOrientationC__SWIG_0")]
  public static extern IntPtr new_ImgInteriorOrientationC__SWIG_0();
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_new_ImgInteriorOrientationC__SWIG_1")]
  public static extern IntPtr new_ImgInteriorOrientationC__SWIG_1(HandleRef jarg1);
  /// <summary>
  /// A single no-argument form.
  /// </summary>
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_new_PanoramaImageC")]
  public static extern IntPtr new_PanoramaImageC();
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_new_SDI_ScanC__SWIG_0")]
  public static extern IntPtr new_SDI_ScanC__SWIG_0();
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_new_SDI_ScanC__SWIG_1")]
  public static extern IntPtr new_SDI_ScanC__SWIG_1(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_new_ScanC__SWIG_0")]
  public static extern IntPtr new_ScanC__SWIG_0();
  /// <summary>
  /// new_ScanC has four forms: none, a handle plus a uint, a handle alone, and a uint alone.
  /// </summary>
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_new_ScanC__SWIG_1")]
  public static extern IntPtr new_ScanC__SWIG_1(HandleRef jarg1, uint jarg2);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_new_ScanC__SWIG_2")]
  public static extern IntPtr new_ScanC__SWIG_2(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_new_ScanC__SWIG_3")]
  public static extern IntPtr new_ScanC__SWIG_3(uint jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_new_ScanDefPointC__SWIG_0")]
  public static extern IntPtr new_ScanDefPointC__SWIG_0();
  /// <summary>
  /// new_ScanDefPointC takes three doubles or two doubles, and its last overload takes an object
  /// handle.
  /// </summary>
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_new_ScanDefPointC__SWIG_1")]
  public static extern IntPtr new_ScanDefPointC__SWIG_1(double jarg1, double jarg2, double jarg3);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_new_ScanDefPointC__SWIG_2")]
  public static extern IntPtr new_ScanDefPointC__SWIG_2(double jarg1, double jarg2);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_new_ScanDefPointC__SWIG_3")]
  public static extern IntPtr new_ScanDefPointC__SWIG_3(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_new_ScanDomeAreaC__SWIG_0")]
  public static extern IntPtr new_ScanDomeAreaC__SWIG_0();
  /// <summary>
  /// For dome, point list, polygon and rectangular areas, SWIG_1 and SWIG_2 have identical managed
  /// signatures, so only the entry name picks the native constructor.
  /// </summary>
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_new_ScanDomeAreaC__SWIG_1")]
  public static extern IntPtr new_ScanDomeAreaC__SWIG_1(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_new_ScanDomeAreaC__SWIG_2")]
  public static extern IntPtr new_ScanDomeAreaC__SWIG_2(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_new_ScanPointListC__SWIG_0")]
  public static extern IntPtr new_ScanPointListC__SWIG_0();
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_new_ScanPointListC__SWIG_1")]
  public static extern IntPtr new_ScanPointListC__SWIG_1(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_new_ScanPointListC__SWIG_2")]
  public static extern IntPtr new_ScanPointListC__SWIG_2(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_new_ScanPolygonAreaC__SWIG_0")]
  public static extern IntPtr new_ScanPolygonAreaC__SWIG_0();
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_new_ScanPolygonAreaC__SWIG_1")]
  public static extern IntPtr new_ScanPolygonAreaC__SWIG_1(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_new_ScanPolygonAreaC__SWIG_2")]
  public static extern IntPtr new_ScanPolygonAreaC__SWIG_2(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_new_ScanRectangularAreaC__SWIG_0")]
  public static extern IntPtr new_ScanRectangularAreaC__SWIG_0();
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_new_ScanRectangularAreaC__SWIG_1")]
  public static extern IntPtr new_ScanRectangularAreaC__SWIG_1(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_new_ScanRectangularAreaC__SWIG_2")]
  public static extern IntPtr new_ScanRectangularAreaC__SWIG_2(HandleRef jarg1);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_new_ScanTrafoC__SWIG_0")]
  public static extern IntPtr new_ScanTrafoC__SWIG_0();
  /// <summary>
  /// Nine doubles with or without a trailing bool, the same split as SetRotation and SetScanTrafo.
  /// </summary>
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_new_ScanTrafoC__SWIG_1")]
  public static extern IntPtr new_ScanTrafoC__SWIG_1(double jarg1, double jarg2, double jarg3, double jarg4, double jarg5, double jarg6, double jarg7, double jarg8, double jarg9, bool jarg10);
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_new_ScanTrafoC__SWIG_2")]
  public static extern IntPtr new_ScanTrafoC__SWIG_2(double jarg1, double jarg2, double jarg3, double jarg4, double jarg5, double jarg6, double jarg7, double jarg8, double jarg9);
  /// <summary>
  /// The only constructor with CharSet.Unicode: its string goes over as UTF-16, followed by two
  /// uints, four doubles and an object handle.
  /// </summary>
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_new_StationInfoC__SWIG_0", CharSet=CharSet.Unicode)]
  public static extern IntPtr new_StationInfoC__SWIG_0(string jarg1, uint jarg2, uint jarg3, double jarg4, double jarg5, double jarg6, double jarg7, HandleRef jarg8);
  /// <summary>
  /// No-argument form of the StationInfoC constructor.
  /// </summary>
  [DllImport(DLL, EntryPoint="CSharp_GarveTo_new_StationInfoC__SWIG_1")]
  public static extern IntPtr new_StationInfoC__SWIG_1();
}

}

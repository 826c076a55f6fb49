/*
 * Binds the native "hps_sprk_dwg" library to managed code through static extern entry points that
 * create, copy, query and delete native layout, component, layer, CAD model, factory, import
 * notifier, import options and file objects, each addressed by a HandleRef or raw IntPtr. Native
 * errors do not cross as managed exceptions. Native code calls back into one of eight registered
 * delegates, which builds the matching managed exception and parks it in a per-thread slot. After
 * a native call, a caller can check HPSPendingException.Pending and take the exception with Get to
 * throw it. The callbacks are registered when this class's static field creates
 * HPSExceptionHelper.
 */
namespace HPS {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Holds only static members: two constants, the exception plumbing and the raw entry points. Each
/// object kind follows the same shape: numbered constructors returning a new native pointer, an
/// ObjectType query, operations, and a delete entry point that releases what a constructor
/// returned.
/// </summary>
internal class HPS_pinvoke_hps_sprk_dwg {
  /// <summary>
  /// Strings passed to entry points that name this CharSet, such as log file paths, file names and
  /// texture directories, are marshaled as UTF-16. The LayoutArray imports and the callback
  /// registration do not use it.
  /// </summary>
  internal const CharSet CHARSET = System.Runtime.InteropServices.CharSet.Unicode;
  /// <summary>
  /// Shared library name used by almost every import below. The registration import repeats the
  /// same name as a literal, so a rename must change both places.
  /// </summary>
  internal const string HPSDLL = "hps_sprk_dwg";

  /// <summary>
  /// Creating this instance forces HPSExceptionHelper's static constructor to run, which registers
  /// the callbacks. The reference itself is not read anywhere in this class; the side effect is
  /// what matters.
  /// </summary>
  protected static HPS_pinvoke_hps_sprk_dwg.HPSExceptionHelper hpsExceptionHelper = new HPS_pinvoke_hps_sprk_dwg.HPSExceptionHelper();

  /// <summary>
  /// An explicit static constructor, even an empty one, makes the runtime run the static field
  /// initializers when a static member of the class is first used, rather than at a time of the
  /// runtime's choosing. This ties callback registration to first use of the bindings.
  /// </summary>
  static HPS_pinvoke_hps_sprk_dwg() {
  }

  /// <summary>
  /// Owns the managed callbacks that native code calls to report an error. Its static constructor
  /// hands all eight delegates to the library in one call.
  /// </summary>
  protected class HPSExceptionHelper {
    /// <summary>
    /// Matches the native callback signature. message becomes the exception text. result is read
    /// only by the IO callback, which casts it to IOResult.
    /// </summary>
    public delegate void ExceptionDelegate(string message, int result);
    /// <summary>
    /// Each delegate is kept in a static field for the life of the process. The native side holds
    /// function pointers to them, and a collected delegate would leave those pointers dangling.
    /// </summary>
    static ExceptionDelegate HPS_AbstractMethodExceptionDelegate = new ExceptionDelegate(SetPendingHPS_AbstractMethodException);
    static ExceptionDelegate HPS_ExceptionDelegate = new ExceptionDelegate(SetPendingHPS_Exception);
    static ExceptionDelegate HPS_InvalidObjectExceptionDelegate = new ExceptionDelegate(SetPendingHPS_InvalidObjectException);
    static ExceptionDelegate HPS_IndexOutOfRangeExceptionDelegate = new ExceptionDelegate(SetPendingHPS_IndexOutOfRangeException);
    static ExceptionDelegate HPS_InvalidSpecificationExceptionDelegate = new ExceptionDelegate(SetPendingHPS_InvalidSpecificationException);
    static ExceptionDelegate HPS_InvalidLicenseExceptionDelegate = new ExceptionDelegate(SetPendingHPS_InvalidLicenseException);
    static ExceptionDelegate HPS_InvalidOperationExceptionDelegate = new ExceptionDelegate(SetPendingHPS_InvalidOperationException);
    static ExceptionDelegate HPS_IOExceptionDelegate = new ExceptionDelegate(SetPendingHPS_IOException);

    /// <summary>
    /// Marks the method as a target for reverse P/Invoke so ahead-of-time compiled runtimes such as
    /// Mono can generate the native-callable stub. Each of the eight callbacks carries it.
    /// </summary>
    [MonoPInvokeCallback(typeof(ExceptionDelegate))]
    static void SetPendingHPS_AbstractMethodException(string message, int result) {
      // Get() is called first, so any exception still pending on this thread becomes the inner
      // exception of the new one. This also empties the slot, so Set never sees an occupied slot
      // here. Trace: error A sets pending to A and the count to 1. Error B arrives before A is
      // taken: Get returns A, clears the slot and drops the count to 0, then Set stores B(inner A)
      // and the count returns to 1.
      HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Set(new HPS.AbstractMethodException(message, HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Get()));
    }

    [MonoPInvokeCallback(typeof(ExceptionDelegate))]
    static void SetPendingHPS_Exception(string message, int result) {
      HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Set(new HPS.Exception(message, HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Get()));
    }

    [MonoPInvokeCallback(typeof(ExceptionDelegate))]
    static void SetPendingHPS_InvalidObjectException(string message, int result) {
      HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Set(new HPS.InvalidObjectException(message, HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Get()));
    }

    [MonoPInvokeCallback(typeof(ExceptionDelegate))]
    static void SetPendingHPS_IndexOutOfRangeException(string message, int result) {
      HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Set(new HPS.IndexOutOfRangeException(message, HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Get()));
    }

    [MonoPInvokeCallback(typeof(ExceptionDelegate))]
    static void SetPendingHPS_InvalidSpecificationException(string message, int result) {
      HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Set(new HPS.InvalidSpecificationException(message, HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Get()));
    }

    [MonoPInvokeCallback(typeof(ExceptionDelegate))]
    static void SetPendingHPS_InvalidLicenseException(string message, int result) {
      HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Set(new HPS.InvalidLicenseException(message, HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Get()));
    }

    [MonoPInvokeCallback(typeof(ExceptionDelegate))]
    static void SetPendingHPS_InvalidOperationException(string message, int result) {
      HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Set(new HPS.InvalidOperationException(message, HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Get()));
    }

    [MonoPInvokeCallback(typeof(ExceptionDelegate))]
    static void SetPendingHPS_IOException(string message, int result) {
      // The only callback that uses result. The int from native code is cast straight to IOResult
      // and passed to the exception with the chained inner exception.
      HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Set(new HPS.IOException(message, (IOResult)result, HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Get()));
    }

    /// <summary>
    /// The eight delegate parameters are positional. Their order must match the native function's
    /// parameter order, or an error would be raised as the wrong exception type.
    /// </summary>
    [DllImport("hps_sprk_dwg", EntryPoint="CSharp_HPSRegisterExceptionCallbacks")]
    public static extern void HPSRegisterExceptionCallbacks(ExceptionDelegate HPS_AbstractMethodExceptionDelegate, ExceptionDelegate HPS_ExceptionDelegate, ExceptionDelegate HPS_InvalidObjectExceptionDelegate, ExceptionDelegate HPS_IndexOutOfRangeExceptionDelegate, ExceptionDelegate HPS_InvalidSpecificationExceptionDelegate, ExceptionDelegate HPS_InvalidLicenseExceptionDelegate, ExceptionDelegate HPS_InvalidOperationExceptionDelegate, ExceptionDelegate HPS_IOExceptionDelegate);

    /// <summary>
    /// Runs once per process, before the first use of the helper type. Registration goes through
    /// the extern call, so the native library must be loadable at this point or type initialization
    /// fails.
    /// </summary>
    static HPSExceptionHelper() {
      HPSRegisterExceptionCallbacks(HPS_AbstractMethodExceptionDelegate, HPS_ExceptionDelegate, HPS_InvalidObjectExceptionDelegate, HPS_IndexOutOfRangeExceptionDelegate, HPS_InvalidSpecificationExceptionDelegate, HPS_InvalidLicenseExceptionDelegate, HPS_InvalidOperationExceptionDelegate, HPS_IOExceptionDelegate);
    }
  }

  /// <summary>
  /// Per-thread mailbox for at most one exception raised by native code. Callbacks fill it with
  /// Set. The calling thread empties it with Get after a native call returns, then throws the
  /// result.
  /// </summary>
  public class HPSPendingException {
    /// <summary>
    /// ThreadStatic gives every thread its own slot. An error reported on one thread is visible
    /// only to Get or Pending on that same thread. The null initializer matches the default each
    /// new thread sees anyway.
    /// </summary>
    [System.ThreadStatic]
    private static System.Exception pendingException = null;
    /// <summary>
    /// Not thread-static: counts pending exceptions across all threads. This gives a cheap check
    /// before the thread-local slot is read. Increments and decrements happen under a lock; reads
    /// in Pending and Get do not take it.
    /// </summary>
    private static int numExceptionsPending = 0;

    /// <summary>
    /// True only when some thread has an exception pending and this thread's slot is non-null. If
    /// another thread raised the count to 1 while this thread's slot is null, the result is false.
    /// </summary>
    public static bool Pending {
      get {
        bool pending = false;
        if (numExceptionsPending > 0)
          if (pendingException != null)
            pending = true;
        return pending;
      } 
    }

    public static void Set(System.Exception e) {
      // A second Set on a thread whose slot is still full throws ApplicationException instead of
      // overwriting. The message text includes the earlier exception and the new one becomes its
      // inner exception. The callbacks above avoid this path by calling Get first.
      if (pendingException != null)
        throw new System.ApplicationException("An earlier pending exception from unmanaged code was missed and thus not thrown (" + pendingException.ToString() + ")", e);
      // The slot is filled before the shared count rises. A Pending check on this thread then
      // never sees a positive count without its own exception already in place.
      pendingException = e;
      // The lock serializes the increment across threads, because numExceptionsPending++ is a
      // read-modify-write. It locks on the Type object of HPSPendingException, the same object Get
      // locks on.
      lock(typeof(HPS_pinvoke_hps_sprk_dwg.HPSPendingException)) {
        numExceptionsPending++;
      }
    }

    /// <summary>
    /// Returns and clears this thread's pending exception, or null when there is none. A caller
    /// must throw the result itself; Get does not throw.
    /// </summary>
    public static System.Exception Get() {
      System.Exception pending = null;
      // When no thread has anything pending, this returns null without touching the thread-local
      // slot. The count is decremented only when a non-null exception was actually taken, so it
      // tracks stored exceptions one for one.
      if (numExceptionsPending > 0) {
        if (pendingException != null) {
          pending = pendingException;
          pendingException = null;
          lock(typeof(HPS_pinvoke_hps_sprk_dwg.HPSPendingException)) {
            numExceptionsPending--;
          }
        }
      }
      return pending;
    }
  }

  /// <summary>
  /// Entry points over a native layout array: Count reports its size, ShowArray writes native
  /// pointers into the managed IntPtr array it is given, and Delete frees the native array. A
  /// caller can size the array passed to ShowArray from Count.
  /// </summary>
  [DllImport(HPS_pinvoke_hps_sprk_dwg.HPSDLL, EntryPoint="CSharp_HPS_LayoutArray_Count")]
  public static extern int HPS_LayoutArray_Count(HandleRef obj);

  [DllImport(HPS_pinvoke_hps_sprk_dwg.HPSDLL, EntryPoint="CSharp_HPS_LayoutArray_ShowArray")]
  public static extern void HPS_LayoutArray_ShowArray(HandleRef obj, IntPtr[] out_array);

  [DllImport(HPS_pinvoke_hps_sprk_dwg.HPSDLL, EntryPoint="CSharp_HPS_LayoutArray_Delete")]
  public static extern void HPS_LayoutArray_Delete(HandleRef obj);

  /// <summary>
  /// The numeric suffixes distinguish native overloads. _0 takes no argument; _1 to _3 each take
  /// another native object through in_that. Each returns a pointer to a new native Layout that
  /// HPS_DWG_Layout_delete releases.
  /// </summary>
  [DllImport(HPS_pinvoke_hps_sprk_dwg.HPSDLL, CharSet=HPS_pinvoke_hps_sprk_dwg.CHARSET, EntryPoint="CSharp_HPS_DWG_Layout_Layout_0")]
  public static extern IntPtr HPS_DWG_Layout_Layout_0();

  [DllImport(HPS_pinvoke_hps_sprk_dwg.HPSDLL, CharSet=HPS_pinvoke_hps_sprk_dwg.CHARSET, EntryPoint="CSharp_HPS_DWG_Layout_Layout_1")]
  public static extern IntPtr HPS_DWG_Layout_Layout_1(HandleRef in_that);

  [DllImport(HPS_pinvoke_hps_sprk_dwg.HPSDLL, CharSet=HPS_pinvoke_hps_sprk_dwg.CHARSET, EntryPoint="CSharp_HPS_DWG_Layout_Layout_2")]
  public static extern IntPtr HPS_DWG_Layout_Layout_2(HandleRef in_that);

  [DllImport(HPS_pinvoke_hps_sprk_dwg.HPSDLL, CharSet=HPS_pinvoke_hps_sprk_dwg.CHARSET, EntryPoint="CSharp_HPS_DWG_Layout_Layout_3")]
  public static extern IntPtr HPS_DWG_Layout_Layout_3(HandleRef in_that);

  /// <summary>
  /// Returns the native object's type tag as an enum value marshaled from the native return.
  /// </summary>
  [DllImport(HPS_pinvoke_hps_sprk_dwg.HPSDLL, CharSet=HPS_pinvoke_hps_sprk_dwg.CHARSET, EntryPoint="CSharp_HPS_DWG_Layout_ObjectType")]
  public static extern Type HPS_DWG_Layout_ObjectType(HandleRef obj);

  /// <summary>
  /// Returns the underlying DWG object identifier as a raw pointer. The same pointer type is what
  /// the Factory's CreateComponent_0, CreateLayout_0 and CreateLayer_0 accept as in_object_id.
  /// </summary>
  [DllImport(HPS_pinvoke_hps_sprk_dwg.HPSDLL, CharSet=HPS_pinvoke_hps_sprk_dwg.CHARSET, EntryPoint="CSharp_HPS_DWG_Layout_GetDWGObjectID")]
  public static extern IntPtr HPS_DWG_Layout_GetDWGObjectID(HandleRef obj);

  [DllImport(HPS_pinvoke_hps_sprk_dwg.HPSDLL, CharSet=HPS_pinvoke_hps_sprk_dwg.CHARSET, EntryPoint="CSharp_HPS_DWG_Layout_delete")]
  public static extern void HPS_DWG_Layout_delete(HandleRef obj);

  /// <summary>
  /// Component has only two copy-style constructors besides the default. It follows the same
  /// create, query and delete pattern as Layout.
  /// </summary>
  [DllImport(HPS_pinvoke_hps_sprk_dwg.HPSDLL, CharSet=HPS_pinvoke_hps_sprk_dwg.CHARSET, EntryPoint="CSharp_HPS_DWG_Component_Component_0")]
  public static extern IntPtr HPS_DWG_Component_Component_0();

  [DllImport(HPS_pinvoke_hps_sprk_dwg.HPSDLL, CharSet=HPS_pinvoke_hps_sprk_dwg.CHARSET, EntryPoint="CSharp_HPS_DWG_Component_Component_1")]
  public static extern IntPtr HPS_DWG_Component_Component_1(HandleRef in_that);

  [DllImport(HPS_pinvoke_hps_sprk_dwg.HPSDLL, CharSet=HPS_pinvoke_hps_sprk_dwg.CHARSET, EntryPoint="CSharp_HPS_DWG_Component_Component_2")]
  public static extern IntPtr HPS_DWG_Component_Component_2(HandleRef in_that);

  [DllImport(HPS_pinvoke_hps_sprk_dwg.HPSDLL, CharSet=HPS_pinvoke_hps_sprk_dwg.CHARSET, EntryPoint="CSharp_HPS_DWG_Component_ObjectType")]
  public static extern Type HPS_DWG_Component_ObjectType(HandleRef obj);

  [DllImport(HPS_pinvoke_hps_sprk_dwg.HPSDLL, CharSet=HPS_pinvoke_hps_sprk_dwg.CHARSET, EntryPoint="CSharp_HPS_DWG_Component_GetDWGObjectID")]
  public static extern IntPtr HPS_DWG_Component_GetDWGObjectID(HandleRef obj);

  [DllImport(HPS_pinvoke_hps_sprk_dwg.HPSDLL, CharSet=HPS_pinvoke_hps_sprk_dwg.CHARSET, EntryPoint="CSharp_HPS_DWG_Component_delete")]
  public static extern void HPS_DWG_Component_delete(HandleRef obj);

  [DllImport(HPS_pinvoke_hps_sprk_dwg.HPSDLL, CharSet=HPS_pinvoke_hps_sprk_dwg.CHARSET, EntryPoint="CSharp_HPS_DWG_Layer_Layer_0")]
  public static extern IntPtr HPS_DWG_Layer_Layer_0();

  [DllImport(HPS_pinvoke_hps_sprk_dwg.HPSDLL, CharSet=HPS_pinvoke_hps_sprk_dwg.CHARSET, EntryPoint="CSharp_HPS_DWG_Layer_Layer_1")]
  public static extern IntPtr HPS_DWG_Layer_Layer_1(HandleRef in_that);

  [DllImport(HPS_pinvoke_hps_sprk_dwg.HPSDLL, CharSet=HPS_pinvoke_hps_sprk_dwg.CHARSET, EntryPoint="CSharp_HPS_DWG_Layer_Layer_2")]
  public static extern IntPtr HPS_DWG_Layer_Layer_2(HandleRef in_that);

  /// <summary>
  /// Unlike the other numbered constructors, the third overload names its argument in_layer.
  /// </summary>
  [DllImport(HPS_pinvoke_hps_sprk_dwg.HPSDLL, CharSet=HPS_pinvoke_hps_sprk_dwg.CHARSET, EntryPoint="CSharp_HPS_DWG_Layer_Layer_3")]
  public static extern IntPtr HPS_DWG_Layer_Layer_3(HandleRef in_layer);

  [DllImport(HPS_pinvoke_hps_sprk_dwg.HPSDLL, CharSet=HPS_pinvoke_hps_sprk_dwg.CHARSET, EntryPoint="CSharp_HPS_DWG_Layer_ObjectType")]
  public static extern Type HPS_DWG_Layer_ObjectType(HandleRef obj);

  /// <summary>
  /// The return is marshaled as a one-byte bool to match a native one-byte boolean. Default bool
  /// marshaling would read four bytes. The same attribute appears on every bool-returning import
  /// here.
  /// </summary>
  [DllImport(HPS_pinvoke_hps_sprk_dwg.HPSDLL, CharSet=HPS_pinvoke_hps_sprk_dwg.CHARSET, EntryPoint="CSharp_HPS_DWG_Layer_Equals")]
  [return: MarshalAs(UnmanagedType.I1)]
  public static extern bool HPS_DWG_Layer_Equals(HandleRef obj, HandleRef in_layer);

  /// <summary>
  /// TurnOn, TurnOff and IsOn act on the native layer that obj refers to. IsOn reads back the state
  /// the other two change.
  /// </summary>
  [DllImport(HPS_pinvoke_hps_sprk_dwg.HPSDLL, CharSet=HPS_pinvoke_hps_sprk_dwg.CHARSET, EntryPoint="CSharp_HPS_DWG_Layer_TurnOn")]
  public static extern void HPS_DWG_Layer_TurnOn(HandleRef obj);

  [DllImport(HPS_pinvoke_hps_sprk_dwg.HPSDLL, CharSet=HPS_pinvoke_hps_sprk_dwg.CHARSET, EntryPoint="CSharp_HPS_DWG_Layer_TurnOff")]
  public static extern void HPS_DWG_Layer_TurnOff(HandleRef obj);

  [DllImport(HPS_pinvoke_hps_sprk_dwg.HPSDLL, CharSet=HPS_pinvoke_hps_sprk_dwg.CHARSET, EntryPoint="CSharp_HPS_DWG_Layer_IsOn")]
  [return: MarshalAs(UnmanagedType.I1)]
  public static extern bool HPS_DWG_Layer_IsOn(HandleRef obj);

  [DllImport(HPS_pinvoke_hps_sprk_dwg.HPSDLL, CharSet=HPS_pinvoke_hps_sprk_dwg.CHARSET, EntryPoint="CSharp_HPS_DWG_Layer_delete")]
  public static extern void HPS_DWG_Layer_delete(HandleRef obj);

  [DllImport(HPS_pinvoke_hps_sprk_dwg.HPSDLL, CharSet=HPS_pinvoke_hps_sprk_dwg.CHARSET, EntryPoint="CSharp_HPS_DWG_CADModel_CADModel_0")]
  public static extern IntPtr HPS_DWG_CADModel_CADModel_0();

  [DllImport(HPS_pinvoke_hps_sprk_dwg.HPSDLL, CharSet=HPS_pinvoke_hps_sprk_dwg.CHARSET, EntryPoint="CSharp_HPS_DWG_CADModel_CADModel_1")]
  public static extern IntPtr HPS_DWG_CADModel_CADModel_1(HandleRef in_that);

  [DllImport(HPS_pinvoke_hps_sprk_dwg.HPSDLL, CharSet=HPS_pinvoke_hps_sprk_dwg.CHARSET, EntryPoint="CSharp_HPS_DWG_CADModel_CADModel_2")]
  public static extern IntPtr HPS_DWG_CADModel_CADModel_2(HandleRef in_that);

  [DllImport(HPS_pinvoke_hps_sprk_dwg.HPSDLL, CharSet=HPS_pinvoke_hps_sprk_dwg.CHARSET, EntryPoint="CSharp_HPS_DWG_CADModel_CADModel_3")]
  public static extern IntPtr HPS_DWG_CADModel_CADModel_3(HandleRef in_that);

  [DllImport(HPS_pinvoke_hps_sprk_dwg.HPSDLL, CharSet=HPS_pinvoke_hps_sprk_dwg.CHARSET, EntryPoint="CSharp_HPS_DWG_CADModel_ObjectType")]
  public static extern Type HPS_DWG_CADModel_ObjectType(HandleRef obj);

  /// <summary>
  /// Returns a pointer to a native object produced by activating the model's default layout.
  /// </summary>
  [DllImport(HPS_pinvoke_hps_sprk_dwg.HPSDLL, CharSet=HPS_pinvoke_hps_sprk_dwg.CHARSET, EntryPoint="CSharp_HPS_DWG_CADModel_ActivateDefaultLayout")]
  public static extern IntPtr HPS_DWG_CADModel_ActivateDefaultLayout(HandleRef obj);

  [DllImport(HPS_pinvoke_hps_sprk_dwg.HPSDLL, CharSet=HPS_pinvoke_hps_sprk_dwg.CHARSET, EntryPoint="CSharp_HPS_DWG_CADModel_GetDWGDatabase")]
  public static extern IntPtr HPS_DWG_CADModel_GetDWGDatabase(HandleRef obj);

  /// <summary>
  /// Delivers its result through an out parameter instead of a return value. out_ret receives the
  /// native pointer for all layouts of the model.
  /// </summary>
  [DllImport(HPS_pinvoke_hps_sprk_dwg.HPSDLL, CharSet=HPS_pinvoke_hps_sprk_dwg.CHARSET, EntryPoint="CSharp_HPS_DWG_CADModel_GetAllLayouts")]
  public static extern void HPS_DWG_CADModel_GetAllLayouts(HandleRef obj, out IntPtr out_ret);

  [DllImport(HPS_pinvoke_hps_sprk_dwg.HPSDLL, CharSet=HPS_pinvoke_hps_sprk_dwg.CHARSET, EntryPoint="CSharp_HPS_DWG_CADModel_delete")]
  public static extern void HPS_DWG_CADModel_delete(HandleRef obj);

  /// <summary>
  /// The two CreateComponent forms differ only in whether a DWG object id is supplied. in_owner is
  /// the parent handle and in_type selects the kind through Component.ComponentType.
  /// </summary>
  [DllImport(HPS_pinvoke_hps_sprk_dwg.HPSDLL, CharSet=HPS_pinvoke_hps_sprk_dwg.CHARSET, EntryPoint="CSharp_HPS_DWG_Factory_CreateComponent_0")]
  public static extern IntPtr HPS_DWG_Factory_CreateComponent_0(HandleRef in_owner, Component.ComponentType in_type, IntPtr in_object_id);

  [DllImport(HPS_pinvoke_hps_sprk_dwg.HPSDLL, CharSet=HPS_pinvoke_hps_sprk_dwg.CHARSET, EntryPoint="CSharp_HPS_DWG_Factory_CreateComponent_1")]
  public static extern IntPtr HPS_DWG_Factory_CreateComponent_1(HandleRef in_owner, Component.ComponentType in_type);

  /// <summary>
  /// _0 builds a CAD model from an existing native model handle; _1 takes no arguments.
  /// </summary>
  [DllImport(HPS_pinvoke_hps_sprk_dwg.HPSDLL, CharSet=HPS_pinvoke_hps_sprk_dwg.CHARSET, EntryPoint="CSharp_HPS_DWG_Factory_CreateCADModel_0")]
  public static extern IntPtr HPS_DWG_Factory_CreateCADModel_0(HandleRef in_model);

  [DllImport(HPS_pinvoke_hps_sprk_dwg.HPSDLL, CharSet=HPS_pinvoke_hps_sprk_dwg.CHARSET, EntryPoint="CSharp_HPS_DWG_Factory_CreateCADModel_1")]
  public static extern IntPtr HPS_DWG_Factory_CreateCADModel_1();

  /// <summary>
  /// Same argument pattern as CreateComponent, with and without an object id, returning a native
  /// Layout pointer.
  /// </summary>
  [DllImport(HPS_pinvoke_hps_sprk_dwg.HPSDLL, CharSet=HPS_pinvoke_hps_sprk_dwg.CHARSET, EntryPoint="CSharp_HPS_DWG_Factory_CreateLayout_0")]
  public static extern IntPtr HPS_DWG_Factory_CreateLayout_0(HandleRef in_owner, Component.ComponentType in_type, IntPtr in_object_id);

  [DllImport(HPS_pinvoke_hps_sprk_dwg.HPSDLL, CharSet=HPS_pinvoke_hps_sprk_dwg.CHARSET, EntryPoint="CSharp_HPS_DWG_Factory_CreateLayout_1")]
  public static extern IntPtr HPS_DWG_Factory_CreateLayout_1(HandleRef in_owner, Component.ComponentType in_type);

  [DllImport(HPS_pinvoke_hps_sprk_dwg.HPSDLL, CharSet=HPS_pinvoke_hps_sprk_dwg.CHARSET, EntryPoint="CSharp_HPS_DWG_Factory_CreateLayer_0")]
  public static extern IntPtr HPS_DWG_Factory_CreateLayer_0(HandleRef in_owner, IntPtr in_object_id);

  [DllImport(HPS_pinvoke_hps_sprk_dwg.HPSDLL, CharSet=HPS_pinvoke_hps_sprk_dwg.CHARSET, EntryPoint="CSharp_HPS_DWG_Factory_CreateLayer_1")]
  public static extern IntPtr HPS_DWG_Factory_CreateLayer_1(HandleRef in_owner);

  /// <summary>
  /// Copies a native Factory from in_that and returns the new pointer, released with
  /// HPS_DWG_Factory_delete.
  /// </summary>
  [DllImport(HPS_pinvoke_hps_sprk_dwg.HPSDLL, CharSet=HPS_pinvoke_hps_sprk_dwg.CHARSET, EntryPoint="CSharp_HPS_DWG_Factory_Factory")]
  public static extern IntPtr HPS_DWG_Factory_Factory(HandleRef in_that);

  [DllImport(HPS_pinvoke_hps_sprk_dwg.HPSDLL, CharSet=HPS_pinvoke_hps_sprk_dwg.CHARSET, EntryPoint="CSharp_HPS_DWG_Factory_delete")]
  public static extern void HPS_DWG_Factory_delete(HandleRef obj);

  /// <summary>
  /// Native object returned by an import. Besides the constructors it exposes the resulting CAD
  /// model and two timings.
  /// </summary>
  [DllImport(HPS_pinvoke_hps_sprk_dwg.HPSDLL, CharSet=HPS_pinvoke_hps_sprk_dwg.CHARSET, EntryPoint="CSharp_HPS_DWG_ImportNotifier_ImportNotifier_0")]
  public static extern IntPtr HPS_DWG_ImportNotifier_ImportNotifier_0();

  [DllImport(HPS_pinvoke_hps_sprk_dwg.HPSDLL, CharSet=HPS_pinvoke_hps_sprk_dwg.CHARSET, EntryPoint="CSharp_HPS_DWG_ImportNotifier_ImportNotifier_1")]
  public static extern IntPtr HPS_DWG_ImportNotifier_ImportNotifier_1(HandleRef in_that);

  [DllImport(HPS_pinvoke_hps_sprk_dwg.HPSDLL, CharSet=HPS_pinvoke_hps_sprk_dwg.CHARSET, EntryPoint="CSharp_HPS_DWG_ImportNotifier_ImportNotifier_2")]
  public static extern IntPtr HPS_DWG_ImportNotifier_ImportNotifier_2(HandleRef in_that);

  [DllImport(HPS_pinvoke_hps_sprk_dwg.HPSDLL, CharSet=HPS_pinvoke_hps_sprk_dwg.CHARSET, EntryPoint="CSharp_HPS_DWG_ImportNotifier_ObjectType")]
  public static extern Type HPS_DWG_ImportNotifier_ObjectType(HandleRef obj);

  /// <summary>
  /// Copies the state of in_that into the existing native object obj instead of allocating a new
  /// one.
  /// </summary>
  [DllImport(HPS_pinvoke_hps_sprk_dwg.HPSDLL, CharSet=HPS_pinvoke_hps_sprk_dwg.CHARSET, EntryPoint="CSharp_HPS_DWG_ImportNotifier_Assign")]
  public static extern void HPS_DWG_ImportNotifier_Assign(HandleRef obj, HandleRef in_that);

  [DllImport(HPS_pinvoke_hps_sprk_dwg.HPSDLL, CharSet=HPS_pinvoke_hps_sprk_dwg.CHARSET, EntryPoint="CSharp_HPS_DWG_ImportNotifier_GetCADModel")]
  public static extern IntPtr HPS_DWG_ImportNotifier_GetCADModel(HandleRef obj);

  /// <summary>
  /// Both timings cross as doubles: GetImportTime and GetParseTime.
  /// </summary>
  [DllImport(HPS_pinvoke_hps_sprk_dwg.HPSDLL, CharSet=HPS_pinvoke_hps_sprk_dwg.CHARSET, EntryPoint="CSharp_HPS_DWG_ImportNotifier_GetImportTime")]
  public static extern double HPS_DWG_ImportNotifier_GetImportTime(HandleRef obj);

  [DllImport(HPS_pinvoke_hps_sprk_dwg.HPSDLL, CharSet=HPS_pinvoke_hps_sprk_dwg.CHARSET, EntryPoint="CSharp_HPS_DWG_ImportNotifier_GetParseTime")]
  public static extern double HPS_DWG_ImportNotifier_GetParseTime(HandleRef obj);

  [DllImport(HPS_pinvoke_hps_sprk_dwg.HPSDLL, CharSet=HPS_pinvoke_hps_sprk_dwg.CHARSET, EntryPoint="CSharp_HPS_DWG_ImportNotifier_delete")]
  public static extern void HPS_DWG_ImportNotifier_delete(HandleRef obj);

  /// <summary>
  /// Native option set for a DWG import. Each option has a Set, an Unset and a Show entry point,
  /// and UnsetEverything clears them all together.
  /// </summary>
  [DllImport(HPS_pinvoke_hps_sprk_dwg.HPSDLL, CharSet=HPS_pinvoke_hps_sprk_dwg.CHARSET, EntryPoint="CSharp_HPS_DWG_ImportOptionsKit_ImportOptionsKit_0")]
  public static extern IntPtr HPS_DWG_ImportOptionsKit_ImportOptionsKit_0();

  [DllImport(HPS_pinvoke_hps_sprk_dwg.HPSDLL, CharSet=HPS_pinvoke_hps_sprk_dwg.CHARSET, EntryPoint="CSharp_HPS_DWG_ImportOptionsKit_ImportOptionsKit_1")]
  public static extern IntPtr HPS_DWG_ImportOptionsKit_ImportOptionsKit_1(HandleRef in_kit);

  [DllImport(HPS_pinvoke_hps_sprk_dwg.HPSDLL, CharSet=HPS_pinvoke_hps_sprk_dwg.CHARSET, EntryPoint="CSharp_HPS_DWG_ImportOptionsKit_ObjectType")]
  public static extern Type HPS_DWG_ImportOptionsKit_ObjectType(HandleRef obj);

  /// <summary>
  /// Returns a pointer to a new native kit holding the library's default options.
  /// </summary>
  [DllImport(HPS_pinvoke_hps_sprk_dwg.HPSDLL, CharSet=HPS_pinvoke_hps_sprk_dwg.CHARSET, EntryPoint="CSharp_HPS_DWG_ImportOptionsKit_GetDefault")]
  public static extern IntPtr HPS_DWG_ImportOptionsKit_GetDefault();

  /// <summary>
  /// Set copies in_kit's options into obj. Show copies obj's options into out_kit, which must
  /// already be a native kit because it is passed as a HandleRef, not an out pointer.
  /// </summary>
  [DllImport(HPS_pinvoke_hps_sprk_dwg.HPSDLL, CharSet=HPS_pinvoke_hps_sprk_dwg.CHARSET, EntryPoint="CSharp_HPS_DWG_ImportOptionsKit_Set")]
  public static extern void HPS_DWG_ImportOptionsKit_Set(HandleRef obj, HandleRef in_kit);

  [DllImport(HPS_pinvoke_hps_sprk_dwg.HPSDLL, CharSet=HPS_pinvoke_hps_sprk_dwg.CHARSET, EntryPoint="CSharp_HPS_DWG_ImportOptionsKit_Show")]
  public static extern void HPS_DWG_ImportOptionsKit_Show(HandleRef obj, HandleRef out_kit);

  /// <summary>
  /// Reports whether the kit has no options set, marshaled as a one-byte bool.
  /// </summary>
  [DllImport(HPS_pinvoke_hps_sprk_dwg.HPSDLL, CharSet=HPS_pinvoke_hps_sprk_dwg.CHARSET, EntryPoint="CSharp_HPS_DWG_ImportOptionsKit_Empty")]
  [return: MarshalAs(UnmanagedType.I1)]
  public static extern bool HPS_DWG_ImportOptionsKit_Empty(HandleRef obj);

  [DllImport(HPS_pinvoke_hps_sprk_dwg.HPSDLL, CharSet=HPS_pinvoke_hps_sprk_dwg.CHARSET, EntryPoint="CSharp_HPS_DWG_ImportOptionsKit_Equals")]
  [return: MarshalAs(UnmanagedType.I1)]
  public static extern bool HPS_DWG_ImportOptionsKit_Equals(HandleRef obj, HandleRef in_kit);

  /// <summary>
  /// Each Set has a matching Unset below, so a caller can remove an option rather than overwrite
  /// it.
  /// </summary>
  [DllImport(HPS_pinvoke_hps_sprk_dwg.HPSDLL, CharSet=HPS_pinvoke_hps_sprk_dwg.CHARSET, EntryPoint="CSharp_HPS_DWG_ImportOptionsKit_SetMaxTessellationDeviation")]
  public static extern void HPS_DWG_ImportOptionsKit_SetMaxTessellationDeviation(HandleRef obj, double in_deviation);

  [DllImport(HPS_pinvoke_hps_sprk_dwg.HPSDLL, CharSet=HPS_pinvoke_hps_sprk_dwg.CHARSET, EntryPoint="CSharp_HPS_DWG_ImportOptionsKit_SetUnreferencedRecords")]
  public static extern void HPS_DWG_ImportOptionsKit_SetUnreferencedRecords(HandleRef obj, bool in_state);

  [DllImport(HPS_pinvoke_hps_sprk_dwg.HPSDLL, CharSet=HPS_pinvoke_hps_sprk_dwg.CHARSET, EntryPoint="CSharp_HPS_DWG_ImportOptionsKit_SetLogging")]
  public static extern void HPS_DWG_ImportOptionsKit_SetLogging(HandleRef obj, string in_log_file);

  /// <summary>
  /// A managed string array reaches native code as a bare pointer with no length. The element count
  /// is therefore passed separately and must equal the array's length.
  /// </summary>
  [DllImport(HPS_pinvoke_hps_sprk_dwg.HPSDLL, CharSet=HPS_pinvoke_hps_sprk_dwg.CHARSET, EntryPoint="CSharp_HPS_DWG_ImportOptionsKit_SetTextureDirectories")]
  public static extern void HPS_DWG_ImportOptionsKit_SetTextureDirectories(HandleRef obj, string[] in_texture_directories, int in_texture_directories_count);

  [DllImport(HPS_pinvoke_hps_sprk_dwg.HPSDLL, CharSet=HPS_pinvoke_hps_sprk_dwg.CHARSET, EntryPoint="CSharp_HPS_DWG_ImportOptionsKit_UnsetMaxTessellationDeviation")]
  public static extern void HPS_DWG_ImportOptionsKit_UnsetMaxTessellationDeviation(HandleRef obj);

  [DllImport(HPS_pinvoke_hps_sprk_dwg.HPSDLL, CharSet=HPS_pinvoke_hps_sprk_dwg.CHARSET, EntryPoint="CSharp_HPS_DWG_ImportOptionsKit_UnsetUnreferencedRecords")]
  public static extern void HPS_DWG_ImportOptionsKit_UnsetUnreferencedRecords(HandleRef obj);

  [DllImport(HPS_pinvoke_hps_sprk_dwg.HPSDLL, CharSet=HPS_pinvoke_hps_sprk_dwg.CHARSET, EntryPoint="CSharp_HPS_DWG_ImportOptionsKit_UnsetLogging")]
  public static extern void HPS_DWG_ImportOptionsKit_UnsetLogging(HandleRef obj);

  [DllImport(HPS_pinvoke_hps_sprk_dwg.HPSDLL, CharSet=HPS_pinvoke_hps_sprk_dwg.CHARSET, EntryPoint="CSharp_HPS_DWG_ImportOptionsKit_UnsetTextureDirectories")]
  public static extern void HPS_DWG_ImportOptionsKit_UnsetTextureDirectories(HandleRef obj);

  /// <summary>
  /// Clears every option in one call, covering the four individual Unset entry points above.
  /// </summary>
  [DllImport(HPS_pinvoke_hps_sprk_dwg.HPSDLL, CharSet=HPS_pinvoke_hps_sprk_dwg.CHARSET, EntryPoint="CSharp_HPS_DWG_ImportOptionsKit_UnsetEverything")]
  public static extern void HPS_DWG_ImportOptionsKit_UnsetEverything(HandleRef obj);

  /// <summary>
  /// Each Show returns a one-byte bool together with an out value for the option it names.
  /// </summary>
  [DllImport(HPS_pinvoke_hps_sprk_dwg.HPSDLL, CharSet=HPS_pinvoke_hps_sprk_dwg.CHARSET, EntryPoint="CSharp_HPS_DWG_ImportOptionsKit_ShowMaxTessellationDeviation")]
  [return: MarshalAs(UnmanagedType.I1)]
  public static extern bool HPS_DWG_ImportOptionsKit_ShowMaxTessellationDeviation(HandleRef obj, out double out_deviation);

  [DllImport(HPS_pinvoke_hps_sprk_dwg.HPSDLL, CharSet=HPS_pinvoke_hps_sprk_dwg.CHARSET, EntryPoint="CSharp_HPS_DWG_ImportOptionsKit_ShowUnreferencedRecords")]
  [return: MarshalAs(UnmanagedType.I1)]
  public static extern bool HPS_DWG_ImportOptionsKit_ShowUnreferencedRecords(HandleRef obj, out bool out_state);

  /// <summary>
  /// The log file comes back as a raw IntPtr rather than a marshaled string, so a caller must
  /// convert it to a string itself.
  /// </summary>
  [DllImport(HPS_pinvoke_hps_sprk_dwg.HPSDLL, CharSet=HPS_pinvoke_hps_sprk_dwg.CHARSET, EntryPoint="CSharp_HPS_DWG_ImportOptionsKit_ShowLogging")]
  [return: MarshalAs(UnmanagedType.I1)]
  public static extern bool HPS_DWG_ImportOptionsKit_ShowLogging(HandleRef obj, out IntPtr out_log_file);

  /// <summary>
  /// The texture directory list also comes back as a raw pointer, with no count alongside it.
  /// </summary>
  [DllImport(HPS_pinvoke_hps_sprk_dwg.HPSDLL, CharSet=HPS_pinvoke_hps_sprk_dwg.CHARSET, EntryPoint="CSharp_HPS_DWG_ImportOptionsKit_ShowTextureDirectories")]
  [return: MarshalAs(UnmanagedType.I1)]
  public static extern bool HPS_DWG_ImportOptionsKit_ShowTextureDirectories(HandleRef obj, out IntPtr out_texture_directories);

  [DllImport(HPS_pinvoke_hps_sprk_dwg.HPSDLL, CharSet=HPS_pinvoke_hps_sprk_dwg.CHARSET, EntryPoint="CSharp_HPS_DWG_ImportOptionsKit_delete")]
  public static extern void HPS_DWG_ImportOptionsKit_delete(HandleRef obj);

  /// <summary>
  /// The file name is marshaled as UTF-16 through CHARSET. in_options is the native
  /// ImportOptionsKit handle, and the call returns a pointer to a native object.
  /// </summary>
  [DllImport(HPS_pinvoke_hps_sprk_dwg.HPSDLL, CharSet=HPS_pinvoke_hps_sprk_dwg.CHARSET, EntryPoint="CSharp_HPS_DWG_File_Import")]
  public static extern IntPtr HPS_DWG_File_Import(string in_file_name, HandleRef in_options);

  [DllImport(HPS_pinvoke_hps_sprk_dwg.HPSDLL, CharSet=HPS_pinvoke_hps_sprk_dwg.CHARSET, EntryPoint="CSharp_HPS_DWG_File_File")]
  public static extern IntPtr HPS_DWG_File_File(HandleRef in_that);

  [DllImport(HPS_pinvoke_hps_sprk_dwg.HPSDLL, CharSet=HPS_pinvoke_hps_sprk_dwg.CHARSET, EntryPoint="CSharp_HPS_DWG_File_delete")]
  public static extern void HPS_DWG_File_delete(HandleRef obj);

  /// <summary>
  /// Copy constructor for the native DWG object, paired with HPS_DWG_delete below to release it.
  /// </summary>
  [DllImport(HPS_pinvoke_hps_sprk_dwg.HPSDLL, CharSet=HPS_pinvoke_hps_sprk_dwg.CHARSET, EntryPoint="CSharp_HPS_DWG_DWG")]
  public static extern IntPtr HPS_DWG_DWG(HandleRef in_that);

  [DllImport(HPS_pinvoke_hps_sprk_dwg.HPSDLL, CharSet=HPS_pinvoke_hps_sprk_dwg.CHARSET, EntryPoint="CSharp_HPS_DWG_delete")]
  public static extern void HPS_DWG_delete(HandleRef obj);
}

}

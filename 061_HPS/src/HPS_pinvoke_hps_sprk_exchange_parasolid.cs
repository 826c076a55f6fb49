/*
 * Declares the native entry points of the hps_sprk_exchange_parasolid library, plus the bridge
 * that turns native errors into managed exceptions. Each extern method forwards to one exported
 * function. Objects go in as HandleRef arguments and come back as IntPtr pointers for other
 * wrappers to take over. When native code reports an error it calls one of eight registered
 * callbacks. The callback builds a managed exception and parks it in a per-thread slot, where
 * Pending and Get let the managed side collect it after the call returns. Registration happens
 * when hpsExceptionHelper is initialized.
 */
using System;
using System.Runtime.InteropServices;

namespace HPS
{
  internal class HPS_pinvoke_hps_sprk_exchange_parasolid
  {
    /// <summary>
    /// Holds at most one exception per thread, between the native callback that creates it and the
    /// managed code that takes it. The slot is per thread while the counter is shared, so the
    /// counter is a quick process-wide check and the slot says whether this thread has one.
    /// </summary>
    public class HPSPendingException
    {	
      // Thread local storage
      [ThreadStatic]
      private static	System.Exception pendingException = null;
      /// <summary>
      /// Unlike the slot above, this counter has no ThreadStatic, so it counts the pending
      /// exceptions of all threads together.
      /// </summary>
      private static	int numExceptionsPending = 0;
	
      /// <summary>
      /// True only when the shared count is above zero and this thread's slot is filled. A pending
      /// exception on another thread raises the count but leaves this thread's answer false.
      /// </summary>
      public static bool Pending
      {
	    get
	    {
              bool pending = false;
	      if (numExceptionsPending > 0)
	      {
	        if (pendingException != null)
	        {
                  pending = true;
		}
	      }
	      return pending;
        }
      }

      /// <summary>
      /// An occupied slot means an earlier exception was never collected by Get. Instead of
      /// overwriting it, Set throws an ApplicationException naming the old one, with e as inner,
      /// and leaves the slot and the count unchanged.
      /// </summary>
      public static void Set(System.Exception e)
      {
        if (pendingException != null)
		{
          throw new System.ApplicationException("An earlier pending exception from unmanaged code was missed and thus not thrown (" + pendingException.ToString() + ")", e);
        }
	    pendingException = e;

	    // The slot needs no lock because only this thread sees it; the shared counter does, since
	    // several threads may set or take exceptions at once.
	    lock(typeof(HPSPendingException))
	    {
	      numExceptionsPending++;
	    }
      }
		
      /// <summary>
      /// Hands out this thread's exception once: it empties the slot and decrements the count, and
      /// returns null when nothing is pending here. Example with two native errors in one call: the
      /// first callback stores A (count 1); the second gets A (count 0) and stores B with A as
      /// inner (count 1); a final Get returns B and leaves the count at 0.
      /// </summary>
      public static System.Exception Get()
      {
        System.Exception e = null;
  	    if (numExceptionsPending > 0)
        {
	      if (pendingException != null)
		    {
		      e = pendingException;
		      pendingException = null;
		      lock(typeof(HPSPendingException))
		      {
		        numExceptionsPending--;
		      }
		    }
	    }
	    return e;
	}
    }

    /// <summary>
    /// Unicode marshals string parameters such as in_filename as UTF-16 on every platform, rather
    /// than letting the runtime choose an encoding.
    /// </summary>
    internal const CharSet CHARSET = CharSet.Unicode;	// avoid CharSet.Auto

    internal const String HPSDLL = "hps_sprk_exchange_parasolid";
    
    /// <summary>
    /// _0 takes no argument, while _1 and _2 take an existing notifier as in_that; each returns a
    /// pointer to a new native object, which ImportNotifier_delete releases.
    /// </summary>
    [DllImportAttribute(HPSDLL, EntryPoint="CSharp_HPS_ExchangeParasolid_ImportNotifier_ImportNotifier_0", CharSet=CHARSET)]
    public static extern IntPtr HPS_ExchangeParasolid_ImportNotifier_ImportNotifier_0();
    
    [DllImportAttribute(HPSDLL, EntryPoint="CSharp_HPS_ExchangeParasolid_ImportNotifier_ImportNotifier_1", CharSet=CHARSET)]
    public static extern IntPtr HPS_ExchangeParasolid_ImportNotifier_ImportNotifier_1(HandleRef in_that);
    
    [DllImportAttribute(HPSDLL, EntryPoint="CSharp_HPS_ExchangeParasolid_ImportNotifier_ImportNotifier_2", CharSet=CHARSET)]
    public static extern IntPtr HPS_ExchangeParasolid_ImportNotifier_ImportNotifier_2(HandleRef in_that);
    
    [DllImportAttribute(HPSDLL, EntryPoint="CSharp_HPS_ExchangeParasolid_ImportNotifier_ObjectType", CharSet=CHARSET)]
    public static extern Type HPS_ExchangeParasolid_ImportNotifier_ObjectType(HandleRef obj);
    
    [DllImportAttribute(HPSDLL, EntryPoint="CSharp_HPS_ExchangeParasolid_ImportNotifier_Assign", CharSet=CHARSET)]
    public static extern void HPS_ExchangeParasolid_ImportNotifier_Assign(HandleRef obj, HandleRef in_that);
    
    /// <summary>
    /// HandleRef keeps the managed owner of obj reachable until the native call returns, so its
    /// finalizer cannot free the native object mid-call; this holds for every HandleRef parameter
    /// here.
    /// </summary>
    [DllImportAttribute(HPSDLL, EntryPoint="CSharp_HPS_ExchangeParasolid_ImportNotifier_GetCADModel", CharSet=CHARSET)]
    public static extern IntPtr HPS_ExchangeParasolid_ImportNotifier_GetCADModel(HandleRef obj);
    
    [DllImportAttribute(HPSDLL, EntryPoint="CSharp_HPS_ExchangeParasolid_ImportNotifier_GetImportTime", CharSet=CHARSET)]
    public static extern double HPS_ExchangeParasolid_ImportNotifier_GetImportTime(HandleRef obj);
    
    [DllImportAttribute(HPSDLL, EntryPoint="CSharp_HPS_ExchangeParasolid_ImportNotifier_GetTranslationTime", CharSet=CHARSET)]
    public static extern double HPS_ExchangeParasolid_ImportNotifier_GetTranslationTime(HandleRef obj);
    
    [DllImportAttribute(HPSDLL, EntryPoint="CSharp_HPS_ExchangeParasolid_ImportNotifier_GetParseTime", CharSet=CHARSET)]
    public static extern double HPS_ExchangeParasolid_ImportNotifier_GetParseTime(HandleRef obj);
    
    [DllImportAttribute(HPSDLL, EntryPoint="CSharp_HPS_ExchangeParasolid_ImportNotifier_delete", CharSet=CHARSET)]
    public static extern void HPS_ExchangeParasolid_ImportNotifier_delete(HandleRef obj);

    /// <summary>
    /// Import_0 takes a notifier and returns nothing, while Import_1 has no notifier argument and
    /// returns a pointer.
    /// </summary>
    [DllImportAttribute(HPSDLL, EntryPoint="CSharp_HPS_ExchangeParasolid_File_Import_0", CharSet=CHARSET)]
    public static extern void HPS_ExchangeParasolid_File_Import_0(string in_filename, HandleRef in_import_options, HandleRef in_translation_options, HandleRef in_facet_tessellation, HandleRef in_line_tessellation, HandleRef in_notifier);
    
    [DllImportAttribute(HPSDLL, EntryPoint="CSharp_HPS_ExchangeParasolid_File_Import_1", CharSet=CHARSET)]
    public static extern IntPtr HPS_ExchangeParasolid_File_Import_1(string in_filename, HandleRef in_import_options, HandleRef in_translation_options, HandleRef in_facet_tessellation, HandleRef in_line_tessellation);
    
    [DllImportAttribute(HPSDLL, EntryPoint="CSharp_HPS_ExchangeParasolid_File_Reload_0", CharSet=CHARSET)]
    public static extern IntPtr HPS_ExchangeParasolid_File_Reload_0(HandleRef in_component, HandleRef in_translation_options, HandleRef in_facet_tessellation, HandleRef in_line_tessellation);
    
    [DllImportAttribute(HPSDLL, EntryPoint="CSharp_HPS_ExchangeParasolid_File_Reload_1", CharSet=CHARSET)]
    public static extern IntPtr HPS_ExchangeParasolid_File_Reload_1(HandleRef in_cad_model, HandleRef in_translation_options, HandleRef in_facet_tessellation, HandleRef in_line_tessellation);
    
    [DllImportAttribute(HPSDLL, EntryPoint="CSharp_HPS_ExchangeParasolid_File_Tessellate_0", CharSet=CHARSET)]
    public static extern void HPS_ExchangeParasolid_File_Tessellate_0(HandleRef in_component, HandleRef in_facet_tessellation, HandleRef in_line_tessellation);
    
    [DllImportAttribute(HPSDLL, EntryPoint="CSharp_HPS_ExchangeParasolid_File_Tessellate_1", CharSet=CHARSET)]
    public static extern void HPS_ExchangeParasolid_File_Tessellate_1(HandleRef in_cad_model, HandleRef in_facet_tessellation, HandleRef in_line_tessellation);
    
    /// <summary>
    /// AddEntity_0_* take a path to the owner and AddEntity_1_* take an owner. Within each group
    /// the suffix counts trailing arguments dropped, from _0 with all five down to _3 with only
    /// owner and entity; the entity crosses as a plain int.
    /// </summary>
    [DllImportAttribute(HPSDLL, EntryPoint="CSharp_HPS_ExchangeParasolid_File_AddEntity_0_0", CharSet=CHARSET)]
    public static extern IntPtr HPS_ExchangeParasolid_File_AddEntity_0_0(HandleRef in_path_to_owner, int in_entity, HandleRef in_transform, HandleRef in_facet_tessellation, HandleRef in_line_tessellation);
    
    [DllImportAttribute(HPSDLL, EntryPoint="CSharp_HPS_ExchangeParasolid_File_AddEntity_0_1", CharSet=CHARSET)]
    public static extern IntPtr HPS_ExchangeParasolid_File_AddEntity_0_1(HandleRef in_path_to_owner, int in_entity, HandleRef in_transform, HandleRef in_facet_tessellation);
    
    [DllImportAttribute(HPSDLL, EntryPoint="CSharp_HPS_ExchangeParasolid_File_AddEntity_0_2", CharSet=CHARSET)]
    public static extern IntPtr HPS_ExchangeParasolid_File_AddEntity_0_2(HandleRef in_path_to_owner, int in_entity, HandleRef in_transform);
    
    [DllImportAttribute(HPSDLL, EntryPoint="CSharp_HPS_ExchangeParasolid_File_AddEntity_0_3", CharSet=CHARSET)]
    public static extern IntPtr HPS_ExchangeParasolid_File_AddEntity_0_3(HandleRef in_path_to_owner, int in_entity);
    
    [DllImportAttribute(HPSDLL, EntryPoint="CSharp_HPS_ExchangeParasolid_File_AddEntity_1_0", CharSet=CHARSET)]
    public static extern IntPtr HPS_ExchangeParasolid_File_AddEntity_1_0(HandleRef in_owner, int in_entity, HandleRef in_transform, HandleRef in_facet_tessellation, HandleRef in_line_tessellation);
    
    [DllImportAttribute(HPSDLL, EntryPoint="CSharp_HPS_ExchangeParasolid_File_AddEntity_1_1", CharSet=CHARSET)]
    public static extern IntPtr HPS_ExchangeParasolid_File_AddEntity_1_1(HandleRef in_owner, int in_entity, HandleRef in_transform, HandleRef in_facet_tessellation);
    
    [DllImportAttribute(HPSDLL, EntryPoint="CSharp_HPS_ExchangeParasolid_File_AddEntity_1_2", CharSet=CHARSET)]
    public static extern IntPtr HPS_ExchangeParasolid_File_AddEntity_1_2(HandleRef in_owner, int in_entity, HandleRef in_transform);
    
    [DllImportAttribute(HPSDLL, EntryPoint="CSharp_HPS_ExchangeParasolid_File_AddEntity_1_3", CharSet=CHARSET)]
    public static extern IntPtr HPS_ExchangeParasolid_File_AddEntity_1_3(HandleRef in_owner, int in_entity);
    
    [DllImportAttribute(HPSDLL, EntryPoint="CSharp_HPS_ExchangeParasolid_File_File", CharSet=CHARSET)]
    public static extern IntPtr HPS_ExchangeParasolid_File_File(HandleRef in_that);
    
    [DllImportAttribute(HPSDLL, EntryPoint="CSharp_HPS_ExchangeParasolid_File_delete", CharSet=CHARSET)]
    public static extern void HPS_ExchangeParasolid_File_delete(HandleRef obj);
    
    [DllImportAttribute(HPSDLL, EntryPoint="CSharp_HPS_ExchangeParasolid_ExchangeParasolid", CharSet=CHARSET)]
    public static extern IntPtr HPS_ExchangeParasolid_ExchangeParasolid(HandleRef in_that);

    [DllImportAttribute(HPSDLL, EntryPoint="CSharp_HPS_ExchangeParasolid_delete", CharSet=CHARSET)]
    public static extern void HPS_ExchangeParasolid_delete(HandleRef obj);
    
    /// <summary>
    /// Owns the eight callbacks that native code uses to report errors; each maps one error kind to
    /// a managed exception class and hands it to HPSPendingException.
    /// </summary>
    protected class HPSExceptionHelper {
      [DllImport(HPSDLL, EntryPoint="CSharp_HPSRegisterExceptionCallbacks")]
      public static extern void HPSRegisterExceptionCallbacks(ExceptionDelegate HPS_AbstractMethodExceptionDelegate, ExceptionDelegate HPS_ExceptionDelegate, ExceptionDelegate HPS_InvalidObjectExceptionDelegate, ExceptionDelegate HPS_IndexOutOfRangeExceptionDelegate, ExceptionDelegate HPS_InvalidSpecificationExceptionDelegate, ExceptionDelegate HPS_InvalidLicenseExceptionDelegate, ExceptionDelegate HPS_InvalidOperationExceptionDelegate, ExceptionDelegate HPS_IOExceptionDelegate);
      
      /// <summary>
      /// Only the IO handler reads result, casting it to IOResult; every other handler ignores it.
      /// </summary>
      public delegate void ExceptionDelegate(string message, int result);
      /// <summary>
      /// The delegates live in static fields so they stay reachable while the type is loaded. The
      /// collector cannot see the function pointers held by native code, so a collected delegate
      /// would leave native code calling into freed memory.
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
      /// Each handler first takes whatever this thread already has pending and passes it as the
      /// inner exception. Set therefore finds the slot empty, and errors reported in a row end up
      /// chained, newest outermost.
      /// </summary>
      [MonoPInvokeCallbackAttribute(typeof(HPSExceptionHelper.ExceptionDelegate) )]
      static void SetPendingHPS_AbstractMethodException(string message, int result) {
        HPSPendingException.Set(new AbstractMethodException(message, HPSPendingException.Get()));
      }
      
      [MonoPInvokeCallbackAttribute(typeof(HPSExceptionHelper.ExceptionDelegate) )]
      static void SetPendingHPS_Exception(string message, int result) {
        HPSPendingException.Set(new Exception(message, HPSPendingException.Get()));
      }
      
      [MonoPInvokeCallbackAttribute(typeof(HPSExceptionHelper.ExceptionDelegate) )]
      static void SetPendingHPS_InvalidObjectException(string message, int result) {
        HPSPendingException.Set(new InvalidObjectException(message, HPSPendingException.Get()));
      }
      
      [MonoPInvokeCallbackAttribute(typeof(HPSExceptionHelper.ExceptionDelegate) )]
      static void SetPendingHPS_IndexOutOfRangeException(string message, int result) {
        HPSPendingException.Set(new IndexOutOfRangeException(message, HPSPendingException.Get()));
      }
      
      [MonoPInvokeCallbackAttribute(typeof(HPSExceptionHelper.ExceptionDelegate) )]
      static void SetPendingHPS_InvalidSpecificationException(string message, int result) {
        HPSPendingException.Set(new InvalidSpecificationException(message, HPSPendingException.Get()));
      }
      
      [MonoPInvokeCallbackAttribute(typeof(HPSExceptionHelper.ExceptionDelegate) )]
      static void SetPendingHPS_InvalidLicenseException(string message, int result) {
        HPSPendingException.Set(new InvalidLicenseException(message, HPSPendingException.Get()));
      }
      
      [MonoPInvokeCallbackAttribute(typeof(HPSExceptionHelper.ExceptionDelegate) )]
      static void SetPendingHPS_InvalidOperationException(string message, int result) {
        HPSPendingException.Set(new InvalidOperationException(message, HPSPendingException.Get()));
      }
      
      [MonoPInvokeCallbackAttribute(typeof(HPSExceptionHelper.ExceptionDelegate) )]
      static void SetPendingHPS_IOException(string message, int result) {
        HPSPendingException.Set(new IOException(message, (IOResult)result, HPSPendingException.Get()));
      }

      /// <summary>
      /// Static field initializers run before this body, so all eight delegates exist when they are
      /// passed to native code.
      /// </summary>
      static HPSExceptionHelper() {
        HPSRegisterExceptionCallbacks(HPS_AbstractMethodExceptionDelegate, HPS_ExceptionDelegate, HPS_InvalidObjectExceptionDelegate, HPS_IndexOutOfRangeExceptionDelegate, HPS_InvalidSpecificationExceptionDelegate, HPS_InvalidLicenseExceptionDelegate, HPS_InvalidOperationExceptionDelegate, HPS_IOExceptionDelegate);
      }
    }
    /// <summary>
    /// Creating an instance forces HPSExceptionHelper's static constructor to run, and that
    /// constructor is what registers the callbacks; the instance itself holds no state.
    /// </summary>
    protected static HPSExceptionHelper hpsExceptionHelper = new HPSExceptionHelper();
  }
}

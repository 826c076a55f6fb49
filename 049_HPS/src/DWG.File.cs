/*
 * Wraps a native DWG file object in a disposable handle and provides the static entry point that
 * starts a DWG import. Each instance holds a native pointer and an ownership flag. rebind, Dispose
 * and the finalizer free the pointer only while that flag is set. getCPtr lets callers read the
 * pointer, or take ownership away from the wrapper. After each native call, a pending native error
 * is rethrown as a managed exception.
 */
using System;
using System.Runtime.InteropServices;

namespace HPS {
public partial class DWG {

  public class File : IDisposable {
    protected HandleRef cptr;
    /// <summary>
    /// True while this wrapper must free the native object. It is cleared once the object is freed,
    /// or when ownership passes to a caller through getCPtr.
    /// </summary>
    protected bool cMemOwn;

    internal File(IntPtr cPtr, bool cMemoryOwn) {
      cMemOwn = cMemoryOwn;
      cptr = new HandleRef(this, cPtr);
    }

    internal void rebind(IntPtr in_cptr, bool cMemoryOwn) {
      if (cptr.Handle != IntPtr.Zero && cMemOwn) {
        deleteCptr();
      }
      cMemOwn = cMemoryOwn;
      cptr = new HandleRef(this, in_cptr);
    }

    internal static HandleRef getCPtr(DWG.File obj, bool takeCMemoryOwn = false) {
      if (obj != null) {
        if (takeCMemoryOwn) {
          obj.cMemOwn = false;
        }
        return obj.cptr;
      } else {
        return new HandleRef(null, IntPtr.Zero);
      }
    }

    protected internal virtual void deleteCptr() {
      HPS_pinvoke_hps_sprk_dwg.HPS_DWG_File_delete(cptr);
    }

    ~File() {
      Dispose();
    }
    public virtual void Dispose() {
      lock(this) {
        if (cptr.Handle != IntPtr.Zero) {
          if (cMemOwn) {
            cMemOwn = false;
            deleteCptr();
          }
          cptr = new HandleRef(null, IntPtr.Zero);
        }
        GC.SuppressFinalize(this);
      }
    }

    /// <summary>
    /// Passes the file name and the options handle to the native importer. It then wraps the
    /// returned notifier with ownership set, so any pending native error is thrown only after that
    /// wrapper exists.
    /// </summary>
    public static DWG.ImportNotifier Import(string in_file_name, DWG.ImportOptionsKit in_options) {
      DWG.ImportNotifier ret_val = new DWG.ImportNotifier(HPS_pinvoke_hps_sprk_dwg.HPS_DWG_File_Import(in_file_name, DWG.ImportOptionsKit.getCPtr(in_options)), true);
      if (HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Pending) {
        throw HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Get();
      }
      return ret_val;
    }

    /// <summary>
    /// A null source leaves an empty, non-owning wrapper. Otherwise the native side copies the
    /// source and this wrapper owns the copy.
    /// </summary>
    public File(DWG.File in_that) : this(IntPtr.Zero, false) {
      if (in_that == null) {
        return;
      }
      IntPtr ret_val = HPS_pinvoke_hps_sprk_dwg.HPS_DWG_File_File(DWG.File.getCPtr(in_that));
      rebind(ret_val, true);
      if (HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Pending) {
        throw HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Get();
      }
    }

  }

}
}

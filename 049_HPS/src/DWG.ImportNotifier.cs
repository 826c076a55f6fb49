/*
 * Wraps the native notifier that a DWG import returns; the caller reads the imported CAD model and
 * timing figures from it. A constructor either adopts a pointer it is given, or asks the native
 * side for a new, copied or converted notifier and takes ownership of it through rebind. Every
 * native call is followed by a check that rethrows any pending native error as a managed
 * exception.
 */
using System;
using System.Runtime.InteropServices;

namespace HPS {
public partial class DWG {

  public class ImportNotifier : IONotifier {
    internal ImportNotifier(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {
    }

    protected internal override void deleteCptr() {
      HPS_pinvoke_hps_sprk_dwg.HPS_DWG_ImportNotifier_delete(cptr);
    }

    ~ImportNotifier() {
      Dispose();
    }
    /// <summary>
    /// Frees the notifier through this class's native delete and zeroes the handle, then runs
    /// base.Dispose. The lock stops the finalizer and an explicit call from both reaching the
    /// delete.
    /// </summary>
    public override void Dispose() {
      lock(this) {
        if (cptr.Handle != IntPtr.Zero) {
          if (cMemOwn) {
            cMemOwn = false;
            deleteCptr();
          }
          cptr = new HandleRef(null, IntPtr.Zero);
        }
        GC.SuppressFinalize(this);
	base.Dispose();
      }
    }

    /// <summary>
    /// Asks the native side for a fresh notifier. Because this constructor chains to a zero
    /// pointer, rebind has nothing to free first.
    /// </summary>
    public ImportNotifier() : this(IntPtr.Zero, false) {
      IntPtr ret_val = HPS_pinvoke_hps_sprk_dwg.HPS_DWG_ImportNotifier_ImportNotifier_0();
      rebind(ret_val, true);
      if (HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Pending) {
        throw HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Get();
      }
    }

    public ImportNotifier(DWG.ImportNotifier in_that) : this(IntPtr.Zero, false) {
      if (in_that == null) {
        return;
      }
      IntPtr ret_val = HPS_pinvoke_hps_sprk_dwg.HPS_DWG_ImportNotifier_ImportNotifier_1(DWG.ImportNotifier.getCPtr(in_that));
      rebind(ret_val, true);
      if (HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Pending) {
        throw HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Get();
      }
    }

    /// <summary>
    /// Converts a general IONotifier through its own native entry point. A null argument leaves an
    /// empty, non-owning wrapper.
    /// </summary>
    public ImportNotifier(IONotifier in_that) : this(IntPtr.Zero, false) {
      if (in_that == null) {
        return;
      }
      IntPtr ret_val = HPS_pinvoke_hps_sprk_dwg.HPS_DWG_ImportNotifier_ImportNotifier_2(IONotifier.getCPtr(in_that));
      rebind(ret_val, true);
      if (HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Pending) {
        throw HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Get();
      }
    }

    public override HPS.Type ObjectType() {
      HPS.Type ret_val = HPS_pinvoke_hps_sprk_dwg.HPS_DWG_ImportNotifier_ObjectType(cptr);
      if (HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Pending) {
        throw HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Get();
      }
      return ret_val;
    }

    /// <summary>
    /// Assigns in_that onto the native notifier already held. cptr itself is not replaced, so
    /// ownership is unchanged.
    /// </summary>
    public void Assign(DWG.ImportNotifier in_that) {
      HPS_pinvoke_hps_sprk_dwg.HPS_DWG_ImportNotifier_Assign(cptr, DWG.ImportNotifier.getCPtr(in_that));
      if (HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Pending) {
        throw HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Get();
      }
    }

    /// <summary>
    /// Each call returns a new wrapper that owns the native model handle it receives. Disposing it
    /// releases that handle.
    /// </summary>
    public DWG.CADModel GetCADModel() {
      DWG.CADModel ret_val = new DWG.CADModel(HPS_pinvoke_hps_sprk_dwg.HPS_DWG_ImportNotifier_GetCADModel(cptr), true);
      if (HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Pending) {
        throw HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Get();
      }
      return ret_val;
    }

    /// <summary>
    /// Both timing getters return the double the native notifier reports, with no conversion on
    /// this side.
    /// </summary>
    public double GetImportTime() {
      double ret_val = HPS_pinvoke_hps_sprk_dwg.HPS_DWG_ImportNotifier_GetImportTime(cptr);
      if (HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Pending) {
        throw HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Get();
      }
      return ret_val;
    }

    public double GetParseTime() {
      double ret_val = HPS_pinvoke_hps_sprk_dwg.HPS_DWG_ImportNotifier_GetParseTime(cptr);
      if (HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Pending) {
        throw HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Get();
      }
      return ret_val;
    }

  }

}
}

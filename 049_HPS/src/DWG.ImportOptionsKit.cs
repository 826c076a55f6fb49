/*
 * Wraps a native DWG import options object through P/Invoke, holding a handle (cptr) and a flag
 * (cMemOwn) that says whether this wrapper must delete the native object. Most methods make one
 * native call on that handle, then check HPSPendingException and throw any error it holds before
 * returning. The Show getters report through their bool result whether an option is set and copy
 * native out-values into managed ones. Dispose, called directly or from the finalizer, deletes the
 * native object only when it is owned, and only once.
 */
using System;
using System.Runtime.InteropServices;

namespace HPS {
public partial class DWG {

  /// <summary>
  /// Builder for import options. Each Set or Unset method changes the native kit in place and
  /// returns this, so calls can be chained.
  /// </summary>
  public class ImportOptionsKit : SprocketKit {
    /// <summary>
    /// Wraps an existing native pointer; cMemoryOwn says whether Dispose must delete it. The public
    /// constructors pass IntPtr.Zero here and bind a real pointer afterwards.
    /// </summary>
    internal ImportOptionsKit(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {
    }

    /// <summary>
    /// Called only from Dispose, and only while the kit owns its native object.
    /// </summary>
    protected internal override void deleteCptr() {
      HPS_pinvoke_hps_sprk_dwg.HPS_DWG_ImportOptionsKit_delete(cptr);
    }

    /// <summary>
    /// Releases the native object if the caller never disposed the kit.
    /// </summary>
    ~ImportOptionsKit() {
      Dispose();
    }
    public override void Dispose() {
      // The lock stops two concurrent Dispose calls from both passing the handle check and
      // deleting twice.
      lock(this) {
        if (cptr.Handle != IntPtr.Zero) {
          if (cMemOwn) {
            // Ownership is cleared before the delete, so nothing afterwards treats the kit as
            // owning freed memory.
            cMemOwn = false;
            deleteCptr();
          }
          // A zero handle makes any later Dispose skip this block.
          cptr = new HandleRef(null, IntPtr.Zero);
        }
        // Finalization is no longer needed once the native side is released or was never owned.
        GC.SuppressFinalize(this);
	base.Dispose();
      }
    }

    public ImportOptionsKit() : this(IntPtr.Zero, false) {
      IntPtr ret_val = HPS_pinvoke_hps_sprk_dwg.HPS_DWG_ImportOptionsKit_ImportOptionsKit_0();
      // The true argument marks the new native kit as owned, as cMemoryOwn does in the internal
      // constructor.
      rebind(ret_val, true);
      if (HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Pending) {
        throw HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Get();
      }
    }

    public ImportOptionsKit(DWG.ImportOptionsKit in_kit) : this(IntPtr.Zero, false) {
      // A null source leaves this kit with a zero handle and no native object behind it.
      if (in_kit == null) {
        return;
      }
      // The native side builds a new kit from in_kit's handle, and this wrapper owns it.
      IntPtr ret_val = HPS_pinvoke_hps_sprk_dwg.HPS_DWG_ImportOptionsKit_ImportOptionsKit_1(DWG.ImportOptionsKit.getCPtr(in_kit));
      rebind(ret_val, true);
      if (HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Pending) {
        throw HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Get();
      }
    }

    public override HPS.Type ObjectType() {
      HPS.Type ret_val = HPS_pinvoke_hps_sprk_dwg.HPS_DWG_ImportOptionsKit_ObjectType(cptr);
      if (HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Pending) {
        throw HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Get();
      }
      return ret_val;
    }

    /// <summary>
    /// Returns a new kit filled with the native defaults, owned by the caller.
    /// </summary>
    public static DWG.ImportOptionsKit GetDefault() {
      // Wrapped with ownership true, so disposing the returned kit deletes its native object.
      DWG.ImportOptionsKit ret_val = new DWG.ImportOptionsKit(HPS_pinvoke_hps_sprk_dwg.HPS_DWG_ImportOptionsKit_GetDefault(), true);
      if (HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Pending) {
        throw HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Get();
      }
      return ret_val;
    }

    /// <summary>
    /// Overwrites this kit's settings with those of in_kit.
    /// </summary>
    public void Set(DWG.ImportOptionsKit in_kit) {
      HPS_pinvoke_hps_sprk_dwg.HPS_DWG_ImportOptionsKit_Set(cptr, DWG.ImportOptionsKit.getCPtr(in_kit));
      if (HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Pending) {
        throw HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Get();
      }
    }

    /// <summary>
    /// out_kit is created here as a new empty kit first, so the native side can fill a valid object
    /// it can write into.
    /// </summary>
    public void Show(out DWG.ImportOptionsKit out_kit) {
      out_kit = new DWG.ImportOptionsKit();
      HPS_pinvoke_hps_sprk_dwg.HPS_DWG_ImportOptionsKit_Show(cptr, DWG.ImportOptionsKit.getCPtr(out_kit));
      if (HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Pending) {
        throw HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Get();
      }
    }

    /// <summary>
    /// True when no option has been set on the kit.
    /// </summary>
    public override bool Empty() {
      bool ret_val = HPS_pinvoke_hps_sprk_dwg.HPS_DWG_ImportOptionsKit_Empty(cptr);
      if (HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Pending) {
        throw HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Get();
      }
      return ret_val;
    }

    /// <summary>
    /// Only another ImportOptionsKit can be equal. Null and other types return false.
    /// </summary>
    public override bool Equals(Object obj) {
        if (obj == null)
            return false;
        // as yields null for any other type, which the next check turns into false.
        DWG.ImportOptionsKit op = obj as DWG.ImportOptionsKit;
        // The cast to object makes this a plain reference test instead of a call to the overloaded
        // == below.
        if ((object)op == null)
            return false;
        // Goes to the typed overload, which asks the native side to compare the two kits.
        return Equals(op);
    }

    public static bool operator==(DWG.ImportOptionsKit a, DWG.ImportOptionsKit b) {
        // Also covers both operands being null.
        if (Object.ReferenceEquals(a, b))
            return true;
        // With only one operand null they differ; without the object casts, these tests would call
        // this operator again and recurse.
        if (((object)a == null) || ((object)b == null))
            return false;
        return a.Equals(b);
    }

    public static bool operator!=(DWG.ImportOptionsKit a, DWG.ImportOptionsKit b) {
        return !(a == b);
    }

    /// <summary>
    /// Hash is based on the instance ID, not on the option values that Equals compares.
    /// </summary>
    public override int GetHashCode() {
        // unchecked lets the shifts and the multiplication wrap around instead of throwing in a
        // checked build.
        unchecked {
            int var_hash = base.GetInstanceID().GetHashCode();
            var_hash = (var_hash ^ 61) ^ (var_hash >> 16);
            var_hash = var_hash + (var_hash << 3);
            var_hash = var_hash ^ (var_hash >> 4);
            var_hash = var_hash * 0x27d4eb2d;
            var_hash = var_hash ^ (var_hash >> 15);
            return var_hash;
        }
    }

    public bool Equals(DWG.ImportOptionsKit in_kit) {
      bool ret_val = HPS_pinvoke_hps_sprk_dwg.HPS_DWG_ImportOptionsKit_Equals(cptr, DWG.ImportOptionsKit.getCPtr(in_kit));
      if (HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Pending) {
        throw HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Get();
      }
      return ret_val;
    }

    public DWG.ImportOptionsKit SetMaxTessellationDeviation(double in_deviation) {
      HPS_pinvoke_hps_sprk_dwg.HPS_DWG_ImportOptionsKit_SetMaxTessellationDeviation(cptr, in_deviation);
      if (HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Pending) {
        throw HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Get();
      }
      return this;
    }

    public DWG.ImportOptionsKit SetUnreferencedRecords(bool in_state) {
      HPS_pinvoke_hps_sprk_dwg.HPS_DWG_ImportOptionsKit_SetUnreferencedRecords(cptr, in_state);
      if (HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Pending) {
        throw HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Get();
      }
      return this;
    }

    public DWG.ImportOptionsKit SetLogging(string in_log_file) {
      HPS_pinvoke_hps_sprk_dwg.HPS_DWG_ImportOptionsKit_SetLogging(cptr, in_log_file);
      if (HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Pending) {
        throw HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Get();
      }
      return this;
    }

    /// <summary>
    /// in_texture_directories must not be null, because its Length is read before the native call.
    /// </summary>
    public DWG.ImportOptionsKit SetTextureDirectories(string[] in_texture_directories) {
      // The native call gets the element count as a separate argument.
      HPS_pinvoke_hps_sprk_dwg.HPS_DWG_ImportOptionsKit_SetTextureDirectories(cptr, in_texture_directories, in_texture_directories.Length);
      if (HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Pending) {
        throw HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Get();
      }
      return this;
    }

    public DWG.ImportOptionsKit UnsetMaxTessellationDeviation() {
      HPS_pinvoke_hps_sprk_dwg.HPS_DWG_ImportOptionsKit_UnsetMaxTessellationDeviation(cptr);
      if (HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Pending) {
        throw HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Get();
      }
      return this;
    }

    public DWG.ImportOptionsKit UnsetUnreferencedRecords() {
      HPS_pinvoke_hps_sprk_dwg.HPS_DWG_ImportOptionsKit_UnsetUnreferencedRecords(cptr);
      if (HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Pending) {
        throw HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Get();
      }
      return this;
    }

    public DWG.ImportOptionsKit UnsetLogging() {
      HPS_pinvoke_hps_sprk_dwg.HPS_DWG_ImportOptionsKit_UnsetLogging(cptr);
      if (HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Pending) {
        throw HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Get();
      }
      return this;
    }

    public DWG.ImportOptionsKit UnsetTextureDirectories() {
      HPS_pinvoke_hps_sprk_dwg.HPS_DWG_ImportOptionsKit_UnsetTextureDirectories(cptr);
      if (HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Pending) {
        throw HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Get();
      }
      return this;
    }

    public DWG.ImportOptionsKit UnsetEverything() {
      HPS_pinvoke_hps_sprk_dwg.HPS_DWG_ImportOptionsKit_UnsetEverything(cptr);
      if (HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Pending) {
        throw HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Get();
      }
      return this;
    }

    /// <summary>
    /// The return value tells whether the option is set; when it returns false, the out value
    /// should not be relied on.
    /// </summary>
    public bool ShowMaxTessellationDeviation(out double out_deviation) {
      bool ret_val = HPS_pinvoke_hps_sprk_dwg.HPS_DWG_ImportOptionsKit_ShowMaxTessellationDeviation(cptr, out out_deviation);
      if (HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Pending) {
        throw HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Get();
      }
      return ret_val;
    }

    public bool ShowUnreferencedRecords(out bool out_state) {
      bool ret_val = HPS_pinvoke_hps_sprk_dwg.HPS_DWG_ImportOptionsKit_ShowUnreferencedRecords(cptr, out out_state);
      if (HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Pending) {
        throw HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Get();
      }
      return ret_val;
    }

    /// <summary>
    /// The native string is copied into a managed string, then freed by the using block.
    /// </summary>
    public bool ShowLogging(out string out_log_file) {
      IntPtr __out_log_file;
      bool ret_val = HPS_pinvoke_hps_sprk_dwg.HPS_DWG_ImportOptionsKit_ShowLogging(cptr, out __out_log_file);
      if (HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Pending) {
        throw HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Get();
      }
      using(InternalString dispose = new InternalString(__out_log_file, true)) { 
      out_log_file = dispose.ToString(); }
      // out_log_file is assigned from the native string even when ret_val is false.
      return ret_val;
    }

    /// <summary>
    /// The native UTF-8 array is copied into out_texture_directories before it is freed.
    /// </summary>
    public bool ShowTextureDirectories(out string[] out_texture_directories) {
      IntPtr __out_texture_directories;
      bool ret_val = HPS_pinvoke_hps_sprk_dwg.HPS_DWG_ImportOptionsKit_ShowTextureDirectories(cptr, out __out_texture_directories);
      if (HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Pending) {
        throw HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Get();
      }
      using(UTF8Array dispose = new UTF8Array(__out_texture_directories, true)) { 
      dispose.ShowArray(out out_texture_directories); }
      // As in ShowLogging, the out array is assigned whatever ret_val is.
      return ret_val;
    }

  }

}
}

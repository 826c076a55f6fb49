/*
 * Wraps native HCA import, model-tree and node-query objects for managed callers. Each wrapper
 * holds a HandleRef to a native object and a flag that says whether disposing the wrapper must
 * delete that object. Every call into HPS_pinvoke_hps_sprk_hca is followed by a check of
 * HPSPendingException.Pending, which turns an error recorded on the native side into a managed
 * exception after the call returns. Options kits are filled with chained setters and passed to the
 * static File.Import overloads, which report through an ImportNotifier. ModelTreeItem and
 * ModelTree subclasses are wired to native callbacks by reflection, and static caches keyed by
 * pointer let those callbacks find the managed object again.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Linq;

namespace HPS
{
  /// <summary>
  /// Owns at most one native object through cptr, and cMemOwn decides whether Dispose, the
  /// finalizer or rebind deletes it. A wrapper built over a borrowed pointer therefore never frees
  /// memory it was not given. The nested kits, notifier, tree and model classes below are reached
  /// as HCA.Something.
  /// </summary>
  public class HCA : System.IDisposable {
    /// <summary>
    /// HandleRef pairs the raw pointer with this wrapper, so the wrapper stays reachable for the
    /// duration of any platform call that receives the handle.
    /// </summary>
    protected global::System.Runtime.InteropServices.HandleRef cptr;
    /// <summary>
    /// True only while this wrapper is responsible for deleting the native object. getCPtr(obj,
    /// true) and Dispose both clear it, so the flag lets the delete run at most once through this
    /// wrapper.
    /// </summary>
    protected bool cMemOwn;

    /// <summary>
    /// Binds an existing pointer without creating anything native. The public constructors first
    /// chain here with Zero and false and then rebind to the pointer the native side hands back. A
    /// construction that returns early for a null argument therefore leaves a wrapper whose handle
    /// is zero and which owns nothing.
    /// </summary>
    internal HCA(global::System.IntPtr cPtr, bool cMemoryOwn) {
      cMemOwn = cMemoryOwn;
      cptr = new global::System.Runtime.InteropServices.HandleRef(this, cPtr);
    }

    /// <summary>
    /// Swaps in a new pointer. An owned, non-zero previous object is deleted first. For example, an
    /// owning wrapper on pointer A rebound to B with true frees A and then owns B. When the old
    /// pointer was borrowed, it is simply forgotten.
    /// </summary>
    internal void rebind(global::System.IntPtr in_cptr, bool cMemoryOwn) {
      if(cptr.Handle != global::System.IntPtr.Zero && cMemOwn) {
        deleteCptr();
      }
      cMemOwn = cMemoryOwn;
      cptr = new global::System.Runtime.InteropServices.HandleRef(this, in_cptr);
    }

    /// <summary>
    /// Static so that it accepts a null wrapper; null becomes a HandleRef with a zero handle, which
    /// is how an absent argument reaches native code. With takeCMemoryOwn true, deletion
    /// responsibility moves to whoever receives the handle. Disposing this wrapper afterwards only
    /// clears its handle and does not delete.
    /// </summary>
    internal static global::System.Runtime.InteropServices.HandleRef getCPtr(HCA obj, bool takeCMemoryOwn = false) {
      if (obj != null) {
        if(takeCMemoryOwn) {
          obj.cMemOwn = false;
        }
        return obj.cptr;
      } else {
        return new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
      }
    }

    /// <summary>
    /// Virtual so that Dispose and rebind always use the delete entry point of the most derived
    /// wrapper. Each subclass overrides it with its own native delete function.
    /// </summary>
    protected internal virtual void deleteCptr() {
      HPS_pinvoke_hps_sprk_hca.HPS_HCA_delete(cptr);
    }

    /// <summary>
    /// Releases an owned native object when the caller never called Dispose. Dispose then
    /// suppresses the finalizer, so the object is not finalized a second time.
    /// </summary>
    ~HCA() {
      Dispose();
    }

    /// <summary>
    /// Idempotent. The first call deletes an owned object and zeroes the handle, and every later
    /// call finds the handle zero and only suppresses finalization. The lock serializes concurrent
    /// Dispose calls on the same wrapper, so two threads cannot both reach deleteCptr for one
    /// pointer.
    /// </summary>
    public virtual void Dispose() {
      lock(this) {
        if(cptr.Handle != global::System.IntPtr.Zero) {
          if(cMemOwn) {
            // The flag is cleared before the delete runs. If deleteCptr throws, a second Dispose
            // sees the flag false and only zeroes the handle, so it does not try the delete again.
            cMemOwn = false;
            deleteCptr();
          }
          // The handle is zeroed whether or not this wrapper owned the object. A disposed
          // borrowing wrapper therefore also stops referring to native memory.
          cptr = new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
        }
        global::System.GC.SuppressFinalize(this);
      }
    }
    /// <summary>
    /// Asks the native side for a copy of in_that's object and takes ownership of the copy through
    /// rebind. A null in_that returns at once and leaves an unbound wrapper instead of throwing.
    /// </summary>
    public HCA(HCA in_that) : this(global::System.IntPtr.Zero, false) {
      if(in_that == null) {
        return;
      }
      global::System.IntPtr rptr = HPS_pinvoke_hps_sprk_hca.HPS_HCA_HCA(HCA.getCPtr(in_that));
      rebind(rptr, true);
    if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
    }


  /// <summary>
  /// Handle to an import started by File.Import. It is either passed in by the caller or returned
  /// by the overloads that create one, and GetTarget exposes the model the import fills.
  /// </summary>
  public class ImportNotifier : global::HPS.IONotifier {
    internal ImportNotifier(global::System.IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {
    }

    /// <summary>
    /// Frees the native object through the ImportNotifier delete entry point instead of the base
    /// class's, because Dispose and rebind call deleteCptr virtually.
    /// </summary>
    protected internal override void deleteCptr() {
      HPS_pinvoke_hps_sprk_hca.HPS_HCA_ImportNotifier_delete(cptr);
    }

    ~ImportNotifier() {
      this.Dispose();
    }

    /// <summary>
    /// Repeats the owned-delete and handle reset with this class's deleteCptr, and only then calls
    /// base.Dispose. The native delete therefore runs before any base-class cleanup, and the base
    /// sees a zero handle if it tests the same field.
    /// </summary>
    public override void Dispose() {
      lock(this) {
        if(cptr.Handle != global::System.IntPtr.Zero) {
          if(cMemOwn) {
            cMemOwn = false;
            deleteCptr();
          }
          cptr = new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
        }
        global::System.GC.SuppressFinalize(this);
        base.Dispose();
      }
    }
    /// <summary>
    /// Creates a fresh native notifier and adopts it with ownership. base.rebind is used because
    /// the handle and ownership fields are inherited.
    /// </summary>
    public ImportNotifier() : this(global::System.IntPtr.Zero, false) {
      global::System.IntPtr rptr = HPS_pinvoke_hps_sprk_hca.HPS_HCA_ImportNotifier_ImportNotifier_0();
      base.rebind(rptr, true);
    if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
    }

    /// <summary>
    /// Copies another HCA notifier on the native side and owns the copy. A null argument leaves
    /// this wrapper unbound.
    /// </summary>
    public ImportNotifier(HCA.ImportNotifier in_that) : this(global::System.IntPtr.Zero, false) {
      if(in_that == null) {
        return;
      }
      global::System.IntPtr rptr = HPS_pinvoke_hps_sprk_hca.HPS_HCA_ImportNotifier_ImportNotifier_1(HCA.ImportNotifier.getCPtr(in_that));
      base.rebind(rptr, true);
    if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
    }

    /// <summary>
    /// Accepts any IONotifier and lets the native side build an HCA notifier from it. The
    /// argument's handle is read through HPS.Object.getCPtr because the parameter is typed as the
    /// base class.
    /// </summary>
    public ImportNotifier(global::HPS.IONotifier in_that) : this(global::System.IntPtr.Zero, false) {
      if(in_that == null) {
        return;
      }
      global::System.IntPtr rptr = HPS_pinvoke_hps_sprk_hca.HPS_HCA_ImportNotifier_ImportNotifier_2(global::HPS.Object.getCPtr(in_that));
      base.rebind(rptr, true);
    if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
    }


    /// <summary>
    /// Reports the native type tag of this object. ShowTarget and ShowView compare an object's
    /// Type() with its ObjectType() to decide whether a more specific wrapper is needed.
    /// </summary>
    public override global::HPS.Type ObjectType() {
      global::HPS.Type tmpRet = HPS_pinvoke_hps_sprk_hca.HPS_HCA_ImportNotifier_ObjectType(cptr);
     if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
      return tmpRet;
    }

    /// <summary>
    /// Copies in_that's native state into this notifier's native object. Both wrappers keep their
    /// own handles and ownership, and a null in_that reaches native code as a zero handle.
    /// </summary>
    public void Assign(HCA.ImportNotifier in_that) {
      HPS_pinvoke_hps_sprk_hca.HPS_HCA_ImportNotifier_Assign(cptr, HCA.ImportNotifier.getCPtr(in_that));
      if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
    }

    public global::HPS.Model GetTarget() {
      // The returned pointer is wrapped with ownership true, so disposing the returned Model
      // deletes that native object whether or not this notifier is still alive.
      global::HPS.Model tmpRet = new global::HPS.Model(HPS_pinvoke_hps_sprk_hca.HPS_HCA_ImportNotifier_GetTarget(cptr), true);
     if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
      return tmpRet;
    }
  }

  /// <summary>
  /// Holds the settings for a local import: the target model, the view and the javascript path.
  /// Setters return this so calls chain, for example new
  /// ImportOptionsKit().SetTarget(model).SetView(view). Each Unset method clears one setting, and
  /// the Show methods read the settings back.
  /// </summary>
  public class ImportOptionsKit : global::HPS.Sprocket {
    internal ImportOptionsKit(global::System.IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {
    }

    /// <summary>
    /// Frees the native kit through its own delete entry point, chosen virtually by Dispose and
    /// rebind.
    /// </summary>
    protected internal override void deleteCptr() {
      HPS_pinvoke_hps_sprk_hca.HPS_HCA_ImportOptionsKit_delete(cptr);
    }

    ~ImportOptionsKit() {
      this.Dispose();
    }

    /// <summary>
    /// Deletes the owned kit and zeroes the handle before base.Dispose runs. Repeated calls find
    /// the zero handle and only suppress finalization.
    /// </summary>
    public override void Dispose() {
      lock(this) {
        if(cptr.Handle != global::System.IntPtr.Zero) {
          if(cMemOwn) {
            cMemOwn = false;
            deleteCptr();
          }
          cptr = new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
        }
        global::System.GC.SuppressFinalize(this);
        base.Dispose();
      }
    }
    /// <summary>
    /// Creates a new native kit and adopts it with ownership. The pending check runs after rebind,
    /// so the wrapper is already bound when an error is raised.
    /// </summary>
    public ImportOptionsKit() : this(global::System.IntPtr.Zero, false) {
      global::System.IntPtr rptr = HPS_pinvoke_hps_sprk_hca.HPS_HCA_ImportOptionsKit_ImportOptionsKit_0();
      base.rebind(rptr, true);
    if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
    }

    /// <summary>
    /// Builds an independent native copy of in_kit. Later changes to either kit do not affect the
    /// other's wrapper handle, and a null in_kit yields an unbound kit.
    /// </summary>
    public ImportOptionsKit(HCA.ImportOptionsKit in_kit) : this(global::System.IntPtr.Zero, false) {
      if(in_kit == null) {
        return;
      }
      global::System.IntPtr rptr = HPS_pinvoke_hps_sprk_hca.HPS_HCA_ImportOptionsKit_ImportOptionsKit_1(HCA.ImportOptionsKit.getCPtr(in_kit));
      base.rebind(rptr, true);
    if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
    }


    public override global::HPS.Type ObjectType() {
      global::HPS.Type tmpRet = HPS_pinvoke_hps_sprk_hca.HPS_HCA_ImportOptionsKit_ObjectType(cptr);
     if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
      return tmpRet;
    }


    /// <summary>
    /// Wraps the native default settings in a new owning kit on each call. The caller should
    /// dispose the result like any other owned kit.
    /// </summary>
    public static HCA.ImportOptionsKit GetDefault() {
      HCA.ImportOptionsKit tmpRet = new HCA.ImportOptionsKit(HPS_pinvoke_hps_sprk_hca.HPS_HCA_ImportOptionsKit_GetDefault(), true);
     if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
      return tmpRet;
    }

    /// <summary>
    /// Overwrites this kit's settings with in_kit's through a native copy. Show does the reverse,
    /// copying this kit into a newly allocated kit.
    /// </summary>
    public void Set(HCA.ImportOptionsKit in_kit) {
      HPS_pinvoke_hps_sprk_hca.HPS_HCA_ImportOptionsKit_Set(cptr, HCA.ImportOptionsKit.getCPtr(in_kit));
      if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
    }

    /// <summary>
    /// out_kit is always replaced by a freshly constructed kit before the native copy. Any kit
    /// object the caller's variable held before is left untouched.
    /// </summary>
    public void Show(out HCA.ImportOptionsKit out_kit) {
      out_kit = new HCA.ImportOptionsKit();
      HPS_pinvoke_hps_sprk_hca.HPS_HCA_ImportOptionsKit_Show(cptr, HCA.ImportOptionsKit.getCPtr(out_kit));
      if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
    }

    /// <summary>
    /// Answered by the native kit; overrides the Sprocket version so the ImportOptionsKit entry
    /// point is used.
    /// </summary>
    public override bool Empty() {
      bool tmpRet = HPS_pinvoke_hps_sprk_hca.HPS_HCA_ImportOptionsKit_Empty(cptr);
     if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
      return tmpRet;
    }

    /// <summary>
    /// Returns false for null and for any object that is not an ImportOptionsKit, using as so no
    /// exception is thrown. Otherwise it defers to the typed Equals, which compares on the native
    /// side.
    /// </summary>
    public override bool Equals(object obj) {
      if(obj == null) {
        return false;
      }
      HCA.ImportOptionsKit p = obj as HCA.ImportOptionsKit;
      // Casting to System.Object makes this a plain reference test, so the overloaded == below is
      // not invoked recursively.
      if((System.Object)p == null) {
        return false;
      }
      return Equals(p);
    }
    /// <summary>
    /// Settles nulls before any native call. Two nulls or the same reference are equal, and exactly
    /// one null is unequal, so a == null never reaches native code.
    /// </summary>
    public static bool operator == (HCA.ImportOptionsKit a, HCA.ImportOptionsKit b) {
      if(ReferenceEquals(a,b)) {
        return true;
      }
      if(((object)a == null) || ((object)b == null)) {
        return false;
      }
      return a.Equals(b);
    }
    public static bool operator != (HCA.ImportOptionsKit a, HCA.ImportOptionsKit b) {
      return !(a == b);
    }
    /// <summary>
    /// Scrambles the hash of the instance id with shifts, XORs and a multiply so that nearby ids
    /// spread apart. For an id hash of 0, the first step gives 0^61^0 = 61. Adding 61&lt;&lt;3 =
    /// 488 gives 549, and 549 ^ (549&gt;&gt;4 = 34) gives 519. That value is then multiplied by
    /// 0x27d4eb2d, wrapping around in int arithmetic.
    /// </summary>
    public override int GetHashCode() {
      int hash = this.GetInstanceID().GetHashCode();
      // hash is a signed int, so >> is an arithmetic shift and a negative value keeps its sign
      // bits while being mixed.
      hash = (hash ^ 61) ^ (hash >> 16);
      hash += hash << 3;
      hash ^= hash >> 4;
      hash *= 0x27d4eb2d;
      // This avalanches the bits
      hash ^= hash >> 15;
      return hash;
    }
    /// <summary>
    /// Equality is decided natively on the kits' contents rather than by reference. A null in_kit
    /// reaches the native side as a zero handle.
    /// </summary>
    public bool Equals(HCA.ImportOptionsKit in_kit) {
      bool tmpRet = HPS_pinvoke_hps_sprk_hca.HPS_HCA_ImportOptionsKit_Equals(cptr, HCA.ImportOptionsKit.getCPtr(in_kit));
     if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
      return tmpRet;
    }

    /// <summary>
    /// Passes the model only by handle, so the kit does not take ownership of the Model wrapper and
    /// the caller still disposes it.
    /// </summary>
    public HCA.ImportOptionsKit SetTarget(global::HPS.Model in_target) {
      HPS_pinvoke_hps_sprk_hca.HPS_HCA_ImportOptionsKit_SetTarget(cptr, global::HPS.Model.getCPtr(in_target));
      if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
      return this;
    }

    /// <summary>
    /// Records the view by handle. Ownership of the View wrapper stays with the caller.
    /// </summary>
    public HCA.ImportOptionsKit SetView(global::HPS.View in_view) {
      HPS_pinvoke_hps_sprk_hca.HPS_HCA_ImportOptionsKit_SetView(cptr, global::HPS.View.getCPtr(in_view));
      if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
      return this;
    }

    /// <summary>
    /// The managed string is marshaled for the duration of the call. Returns this for chaining.
    /// </summary>
    public HCA.ImportOptionsKit SetJavascriptPath(string javascript_path) {
      HPS_pinvoke_hps_sprk_hca.HPS_HCA_ImportOptionsKit_SetJavascriptPath(cptr, javascript_path);
      if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
      return this;
    }

    /// <summary>
    /// out_model is created empty before the call and filled natively. The bool comes straight from
    /// native code, and the out value is assigned in every case that does not throw.
    /// </summary>
    public bool ShowTarget (out global::HPS.Model out_model) {
      out_model = new global::HPS.Model();
      bool tmpRet = HPS_pinvoke_hps_sprk_hca.HPS_HCA_ImportOptionsKit_ShowTarget(cptr, global::HPS.Model.getCPtr(out_model));
     if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
      // When the filled object's runtime Type() differs from the static ObjectType() of Model,
      // castObject rebuilds the wrapper as the more specific subtype, so callers can downcast the
      // result.
      if (out_model.Type() != out_model.ObjectType()) out_model = (global::HPS.Model)(object)HPS.sprk_hca.HPSInternalTypeCast.castObject(out_model);
      return tmpRet;
    }
    /// <summary>
    /// Same flow as ShowTarget, applied to the view.
    /// </summary>
    public bool ShowView (out global::HPS.View out_view) {
      out_view = new global::HPS.View();
      bool tmpRet = HPS_pinvoke_hps_sprk_hca.HPS_HCA_ImportOptionsKit_ShowView(cptr, global::HPS.View.getCPtr(out_view));
     if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
      if (out_view.Type() != out_view.ObjectType()) out_view = (global::HPS.View)(object)HPS.sprk_hca.HPSInternalTypeCast.castObject(out_view);
      return tmpRet;
    }
    /// <summary>
    /// Native code hands back a string buffer. Wrapping it in InternalString with ownership true,
    /// reading it and then disposing the wrapper copies the text into a managed string and releases
    /// the buffer.
    /// </summary>
    public bool ShowJavascriptPath (out string out_javascript_path) {
      global::System.IntPtr _out_javascript_path;
      bool tmpRet = HPS_pinvoke_hps_sprk_hca.HPS_HCA_ImportOptionsKit_ShowJavascriptPath(cptr, out _out_javascript_path);
      if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
      var tmp_out_javascript_path = new InternalString(_out_javascript_path, true);
      out_javascript_path = tmp_out_javascript_path.ToString();
      tmp_out_javascript_path.Dispose();
      return tmpRet;
    }


    /// <summary>
    /// Clears only the target setting. Returns this so several Unset calls can be chained.
    /// </summary>
    public HCA.ImportOptionsKit UnsetTarget() {
      HPS_pinvoke_hps_sprk_hca.HPS_HCA_ImportOptionsKit_UnsetTarget(cptr);
      if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
      return this;
    }

    /// <summary>
    /// Clears only the view setting.
    /// </summary>
    public HCA.ImportOptionsKit UnsetView() {
      HPS_pinvoke_hps_sprk_hca.HPS_HCA_ImportOptionsKit_UnsetView(cptr);
      if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
      return this;
    }

    /// <summary>
    /// Clears only the javascript path.
    /// </summary>
    public HCA.ImportOptionsKit UnsetJavascriptPath() {
      HPS_pinvoke_hps_sprk_hca.HPS_HCA_ImportOptionsKit_UnsetJavascriptPath(cptr);
      if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
      return this;
    }

    /// <summary>
    /// Clears every setting of the kit in one native call and returns this.
    /// </summary>
    public HCA.ImportOptionsKit UnsetEverything() {
      HPS_pinvoke_hps_sprk_hca.HPS_HCA_ImportOptionsKit_UnsetEverything(cptr);
      if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
      return this;
    }
  }

  /// <summary>
  /// Same pattern as ImportOptionsKit, plus a network path, two bounding-preview flags and a size
  /// limit in MiB. Because it is a separate type, File.Import picks its network overloads from the
  /// static type of the kit passed in.
  /// </summary>
  public class NetworkImportOptionsKit : global::HPS.Sprocket {
    internal NetworkImportOptionsKit(global::System.IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {
    }

    /// <summary>
    /// Frees the native kit through the NetworkImportOptionsKit delete entry point.
    /// </summary>
    protected internal override void deleteCptr() {
      HPS_pinvoke_hps_sprk_hca.HPS_HCA_NetworkImportOptionsKit_delete(cptr);
    }

    ~NetworkImportOptionsKit() {
      this.Dispose();
    }

    /// <summary>
    /// Same owned-delete, zeroing and base.Dispose order as the other kits.
    /// </summary>
    public override void Dispose() {
      lock(this) {
        if(cptr.Handle != global::System.IntPtr.Zero) {
          if(cMemOwn) {
            cMemOwn = false;
            deleteCptr();
          }
          cptr = new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
        }
        global::System.GC.SuppressFinalize(this);
        base.Dispose();
      }
    }
    /// <summary>
    /// Creates and adopts a new native network kit.
    /// </summary>
    public NetworkImportOptionsKit() : this(global::System.IntPtr.Zero, false) {
      global::System.IntPtr rptr = HPS_pinvoke_hps_sprk_hca.HPS_HCA_NetworkImportOptionsKit_NetworkImportOptionsKit_0();
      base.rebind(rptr, true);
    if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
    }

    /// <summary>
    /// Makes an independent native copy of in_kit. A null argument leaves the kit unbound.
    /// </summary>
    public NetworkImportOptionsKit(HCA.NetworkImportOptionsKit in_kit) : this(global::System.IntPtr.Zero, false) {
      if(in_kit == null) {
        return;
      }
      global::System.IntPtr rptr = HPS_pinvoke_hps_sprk_hca.HPS_HCA_NetworkImportOptionsKit_NetworkImportOptionsKit_1(HCA.NetworkImportOptionsKit.getCPtr(in_kit));
      base.rebind(rptr, true);
    if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
    }


    public override global::HPS.Type ObjectType() {
      global::HPS.Type tmpRet = HPS_pinvoke_hps_sprk_hca.HPS_HCA_NetworkImportOptionsKit_ObjectType(cptr);
     if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
      return tmpRet;
    }


    /// <summary>
    /// Returns a new owning kit over the native defaults on every call.
    /// </summary>
    public static HCA.NetworkImportOptionsKit GetDefault() {
      HCA.NetworkImportOptionsKit tmpRet = new HCA.NetworkImportOptionsKit(HPS_pinvoke_hps_sprk_hca.HPS_HCA_NetworkImportOptionsKit_GetDefault(), true);
     if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
      return tmpRet;
    }

    /// <summary>
    /// Overwrites all of this kit's settings with those of in_kit.
    /// </summary>
    public void Set(HCA.NetworkImportOptionsKit in_kit) {
      HPS_pinvoke_hps_sprk_hca.HPS_HCA_NetworkImportOptionsKit_Set(cptr, HCA.NetworkImportOptionsKit.getCPtr(in_kit));
      if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
    }

    /// <summary>
    /// Always allocates a new kit for out_kit and copies this kit's settings into it.
    /// </summary>
    public void Show(out HCA.NetworkImportOptionsKit out_kit) {
      out_kit = new HCA.NetworkImportOptionsKit();
      HPS_pinvoke_hps_sprk_hca.HPS_HCA_NetworkImportOptionsKit_Show(cptr, HCA.NetworkImportOptionsKit.getCPtr(out_kit));
      if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
    }

    public override bool Empty() {
      bool tmpRet = HPS_pinvoke_hps_sprk_hca.HPS_HCA_NetworkImportOptionsKit_Empty(cptr);
     if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
      return tmpRet;
    }

    /// <summary>
    /// Non-kit or null arguments give false without a native call. Otherwise the typed Equals
    /// compares natively.
    /// </summary>
    public override bool Equals(object obj) {
      if(obj == null) {
        return false;
      }
      HCA.NetworkImportOptionsKit p = obj as HCA.NetworkImportOptionsKit;
      if((System.Object)p == null) {
        return false;
      }
      return Equals(p);
    }
    /// <summary>
    /// The same null rules as the ImportOptionsKit operator: identical references or two nulls are
    /// equal, and one null is not.
    /// </summary>
    public static bool operator == (HCA.NetworkImportOptionsKit a, HCA.NetworkImportOptionsKit b) {
      if(ReferenceEquals(a,b)) {
        return true;
      }
      if(((object)a == null) || ((object)b == null)) {
        return false;
      }
      return a.Equals(b);
    }
    public static bool operator != (HCA.NetworkImportOptionsKit a, HCA.NetworkImportOptionsKit b) {
      return !(a == b);
    }
    /// <summary>
    /// Same integer mixing as ImportOptionsKit.GetHashCode, applied to this kit's instance id.
    /// </summary>
    public override int GetHashCode() {
      int hash = this.GetInstanceID().GetHashCode();
      hash = (hash ^ 61) ^ (hash >> 16);
      hash += hash << 3;
      hash ^= hash >> 4;
      hash *= 0x27d4eb2d;
      // This avalanches the bits
      hash ^= hash >> 15;
      return hash;
    }
    /// <summary>
    /// Compared natively by content, with a null argument passed as a zero handle.
    /// </summary>
    public bool Equals(HCA.NetworkImportOptionsKit in_kit) {
      bool tmpRet = HPS_pinvoke_hps_sprk_hca.HPS_HCA_NetworkImportOptionsKit_Equals(cptr, HCA.NetworkImportOptionsKit.getCPtr(in_kit));
     if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
      return tmpRet;
    }

    public HCA.NetworkImportOptionsKit SetTarget(global::HPS.Model in_target) {
      HPS_pinvoke_hps_sprk_hca.HPS_HCA_NetworkImportOptionsKit_SetTarget(cptr, global::HPS.Model.getCPtr(in_target));
      if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
      return this;
    }

    public HCA.NetworkImportOptionsKit SetView(global::HPS.View in_view) {
      HPS_pinvoke_hps_sprk_hca.HPS_HCA_NetworkImportOptionsKit_SetView(cptr, global::HPS.View.getCPtr(in_view));
      if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
      return this;
    }

    public HCA.NetworkImportOptionsKit SetJavascriptPath(string javascript_path) {
      HPS_pinvoke_hps_sprk_hca.HPS_HCA_NetworkImportOptionsKit_SetJavascriptPath(cptr, javascript_path);
      if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
      return this;
    }

    /// <summary>
    /// Sets the network path the import reads from. The string is marshaled for this call only.
    /// </summary>
    public HCA.NetworkImportOptionsKit SetNetworkPath(string network_path) {
      HPS_pinvoke_hps_sprk_hca.HPS_HCA_NetworkImportOptionsKit_SetNetworkPath(cptr, network_path);
      if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
      return this;
    }

    /// <summary>
    /// Boolean switches are passed through unchanged. What each flag changes is decided on the
    /// native side.
    /// </summary>
    public HCA.NetworkImportOptionsKit SetModelBoundingPreviews(bool model_bounding_previews) {
      HPS_pinvoke_hps_sprk_hca.HPS_HCA_NetworkImportOptionsKit_SetModelBoundingPreviews(cptr, model_bounding_previews);
      if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
      return this;
    }

    public HCA.NetworkImportOptionsKit SetEjectedGeometryBoundingPreviews(bool ejected_geometry_bounding_previews) {
      HPS_pinvoke_hps_sprk_hca.HPS_HCA_NetworkImportOptionsKit_SetEjectedGeometryBoundingPreviews(cptr, ejected_geometry_bounding_previews);
      if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
      return this;
    }

    /// <summary>
    /// Takes an unsigned count of mebibytes, where 1 MiB is 1,048,576 bytes, so 512 stands for
    /// 536,870,912 bytes.
    /// </summary>
    public HCA.NetworkImportOptionsKit SetLimitMiB(uint limit_MiB) {
      HPS_pinvoke_hps_sprk_hca.HPS_HCA_NetworkImportOptionsKit_SetLimitMiB(cptr, limit_MiB);
      if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
      return this;
    }

    /// <summary>
    /// Creates an empty Model, lets native code fill it, and upgrades the wrapper with castObject
    /// when its runtime type is more specific than Model.
    /// </summary>
    public bool ShowTarget (out global::HPS.Model out_model) {
      out_model = new global::HPS.Model();
      bool tmpRet = HPS_pinvoke_hps_sprk_hca.HPS_HCA_NetworkImportOptionsKit_ShowTarget(cptr, global::HPS.Model.getCPtr(out_model));
     if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
      if (out_model.Type() != out_model.ObjectType()) out_model = (global::HPS.Model)(object)HPS.sprk_hca.HPSInternalTypeCast.castObject(out_model);
      return tmpRet;
    }
    public bool ShowView (out global::HPS.View out_view) {
      out_view = new global::HPS.View();
      bool tmpRet = HPS_pinvoke_hps_sprk_hca.HPS_HCA_NetworkImportOptionsKit_ShowView(cptr, global::HPS.View.getCPtr(out_view));
     if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
      if (out_view.Type() != out_view.ObjectType()) out_view = (global::HPS.View)(object)HPS.sprk_hca.HPSInternalTypeCast.castObject(out_view);
      return tmpRet;
    }
    /// <summary>
    /// Copies the returned native string into a managed string and releases the buffer through
    /// InternalString.
    /// </summary>
    public bool ShowJavascriptPath (out string out_javascript_path) {
      global::System.IntPtr _out_javascript_path;
      bool tmpRet = HPS_pinvoke_hps_sprk_hca.HPS_HCA_NetworkImportOptionsKit_ShowJavascriptPath(cptr, out _out_javascript_path);
      if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
      var tmp_out_javascript_path = new InternalString(_out_javascript_path, true);
      out_javascript_path = tmp_out_javascript_path.ToString();
      tmp_out_javascript_path.Dispose();
      return tmpRet;
    }
    /// <summary>
    /// Same buffer handling as ShowJavascriptPath, applied to the network path.
    /// </summary>
    public bool ShowNetworkPath (out string out_network_path) {
      global::System.IntPtr _out_network_path;
      bool tmpRet = HPS_pinvoke_hps_sprk_hca.HPS_HCA_NetworkImportOptionsKit_ShowNetworkPath(cptr, out _out_network_path);
      if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
      var tmp_out_network_path = new InternalString(_out_network_path, true);
      out_network_path = tmp_out_network_path.ToString();
      tmp_out_network_path.Dispose();
      return tmpRet;
    }
    /// <summary>
    /// Native code writes the bool directly into the out parameter, so no intermediate wrapper is
    /// needed.
    /// </summary>
    public bool ShowModelBoundingPreviews (out bool out_model_bounding_previews) {
      bool tmpRet = HPS_pinvoke_hps_sprk_hca.HPS_HCA_NetworkImportOptionsKit_ShowModelBoundingPreviews(cptr, out out_model_bounding_previews);
     if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
      return tmpRet;
    }
    public bool ShowEjectedGeometryBoundingPreviews (out bool out_ejected_geometry_bounding_previews) {
      bool tmpRet = HPS_pinvoke_hps_sprk_hca.HPS_HCA_NetworkImportOptionsKit_ShowEjectedGeometryBoundingPreviews(cptr, out out_ejected_geometry_bounding_previews);
     if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
      return tmpRet;
    }
    /// <summary>
    /// The limit is written directly as a uint count of MiB.
    /// </summary>
    public bool ShowLimitMiB (out uint out_limit_MiB) {
      bool tmpRet = HPS_pinvoke_hps_sprk_hca.HPS_HCA_NetworkImportOptionsKit_ShowLimitMiB(cptr, out out_limit_MiB);
     if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
      return tmpRet;
    }


    /// <summary>
    /// Removes the target setting and returns this.
    /// </summary>
    public HCA.NetworkImportOptionsKit UnsetTarget() {
      HPS_pinvoke_hps_sprk_hca.HPS_HCA_NetworkImportOptionsKit_UnsetTarget(cptr);
      if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
      return this;
    }

    public HCA.NetworkImportOptionsKit UnsetView() {
      HPS_pinvoke_hps_sprk_hca.HPS_HCA_NetworkImportOptionsKit_UnsetView(cptr);
      if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
      return this;
    }

    public HCA.NetworkImportOptionsKit UnsetJavascriptPath() {
      HPS_pinvoke_hps_sprk_hca.HPS_HCA_NetworkImportOptionsKit_UnsetJavascriptPath(cptr);
      if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
      return this;
    }

    /// <summary>
    /// Removes the network path setting.
    /// </summary>
    public HCA.NetworkImportOptionsKit UnsetNetworkPath() {
      HPS_pinvoke_hps_sprk_hca.HPS_HCA_NetworkImportOptionsKit_UnsetNetworkPath(cptr);
      if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
      return this;
    }

    /// <summary>
    /// Removes the model bounding-preview flag.
    /// </summary>
    public HCA.NetworkImportOptionsKit UnsetModelBoundingPreviews() {
      HPS_pinvoke_hps_sprk_hca.HPS_HCA_NetworkImportOptionsKit_UnsetModelBoundingPreviews(cptr);
      if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
      return this;
    }

    public HCA.NetworkImportOptionsKit UnsetEjectedGeometryBoundingPreviews() {
      HPS_pinvoke_hps_sprk_hca.HPS_HCA_NetworkImportOptionsKit_UnsetEjectedGeometryBoundingPreviews(cptr);
      if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
      return this;
    }

    /// <summary>
    /// Removes the size limit, so ShowLimitMiB afterwards reports whatever the native side returns
    /// for an unset value.
    /// </summary>
    public HCA.NetworkImportOptionsKit UnsetLimitMiB() {
      HPS_pinvoke_hps_sprk_hca.HPS_HCA_NetworkImportOptionsKit_UnsetLimitMiB(cptr);
      if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
      return this;
    }

    /// <summary>
    /// Clears every network setting in one native call.
    /// </summary>
    public HCA.NetworkImportOptionsKit UnsetEverything() {
      HPS_pinvoke_hps_sprk_hca.HPS_HCA_NetworkImportOptionsKit_UnsetEverything(cptr);
      if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
      return this;
    }
  }

  /// <summary>
  /// Its working surface is the static Import overloads. Instances arise only from the copy
  /// constructor or internal code, and they follow the same ownership rules as HCA.
  /// </summary>
  public class File : System.IDisposable {
    protected global::System.Runtime.InteropServices.HandleRef cptr;
    protected bool cMemOwn;

    internal File(global::System.IntPtr cPtr, bool cMemoryOwn) {
      cMemOwn = cMemoryOwn;
      cptr = new global::System.Runtime.InteropServices.HandleRef(this, cPtr);
    }

    internal void rebind(global::System.IntPtr in_cptr, bool cMemoryOwn) {
      if(cptr.Handle != global::System.IntPtr.Zero && cMemOwn) {
        deleteCptr();
      }
      cMemOwn = cMemoryOwn;
      cptr = new global::System.Runtime.InteropServices.HandleRef(this, in_cptr);
    }

    /// <summary>
    /// Null yields a zero handle. takeCMemoryOwn true hands the delete responsibility to the
    /// receiver of the handle.
    /// </summary>
    internal static global::System.Runtime.InteropServices.HandleRef getCPtr(HCA.File obj, bool takeCMemoryOwn = false) {
      if (obj != null) {
        if(takeCMemoryOwn) {
          obj.cMemOwn = false;
        }
        return obj.cptr;
      } else {
        return new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
      }
    }

    protected internal virtual void deleteCptr() {
      HPS_pinvoke_hps_sprk_hca.HPS_HCA_File_delete(cptr);
    }

    ~File() {
      Dispose();
    }

    /// <summary>
    /// Deletes an owned native File, zeroes the handle and suppresses finalization. Later calls
    /// only suppress finalization.
    /// </summary>
    public virtual void Dispose() {
      lock(this) {
        if(cptr.Handle != global::System.IntPtr.Zero) {
          if(cMemOwn) {
            cMemOwn = false;
            deleteCptr();
          }
          cptr = new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
        }
        global::System.GC.SuppressFinalize(this);
      }
    }
    /// <summary>
    /// Starts an import of in_file_name with local options and reports through the caller's
    /// notifier, which stays owned by the caller. Null options or a null notifier reach native code
    /// as zero handles.
    /// </summary>
    public static void Import(string in_file_name, HCA.ImportOptionsKit in_options, HCA.ImportNotifier in_notifier) {
      HPS_pinvoke_hps_sprk_hca.HPS_HCA_File_Import_0(in_file_name, HCA.ImportOptionsKit.getCPtr(in_options), HCA.ImportNotifier.getCPtr(in_notifier));
      if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
    }

    /// <summary>
    /// Same import without a caller-supplied notifier. The native result is wrapped in a new owning
    /// ImportNotifier, so disposing that notifier deletes it.
    /// </summary>
    public static HCA.ImportNotifier Import(string in_file_name, HCA.ImportOptionsKit in_options) {
      HCA.ImportNotifier tmpRet = new HCA.ImportNotifier(HPS_pinvoke_hps_sprk_hca.HPS_HCA_File_Import_1(in_file_name, HCA.ImportOptionsKit.getCPtr(in_options)), true);
     if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
      return tmpRet;
    }

    /// <summary>
    /// Network variant, chosen when the options are a NetworkImportOptionsKit.
    /// </summary>
    public static void Import(string in_file_name, HCA.NetworkImportOptionsKit in_options, HCA.ImportNotifier in_notifier) {
      HPS_pinvoke_hps_sprk_hca.HPS_HCA_File_Import_2(in_file_name, HCA.NetworkImportOptionsKit.getCPtr(in_options), HCA.ImportNotifier.getCPtr(in_notifier));
      if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
    }

    /// <summary>
    /// Network variant that returns a new owning notifier.
    /// </summary>
    public static HCA.ImportNotifier Import(string in_file_name, HCA.NetworkImportOptionsKit in_options) {
      HCA.ImportNotifier tmpRet = new HCA.ImportNotifier(HPS_pinvoke_hps_sprk_hca.HPS_HCA_File_Import_3(in_file_name, HCA.NetworkImportOptionsKit.getCPtr(in_options)), true);
     if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
      return tmpRet;
    }
    /// <summary>
    /// Makes an owned native copy of in_that's File. A null argument leaves the wrapper unbound.
    /// </summary>
    public File(HCA.File in_that) : this(global::System.IntPtr.Zero, false) {
      if(in_that == null) {
        return;
      }
      global::System.IntPtr rptr = HPS_pinvoke_hps_sprk_hca.HPS_HCA_File_File(HCA.File.getCPtr(in_that));
      rebind(rptr, true);
    if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
    }

  }


  /// <summary>
  /// An Event carrying an unsigned request_id. Managed subclasses may override Clone, ClassName,
  /// Drop and Freshen, and DirectorConnect routes native calls of those methods back to the
  /// overrides.
  /// </summary>
  public class RequestIdEvent : global::HPS.Event {
    /// <exclude/>
    /// <summary>
    /// This should be used only to define callbacks needed for derived classes in C#.
    /// </summary>
    public delegate global::System.IntPtr RequestIdEventDelegate_0(global::System.IntPtr cPtr);
    /// <exclude/>
    /// <summary>
    /// This should be used only to define callbacks needed for derived classes in C#.
    /// </summary>
    public delegate int RequestIdEventDelegate_1(global::System.IntPtr cPtr, int ret_maxsize, global::System.IntPtr ret_str);
    /// <exclude/>
    /// <summary>
    /// This should be used only to define callbacks needed for derived classes in C#.
    /// </summary>
    public delegate bool RequestIdEventDelegate_2(global::System.IntPtr cPtr, global::System.IntPtr in_that_event);
    /// <exclude/>
    /// <summary>
    /// This should be used only to define callbacks needed for derived classes in C#.
    /// </summary>
    public delegate global::System.IntPtr RequestIdEventDelegate_3(global::System.IntPtr cPtr);
    /// <summary>
    /// Keeping the callback delegates in instance fields keeps them reachable as long as this event
    /// lives. Native code holds only function pointers, and a collected delegate would leave it
    /// calling an invalid callback.
    /// </summary>
    private RequestIdEventDelegate_0 hpsDelegate0 = null;
    private RequestIdEventDelegate_1 hpsDelegate1 = null;
    private RequestIdEventDelegate_2 hpsDelegate2 = null;
    private RequestIdEventDelegate_3 hpsDelegate3 = null;
    /// <summary>
    /// Destructor callback handed to native code together with the method delegates, set only for
    /// user-derived instances.
    /// </summary>
    private global::HPS.Event.DtorDelegate hpsDtorDelegate = null;
/// <summary>
/// Reads and writes go straight to the native field on every access, without a pending-exception
/// check. The managed side never keeps its own copy of the value.
/// </summary>
public uint request_id
 {
    set {
      HPS_pinvoke_hps_sprk_hca.HPS_HCA_RequestIdEvent_request_id_set(cptr, value);
    }
    get {
      uint ret = HPS_pinvoke_hps_sprk_hca.HPS_HCA_RequestIdEvent_request_id_get(cptr);
      return ret;
    }
  }

    /// <summary>
    /// Binds an existing pointer without calling DirectorConnect, so wrappers made this way
    /// register no callbacks.
    /// </summary>
    internal RequestIdEvent(global::System.IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {
    }

    /// <summary>
    /// Frees the native event through the RequestIdEvent delete entry point.
    /// </summary>
    protected internal override void deleteCptr() {
      HPS_pinvoke_hps_sprk_hca.HPS_HCA_RequestIdEvent_delete(cptr);
    }

    ~RequestIdEvent() {
      Dispose();
    }

    /// <summary>
    /// Deletes an owned event and clears the handle before base.Dispose runs.
    /// </summary>
    public override void Dispose() {
      lock(this) {
        if(cptr.Handle != global::System.IntPtr.Zero) {
          if(cMemOwn) {
            cMemOwn = false;
            deleteCptr();
          }
          cptr = new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
        }
        global::System.GC.SuppressFinalize(this);
        base.Dispose();
      }
    }
    /// <summary>
    /// Each public constructor creates the native event, adopts it, and only then calls
    /// DirectorConnect. Callback registration needs the final cptr.
    /// </summary>
    public RequestIdEvent() : this(global::System.IntPtr.Zero, false) {
      global::System.IntPtr rptr = HPS_pinvoke_hps_sprk_hca.HPS_HCA_RequestIdEvent_RequestIdEvent_0();
      base.rebind(rptr, true);
      DirectorConnect();
    if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
    }

    /// <summary>
    /// Creates the native event with in_request_id already set, so request_id reads it back at
    /// once.
    /// </summary>
    public RequestIdEvent(uint in_request_id) : this(global::System.IntPtr.Zero, false) {
      global::System.IntPtr rptr = HPS_pinvoke_hps_sprk_hca.HPS_HCA_RequestIdEvent_RequestIdEvent_1(in_request_id);
      base.rebind(rptr, true);
      DirectorConnect();
    if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
    }

    /// <summary>
    /// Builds a RequestIdEvent from any Event. A null argument returns before DirectorConnect, so
    /// that wrapper has neither a native object nor callbacks.
    /// </summary>
    public RequestIdEvent(global::HPS.Event in_event) : this(global::System.IntPtr.Zero, false) {
      if(in_event == null) {
        return;
      }
      global::System.IntPtr rptr = HPS_pinvoke_hps_sprk_hca.HPS_HCA_RequestIdEvent_RequestIdEvent_2(global::HPS.Event.getCPtr(in_event));
      base.rebind(rptr, true);
      DirectorConnect();
    if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
    }

    /// <summary>
    /// Copy constructor. The handle is read through Event.getCPtr, which RequestIdEvent inherits.
    /// </summary>
    public RequestIdEvent(HCA.RequestIdEvent in_that) : this(global::System.IntPtr.Zero, false) {
      if(in_that == null) {
        return;
      }
      global::System.IntPtr rptr = HPS_pinvoke_hps_sprk_hca.HPS_HCA_RequestIdEvent_RequestIdEvent_3(global::HPS.Event.getCPtr(in_that));
      base.rebind(rptr, true);
      DirectorConnect();
    if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
    }


    /// <summary>
    /// Exact RequestIdEvent instances use the native Clone entry point. Subclass instances use
    /// ExplicitClone, which runs the native class's own Clone, so an override calling base.Clone()
    /// is not dispatched back into itself through Director0. Either way the result is a
    /// RequestIdEvent wrapper that owns the clone.
    /// </summary>
    public override global::HPS.Event Clone() {
      global::HPS.Event tmpRet;
      if(this.GetType() == typeof(RequestIdEvent))
        tmpRet = new RequestIdEvent(HPS_pinvoke_hps_sprk_hca.HPS_HCA_RequestIdEvent_Clone(cptr), true);
      else
        tmpRet = new RequestIdEvent(HPS_pinvoke_hps_sprk_hca.HPS_HCA_RequestIdEvent_ExplicitClone(cptr), true);
     if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
      return tmpRet;
    }


    /// <summary>
    /// Parameter-type lists for the reflection lookups in DirectorConnect, indexed like the
    /// delegates: Clone, ClassName and Freshen take no arguments, and Drop takes one Event.
    /// </summary>
    private static System.Type[] methodTypes0 = new System.Type[] {};
    private static System.Type[] methodTypes1 = new System.Type[] {};
    private static System.Type[] methodTypes2 = new System.Type[] {typeof(Event)};
    private static System.Type[] methodTypes3 = new System.Type[] {};
    /// <summary>
    /// For a user-derived instance, builds a delegate only for each method the subclass overrides,
    /// then registers them all with the native object. Methods that are not overridden are passed
    /// as null.
    /// </summary>
    private void DirectorConnect()
    {
      if(IsUserDerived())
      {
        if(DerivedClassHasMethod("Clone", methodTypes0))
          hpsDelegate0 = new RequestIdEventDelegate_0(Director0);
        if(DerivedClassHasMethod("ClassName", methodTypes1))
          hpsDelegate1 = new RequestIdEventDelegate_1(Director1);
        if(DerivedClassHasMethod("Drop", methodTypes2))
          hpsDelegate2 = new RequestIdEventDelegate_2(Director2);
        if(DerivedClassHasMethod("Freshen", methodTypes3))
          hpsDelegate3 = new RequestIdEventDelegate_3(Director3);
          // This line comes after the last if, not inside it, so the destructor delegate is set
          // for every user-derived instance whatever it overrides.
          hpsDtorDelegate = new global::HPS.Event.DtorDelegate(global::HPS.Event.DtorCallback);
      }

      // Registration also runs for plain RequestIdEvent instances, and then every delegate passed
      // is null.
      HPS_pinvoke_hps_sprk_hca.HPS_HCA_RequestIdEvent_RegisterCallbacks(cptr, hpsDtorDelegate,  hpsDelegate0, hpsDelegate1, hpsDelegate2, hpsDelegate3);
    }

    /// <summary>
    /// True only for strict subclasses, since Type.IsSubclassOf returns false for RequestIdEvent
    /// itself.
    /// </summary>
    protected override bool IsUserDerived()
    {
      return (this.GetType().IsSubclassOf(typeof(RequestIdEvent)));
    }
    /// <summary>
    /// Finds the method with exactly these parameter types, then asks whether its declaring class
    /// lies below RequestIdEvent. An override declared in a subclass gives true, and a method
    /// inherited from RequestIdEvent or higher gives false.
    /// </summary>
    protected override bool DerivedClassHasMethod(string methodName, System.Type[] methodTypes)
    {
      return this.GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.NonPublic, null, methodTypes, null).DeclaringType.IsSubclassOf(typeof (RequestIdEvent));
    }
    /// <summary>
    /// Native code clones a subclassed event. The clone's ownership passes to native code (getCPtr
    /// with true), the clone is cached so later callbacks can find it, and the clone's raw pointer
    /// is returned. The original keeps its entry until its native destructor calls back.
    /// </summary>
    [MonoPInvokeCallback(typeof(RequestIdEventDelegate_0))]
    private static global::System.IntPtr Director0(global::System.IntPtr cPtr)
    {
      HCA.RequestIdEvent obj = FindCachedObject(cPtr) as HCA.RequestIdEvent;
      HCA.RequestIdEvent newObj = (HCA.RequestIdEvent)obj.Clone();
      global::System.IntPtr tmp = getCPtr(newObj,true).Handle;
      StoreCachedObject(newObj);
      return tmp;
    }

    /// <summary>
    /// Copies the override's ClassName as UTF-8 into the native buffer, truncated to ret_maxsize
    /// bytes, and returns the byte count. For example, a 7-byte name with ret_maxsize 4 copies 4
    /// bytes and returns 4. No terminator is written.
    /// </summary>
    [MonoPInvokeCallback(typeof(RequestIdEventDelegate_1))]
    private static int Director1(global::System.IntPtr cPtr, int ret_maxsize, global::System.IntPtr ret_str)
    {
      HCA.RequestIdEvent obj = FindCachedObject(cPtr) as HCA.RequestIdEvent;
      string tmp = obj.ClassName();
      byte[] byteStr = System.Text.Encoding.UTF8.GetBytes(tmp);
      int ret_size = System.Math.Min(byteStr.Length, ret_maxsize);
      System.Runtime.InteropServices.Marshal.Copy(byteStr, 0, ret_str, ret_size);
      return ret_size;
    }

    /// <summary>
    /// Wraps the incoming event pointer without ownership before passing it to the override, so the
    /// managed wrapper never deletes the native event it was lent.
    /// </summary>
    [MonoPInvokeCallback(typeof(RequestIdEventDelegate_2))]
    private static bool Director2(global::System.IntPtr cPtr, global::System.IntPtr in_that_event)
    {
      HCA.RequestIdEvent obj = FindCachedObject(cPtr) as HCA.RequestIdEvent;
      return obj.Drop(NewCachedObject(in_that_event, false));
    }

    /// <summary>
    /// Returns the override's Freshen result pointer unchanged to native code.
    /// </summary>
    [MonoPInvokeCallback(typeof(RequestIdEventDelegate_3))]
    private static global::System.IntPtr Director3(global::System.IntPtr cPtr)
    {
      HCA.RequestIdEvent obj = FindCachedObject(cPtr) as HCA.RequestIdEvent;
      global::System.IntPtr tmp = obj.Freshen();
      return tmp;
    }

    /// <summary>
    /// Supplies the native class id of the non-subclassed RequestIdEvent.
    /// </summary>
    protected internal override System.IntPtr GetNonDirectorClassID()
    {
      return HPS_pinvoke_hps_sprk_hca.HPS_HCA_RequestIdEvent_nondirector_classid();
    }
  }


    /// <summary>
    /// Abstract tree node backed by a native object held in a shared pointer. Subclasses must
    /// implement AddChild and may override ObjectType, Assign, Expand, Collapse, OnShowHide,
    /// OnHighlightUnhighlight, Type, Empty and Reset. Native calls for overridden methods come back
    /// through the Director methods, which find the instance in the static caches.
    /// </summary>
    public abstract class ModelTreeItem : global::HPS.Sprocket {
      /// <summary>
      /// Handle to the native shared pointer that holds this item, kept apart from cptr, which is
      /// the raw object pointer. deleteCptr releases through sptr, and AddChild results are handed
      /// to native code by their sptr.
      /// </summary>
      protected global::System.Runtime.InteropServices.HandleRef sptr;
    /// <exclude/>
    /// <summary>
    /// This should be used only to define callbacks needed for derived classes in C#.
    /// </summary>
    public delegate global::HPS.Type ModelTreeItemDelegate_0(global::System.IntPtr cPtr);
    /// <exclude/>
    /// <summary>
    /// This should be used only to define callbacks needed for derived classes in C#.
    /// </summary>
    public delegate void ModelTreeItemDelegate_1(global::System.IntPtr cPtr, global::System.IntPtr in_that);
    /// <exclude/>
    /// <summary>
    /// This should be used only to define callbacks needed for derived classes in C#.
    /// </summary>
    public delegate void ModelTreeItemDelegate_2(global::System.IntPtr cPtr, global::System.IntPtr out_ret, long in_node_id);
    /// <exclude/>
    /// <summary>
    /// This should be used only to define callbacks needed for derived classes in C#.
    /// </summary>
    public delegate void ModelTreeItemDelegate_3(global::System.IntPtr cPtr);
    /// <exclude/>
    /// <summary>
    /// This should be used only to define callbacks needed for derived classes in C#.
    /// </summary>
    public delegate void ModelTreeItemDelegate_4(global::System.IntPtr cPtr);
    /// <exclude/>
    /// <summary>
    /// This should be used only to define callbacks needed for derived classes in C#.
    /// </summary>
    public delegate void ModelTreeItemDelegate_5(global::System.IntPtr cPtr);
    /// <exclude/>
    /// <summary>
    /// This should be used only to define callbacks needed for derived classes in C#.
    /// </summary>
    public delegate void ModelTreeItemDelegate_6(global::System.IntPtr cPtr);
    /// <exclude/>
    /// <summary>
    /// This should be used only to define callbacks needed for derived classes in C#.
    /// </summary>
    public delegate global::HPS.Type ModelTreeItemDelegate_7(global::System.IntPtr cPtr);
    /// <exclude/>
    /// <summary>
    /// This should be used only to define callbacks needed for derived classes in C#.
    /// </summary>
    public delegate bool ModelTreeItemDelegate_8(global::System.IntPtr cPtr);
    /// <exclude/>
    /// <summary>
    /// This should be used only to define callbacks needed for derived classes in C#.
    /// </summary>
    public delegate void ModelTreeItemDelegate_9(global::System.IntPtr cPtr);
    /// <summary>
    /// Stored per instance so that each registered callback stays reachable while the item lives.
    /// </summary>
    private ModelTreeItemDelegate_0 hpsDelegate0 = null;
    private ModelTreeItemDelegate_1 hpsDelegate1 = null;
    private ModelTreeItemDelegate_2 hpsDelegate2 = null;
    private ModelTreeItemDelegate_3 hpsDelegate3 = null;
    private ModelTreeItemDelegate_4 hpsDelegate4 = null;
    private ModelTreeItemDelegate_5 hpsDelegate5 = null;
    private ModelTreeItemDelegate_6 hpsDelegate6 = null;
    private ModelTreeItemDelegate_7 hpsDelegate7 = null;
    private ModelTreeItemDelegate_8 hpsDelegate8 = null;
    private ModelTreeItemDelegate_9 hpsDelegate9 = null;
  /// <exclude/>
  /// <summary>
  /// This should only be used as a type for declaring a variable containing a lambda, delegate, pointer to function, or
  /// equivalent to be passed in to the destructor of a Net class inheriting from an ObjectScope Director.
  /// </summary>
  public delegate void DtorDelegate(System.IntPtr cPtr);
  /// <summary>
  /// Guards both caches, letting many lookups run together while stores and removals take exclusive
  /// access. SupportsRecursion lets a thread that already holds the lock enter it again without
  /// deadlock.
  /// </summary>
  protected static System.Threading.ReaderWriterLockSlim mapLock = new System.Threading.ReaderWriterLockSlim(System.Threading.LockRecursionPolicy.SupportsRecursion);
  /// <summary>
  /// Strong entries keep managed items alive while native code refers to them, such as a root
  /// passed to ModelTree.SetRoot or a child returned through Director2.
  /// </summary>
  protected static System.Collections.Generic.Dictionary<System.IntPtr, HCA.ModelTreeItem> cachedObjects = new System.Collections.Generic.Dictionary<System.IntPtr, HCA.ModelTreeItem>();
  /// <summary>
  /// Weak entries let native callbacks find an item without keeping it alive. Once the item is
  /// collected, its entry yields null.
  /// </summary>
  protected static System.Collections.Generic.Dictionary<System.IntPtr, System.WeakReference> cachedWeakRefs = new System.Collections.Generic.Dictionary<System.IntPtr, System.WeakReference>();

    /// <summary>
    /// Native code reaches this through Director2 with a node id. A non-null result is handed back
    /// as a shared pointer and cached strongly, and null hands back nothing.
    /// </summary>
    public abstract HCA.ModelTreeItem AddChild(long in_node_id);

  /// <summary>
  /// Maps a native shared pointer to a managed item. The raw pointer inside it is looked up in the
  /// caches first, so a cached subclass instance comes back as the same object. Only when nothing
  /// is cached is a ModelTreeItemUnknown wrapper built over that pointer.
  /// </summary>
  internal static HCA.ModelTreeItem GetObjectFromSharedPtr(System.IntPtr refSptr) {
    HCA.ModelTreeItem obj = null;
    global::System.IntPtr cPtr = HPS_pinvoke_hps_sprk_hca.HPS_HCA_ModelTreeItem_sharedPtrGet(refSptr);
      obj = FindCachedObject(cPtr);
    if (obj == null)
  {
      HCA.ModelTreeItem.ModelTreeItemUnknown unkPtrObj = new HCA.ModelTreeItem.ModelTreeItemUnknown();
      unkPtrObj.cptr = new System.Runtime.InteropServices.HandleRef(unkPtrObj, cPtr);
      obj = unkPtrObj;
      HPS_pinvoke_hps_sprk_hca.HPS_HCA_ModelTreeItem_rentalPtrSet(obj.sptr.Handle, refSptr);
    }
      return obj;
  }
  /// <summary>
  /// Checks strong entries before weak ones. A weak entry whose target has been collected gives
  /// null, just as a missing entry does.
  /// </summary>
  internal static HCA.ModelTreeItem FindCachedObject(System.IntPtr cptr) {
    HCA.ModelTreeItem foundObj = null;
    mapLock.EnterReadLock();
    try
    {
      cachedObjects.TryGetValue(cptr, out foundObj);
      if(foundObj == null)
      {
        System.WeakReference weakRefObj = null;
        cachedWeakRefs.TryGetValue(cptr, out weakRefObj);
        if(weakRefObj != null)
          foundObj = weakRefObj.Target as HCA.ModelTreeItem;
      }
    }
    finally
    {
      mapLock.ExitReadLock();
    }
      return foundObj;
  }
  /// <summary>
  /// Returns the cached instance for obj's pointer when there is one and obj itself otherwise, so
  /// the caller always gets a usable item.
  /// </summary>
  internal static HCA.ModelTreeItem FindCachedObject(HCA.ModelTreeItem obj) {
    HCA.ModelTreeItem foundObj = FindCachedObject(obj.cptr.Handle);
      if(foundObj == null)
        return obj;
      return foundObj;
  }
  /// <summary>
  /// A ModelTreeItemUnknown built here is not added to the cache. Two lookups of the same uncached
  /// pointer therefore give two different wrappers.
  /// </summary>
  internal static HCA.ModelTreeItem NewCachedObject(System.IntPtr cPtr, bool cMemoryOwn) {
    HCA.ModelTreeItem foundObj = FindCachedObject(cPtr);
    if(foundObj == null)
    {
      foundObj = new HCA.ModelTreeItem.ModelTreeItemUnknown(cPtr, cMemoryOwn);
    }
    return foundObj;
  }
  /// <summary>
  /// Indexer assignment replaces any existing entry for the same pointer instead of throwing. A
  /// strong store leaves any weak entry for that pointer in place, and lookups see the strong one
  /// first.
  /// </summary>
  internal static void StoreCachedObject(ModelTreeItem obj, bool store_full_ref) {
    mapLock.EnterWriteLock();
    try
    {
      if(store_full_ref)
        cachedObjects[obj.cptr.Handle] = obj;
      else
        cachedWeakRefs[obj.cptr.Handle] = new System.WeakReference(obj);
    }
    finally
    {
      mapLock.ExitWriteLock();
    }
  }
  /// <summary>
  /// Stores each element in turn, taking the lock once per element.
  /// </summary>
  internal static void StoreCachedObjects(ModelTreeItem[] objs, bool store_full_ref) {
    foreach(ModelTreeItem obj in objs)
      StoreCachedObject(obj, store_full_ref);
  }
    /// <summary>
    /// Signature native code uses to tell the managed side that an item's entry should be dropped.
    /// </summary>
    public delegate void RemoveCacheItemDelegate(System.IntPtr cPtr);
    /// <summary>
    /// Static, so the delegate given to native code by RegisterCacheCallback stays reachable for as
    /// long as the type is loaded.
    /// </summary>
    static RemoveCacheItemDelegate removeCacheItemDelegate = RemoveCachedObject;

  [MonoPInvokeCallback(typeof(HCA.ModelTreeItem.RemoveCacheItemDelegate))]
  internal static void RemoveCachedObject(System.IntPtr cPtr) {
    mapLock.EnterWriteLock();
    try
    {
      if(!cachedObjects.Remove(cPtr))
        cachedWeakRefs.Remove(cPtr);
    }
    finally
    {
      mapLock.ExitWriteLock();
    }
  }
  /// <summary>
  /// Looks up the entry by the item's current cptr. After Dispose has zeroed that handle, the call
  /// targets the zero key instead.
  /// </summary>
  internal static void RemoveCachedObject(ModelTreeItem obj) {
    RemoveCachedObject(obj.cptr.Handle);
  }
  internal static void RemoveCachedObjects(System.IntPtr[] arr) {
    foreach(System.IntPtr p in arr)
      RemoveCachedObject(p);
  }
  internal static void RemoveCachedObjects(ModelTreeItem[] arr) {
    foreach(ModelTreeItem obj in arr)
      RemoveCachedObject(obj);
  }

    /// <summary>
    /// Exposes the shared-pointer handle that SetRoot, Director2 and ModelTree's constructors pass
    /// to native code.
    /// </summary>
    internal static global::System.Runtime.InteropServices.HandleRef getSPtr(ModelTreeItem obj) {
      return obj.sptr;
    }

    internal static void setSPtr(ModelTreeItem obj, global::System.Runtime.InteropServices.HandleRef newSptr) {
      obj.sptr = newSptr;
    }

    /// <summary>
    /// Concrete subclass for native items that have no managed object of their own. Its AddChild
    /// returns null, so native code receives no child from it.
    /// </summary>
    internal class ModelTreeItemUnknown : HCA.ModelTreeItem {
      internal ModelTreeItemUnknown() {
      }

      /// <summary>
      /// Wraps a raw pointer directly. sptr stays zero, so deleteCptr later has nothing to release
      /// for this wrapper.
      /// </summary>
      internal ModelTreeItemUnknown(global::System.IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {
      }

     ~ModelTreeItemUnknown() {
       Dispose();
     }

      /// <summary>
      /// Same ordering as the other wrappers: delete if owned, zero the handle, then base.Dispose.
      /// </summary>
      public override void Dispose() {
        lock(this) {
          if(cptr.Handle != global::System.IntPtr.Zero) {
            if(cMemOwn) {
              cMemOwn = false;
              deleteCptr();
            }
            cptr = new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
          }
          global::System.GC.SuppressFinalize(this);
          base.Dispose();
        }
      }
      public override HCA.ModelTreeItem AddChild(long in_node_id) {
        return null;
      }
    }
    /// <summary>
    /// Binds a raw pointer only. The public constructors fill both cptr and sptr themselves
    /// afterwards.
    /// </summary>
    internal ModelTreeItem(global::System.IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {
  }

    /// <summary>
    /// Releases the shared pointer rather than cptr and zeroes sptr, so a second call does nothing.
    /// A wrapper whose sptr is already zero deletes nothing at all.
    /// </summary>
    protected internal override void deleteCptr() {
      if(sptr.Handle != global::System.IntPtr.Zero)
      {
        HPS_pinvoke_hps_sprk_hca.HPS_HCA_ModelTreeItem_delete(sptr);
      sptr = new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
      }
    }

    /// <summary>
    /// Finalizer path for an item never disposed explicitly. It runs the same Dispose logic.
    /// </summary>
    ~ModelTreeItem() {
      this.Dispose();
    }

    /// <summary>
    /// Deletes through deleteCptr when owned, zeroes cptr and then defers to Sprocket's Dispose.
    /// </summary>
    public override void Dispose() {
      lock(this) {
        if(cptr.Handle != global::System.IntPtr.Zero) {
          if(cMemOwn) {
            cMemOwn = false;
            deleteCptr();
          }
          cptr = new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
        }
        global::System.GC.SuppressFinalize(this);
        base.Dispose();
      }
    }
    /// <summary>
    /// Native code creates the item inside a shared pointer. rentalPtrGet takes out the raw object
    /// pointer for cptr while sptr keeps the shared one. Ownership is set directly rather than
    /// through rebind because two handles have to be filled.
    /// </summary>
    public ModelTreeItem() : this(global::System.IntPtr.Zero, false) {
      global::System.IntPtr shPtr = HPS_pinvoke_hps_sprk_hca.HPS_HCA_ModelTreeItem_ModelTreeItem_0(true);
      // Checked before the raw pointer is extracted, so a failed creation is never unwrapped.
      if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
      global::System.IntPtr ptr = HPS_pinvoke_hps_sprk_hca.HPS_HCA_ModelTreeItem_rentalPtrGet(shPtr);
        cptr = new global::System.Runtime.InteropServices.HandleRef(this, ptr);
        sptr = new global::System.Runtime.InteropServices.HandleRef(this, shPtr);
         cMemOwn = true;
      // Called only after both handles are set, because callback registration uses cptr.
      DirectorConnect();
    if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
    }

    /// <summary>
    /// Copies another item into a new shared pointer and wraps it the same way. A null argument
    /// leaves both handles zero.
    /// </summary>
    public ModelTreeItem(HCA.ModelTreeItem in_that) : this(global::System.IntPtr.Zero, false) {
      if(in_that == null) {
        return;
      }
      global::System.IntPtr shPtr = HPS_pinvoke_hps_sprk_hca.HPS_HCA_ModelTreeItem_ModelTreeItem_1(HCA.ModelTreeItem.getCPtr(in_that), true);
    if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
      global::System.IntPtr ptr = HPS_pinvoke_hps_sprk_hca.HPS_HCA_ModelTreeItem_rentalPtrGet(shPtr);
        cptr = new global::System.Runtime.InteropServices.HandleRef(this, ptr);
        sptr = new global::System.Runtime.InteropServices.HandleRef(this, shPtr);
         cMemOwn = true;
      DirectorConnect();
    if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
    }

    /// <summary>
    /// The tree is passed by its shared pointer and the HCA.Model by its raw handle.
    /// </summary>
    public ModelTreeItem(HCA.ModelTree in_tree, HCA.Model in_hca_model) : this(global::System.IntPtr.Zero, false) {
      global::System.IntPtr shPtr = HPS_pinvoke_hps_sprk_hca.HPS_HCA_ModelTreeItem_ModelTreeItem_2(HCA.ModelTree.getSPtr(in_tree), HCA.Model.getCPtr(in_hca_model), true);
    if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
      global::System.IntPtr ptr = HPS_pinvoke_hps_sprk_hca.HPS_HCA_ModelTreeItem_rentalPtrGet(shPtr);
        cptr = new global::System.Runtime.InteropServices.HandleRef(this, ptr);
        sptr = new global::System.Runtime.InteropServices.HandleRef(this, shPtr);
         cMemOwn = true;
      DirectorConnect();
    if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
    }

    /// <summary>
    /// Creates an item for the node with id in_node_id in the given tree.
    /// </summary>
    public ModelTreeItem(HCA.ModelTree in_tree, long in_node_id) : this(global::System.IntPtr.Zero, false) {
      global::System.IntPtr shPtr = HPS_pinvoke_hps_sprk_hca.HPS_HCA_ModelTreeItem_ModelTreeItem_3(HCA.ModelTree.getSPtr(in_tree), in_node_id, true);
    if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
      global::System.IntPtr ptr = HPS_pinvoke_hps_sprk_hca.HPS_HCA_ModelTreeItem_rentalPtrGet(shPtr);
        cptr = new global::System.Runtime.InteropServices.HandleRef(this, ptr);
        sptr = new global::System.Runtime.InteropServices.HandleRef(this, shPtr);
         cMemOwn = true;
      DirectorConnect();
    if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
    }


    /// <summary>
    /// Subclass instances use the Explicit entry point, which runs the native class's own
    /// implementation. A base.ObjectType() call inside a C# override therefore does not dispatch
    /// back to that override through Director0.
    /// </summary>
    public override global::HPS.Type ObjectType() {
      global::HPS.Type tmpRet;
      if(this.GetType() == typeof(HCA.ModelTreeItem))
        tmpRet = HPS_pinvoke_hps_sprk_hca.HPS_HCA_ModelTreeItem_ObjectType(cptr);
      else
        tmpRet = HPS_pinvoke_hps_sprk_hca.HPS_HCA_ModelTreeItem_ExplicitObjectType(cptr);
     if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
      return tmpRet;
    }


    /// <summary>
    /// Copies in_that's native state into this item. Subclass instances take the Explicit path so
    /// that a base.Assign call from an override does not recurse through Director1.
    /// </summary>
    public virtual void Assign(HCA.ModelTreeItem in_that) {
      if(this.GetType() == typeof(HCA.ModelTreeItem))
        HPS_pinvoke_hps_sprk_hca.HPS_HCA_ModelTreeItem_Assign(cptr, HCA.ModelTreeItem.getCPtr(in_that));
      else
        HPS_pinvoke_hps_sprk_hca.HPS_HCA_ModelTreeItem_ExplicitAssign(cptr, HCA.ModelTreeItem.getCPtr(in_that));
     if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
    }

    /// <summary>
    /// Null and non-item arguments give false without a native call.
    /// </summary>
    public override bool Equals(object obj) {
      if(obj == null) {
        return false;
      }
      HCA.ModelTreeItem p = obj as HCA.ModelTreeItem;
      if((System.Object)p == null) {
        return false;
      }
      return Equals(p);
    }
    /// <summary>
    /// Nulls and identical references are settled here, so the native comparison only sees two live
    /// items.
    /// </summary>
    public static bool operator == (HCA.ModelTreeItem a, HCA.ModelTreeItem b) {
      if(ReferenceEquals(a,b)) {
        return true;
      }
      if(((object)a == null) || ((object)b == null)) {
        return false;
      }
      return a.Equals(b);
    }
    public static bool operator != (HCA.ModelTreeItem a, HCA.ModelTreeItem b) {
      return !(a == b);
    }
    /// <summary>
    /// Same id-mixing steps as the kits' GetHashCode, applied to this item's instance id.
    /// </summary>
    public override int GetHashCode() {
      int hash = this.GetInstanceID().GetHashCode();
      hash = (hash ^ 61) ^ (hash >> 16);
      hash += hash << 3;
      hash ^= hash >> 4;
      hash *= 0x27d4eb2d;
      // This avalanches the bits
      hash ^= hash >> 15;
      return hash;
    }
    /// <summary>
    /// Equality is decided natively, with a null argument passed as a zero handle.
    /// </summary>
    public bool Equals(HCA.ModelTreeItem in_that) {
      bool tmpRet = HPS_pinvoke_hps_sprk_hca.HPS_HCA_ModelTreeItem_Equals(cptr, HCA.ModelTreeItem.getCPtr(in_that));
     if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
      return tmpRet;
    }

    /// <summary>
    /// Passes native code an empty shared-pointer holder to fill, and deletes that holder on every
    /// path. On a pending error or an empty result the holder is freed before throwing or returning
    /// null. Otherwise the tree wrapper is resolved through ModelTree's cache before the temporary
    /// holder is freed.
    /// </summary>
    public HCA.ModelTree GetTree() {
      global::System.IntPtr sptr = HPS_pinvoke_hps_sprk_hca.HPS_HCA_ModelTree_emptySharedPtr();
      HPS_pinvoke_hps_sprk_hca.HPS_HCA_ModelTreeItem_GetTree(cptr, sptr);
      if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) {
        HPS_pinvoke_hps_sprk_hca.HPS_HCA_ModelTree_deleteSharedPtr(sptr);
        throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
      }
      if (HPS_pinvoke_hps_sprk_hca.HPS_HCA_ModelTree_sharedPtrGet(sptr) == System.IntPtr.Zero) {
        HPS_pinvoke_hps_sprk_hca.HPS_HCA_ModelTree_deleteSharedPtr(sptr);
        return null;
      }
      var tmpRet = HCA.ModelTree.GetObjectFromSharedPtr(sptr);
      HPS_pinvoke_hps_sprk_hca.HPS_HCA_ModelTree_deleteSharedPtr(sptr);

      return tmpRet;
    }

    public string GetTitle() {
      string tmpRet;
      global::System.IntPtr _title;
// The string buffer is converted and released before the pending check, so it is freed even when
// an exception is then thrown.
HPS_pinvoke_hps_sprk_hca.HPS_HCA_ModelTreeItem_GetTitle(cptr, out _title);
var tmp_title = new InternalString(_title, true);
tmpRet = tmp_title.ToString();
tmp_title.Dispose();
      if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
      return tmpRet;
    }

    /// <summary>
    /// Returns one of ModelTree.ItemType: None (0), Model (1) or Node (2).
    /// </summary>
    public HCA.ModelTree.ItemType GetItemType() {
      HCA.ModelTree.ItemType tmpRet = HPS_pinvoke_hps_sprk_hca.HPS_HCA_ModelTreeItem_GetItemType(cptr);
     if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
      return tmpRet;
    }

    /// <summary>
    /// Answered by the native item; Expand may be needed before any children exist as items.
    /// </summary>
    public bool HasChildren() {
      bool tmpRet = HPS_pinvoke_hps_sprk_hca.HPS_HCA_ModelTreeItem_HasChildren(cptr);
     if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
      return tmpRet;
    }

    /// <summary>
    /// Subclass instances use ExplicitExpand so that a base.Expand() call from an override reaches
    /// the native implementation rather than Director3.
    /// </summary>
    public virtual void Expand() {
      if(this.GetType() == typeof(HCA.ModelTreeItem))
        HPS_pinvoke_hps_sprk_hca.HPS_HCA_ModelTreeItem_Expand(cptr);
      else
        HPS_pinvoke_hps_sprk_hca.HPS_HCA_ModelTreeItem_ExplicitExpand(cptr);
     if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
    }

    /// <summary>
    /// Same dispatch split as Expand, applied to collapsing.
    /// </summary>
    public virtual void Collapse() {
      if(this.GetType() == typeof(HCA.ModelTreeItem))
        HPS_pinvoke_hps_sprk_hca.HPS_HCA_ModelTreeItem_Collapse(cptr);
      else
        HPS_pinvoke_hps_sprk_hca.HPS_HCA_ModelTreeItem_ExplicitCollapse(cptr);
     if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
    }

    /// <summary>
    /// Returned as ulong, while the constructors, AddChild and HCA.Model take node ids as long, so
    /// a cast is needed to pass it back.
    /// </summary>
    public ulong GetNodeId() {
      ulong tmpRet = HPS_pinvoke_hps_sprk_hca.HPS_HCA_ModelTreeItem_GetNodeId(cptr);
     if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
      return tmpRet;
    }

    public bool IsHidden() {
      bool tmpRet = HPS_pinvoke_hps_sprk_hca.HPS_HCA_ModelTreeItem_IsHidden(cptr);
     if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
      return tmpRet;
    }

    /// <summary>
    /// Overridable hook. Subclass instances use the Explicit entry point to avoid re-entering
    /// Director5.
    /// </summary>
    public virtual void OnShowHide() {
      if(this.GetType() == typeof(HCA.ModelTreeItem))
        HPS_pinvoke_hps_sprk_hca.HPS_HCA_ModelTreeItem_OnShowHide(cptr);
      else
        HPS_pinvoke_hps_sprk_hca.HPS_HCA_ModelTreeItem_ExplicitOnShowHide(cptr);
     if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
    }

    /// <summary>
    /// Hides this item's node through the native item.
    /// </summary>
    public void Hide() {
      HPS_pinvoke_hps_sprk_hca.HPS_HCA_ModelTreeItem_Hide(cptr);
      if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
    }

    /// <summary>
    /// Shows this item's node through the native item.
    /// </summary>
    public void Show() {
      HPS_pinvoke_hps_sprk_hca.HPS_HCA_ModelTreeItem_Show(cptr);
      if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
    }

    /// <summary>
    /// Isolates this item's node through the native item.
    /// </summary>
    public void Isolate() {
      HPS_pinvoke_hps_sprk_hca.HPS_HCA_ModelTreeItem_Isolate(cptr);
      if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
    }

    /// <summary>
    /// Zooms to this item's node through the native item.
    /// </summary>
    public void Zoom() {
      HPS_pinvoke_hps_sprk_hca.HPS_HCA_ModelTreeItem_Zoom(cptr);
      if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
    }

    public bool IsExpanded() {
      bool tmpRet = HPS_pinvoke_hps_sprk_hca.HPS_HCA_ModelTreeItem_IsExpanded(cptr);
     if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
      return tmpRet;
    }

    public bool IsHighlighted() {
      bool tmpRet = HPS_pinvoke_hps_sprk_hca.HPS_HCA_ModelTreeItem_IsHighlighted(cptr);
     if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
      return tmpRet;
    }

    /// <summary>
    /// Overridable hook whose Explicit path avoids re-entering Director6 from a base call.
    /// </summary>
    public virtual void OnHighlightUnhighlight() {
      if(this.GetType() == typeof(HCA.ModelTreeItem))
        HPS_pinvoke_hps_sprk_hca.HPS_HCA_ModelTreeItem_OnHighlightUnhighlight(cptr);
      else
        HPS_pinvoke_hps_sprk_hca.HPS_HCA_ModelTreeItem_ExplicitOnHighlightUnhighlight(cptr);
     if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
    }

    /// <summary>
    /// The highlight options are passed by handle; the caller keeps ownership of the kit.
    /// </summary>
    public void Highlight(global::HPS.HighlightOptionsKit in_highlight_options) {
      HPS_pinvoke_hps_sprk_hca.HPS_HCA_ModelTreeItem_Highlight(cptr, global::HPS.HighlightOptionsKit.getCPtr(in_highlight_options));
      if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
    }

    public void Unhighlight() {
      HPS_pinvoke_hps_sprk_hca.HPS_HCA_ModelTreeItem_Unhighlight(cptr);
      if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
    }

    /// <summary>
    /// Writes a uint request id into out_request_id. That id is of the same form
    /// HCA.Model.RetrieveNodeProperties accepts.
    /// </summary>
    public bool RequestProperties(out uint out_request_id) {
      bool tmpRet = HPS_pinvoke_hps_sprk_hca.HPS_HCA_ModelTreeItem_RequestProperties(cptr, out out_request_id);
     if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
      return tmpRet;
    }

    /// <summary>
    /// Parameter-type lists for the reflection checks in DirectorConnect, indexed like the
    /// delegates: Assign takes a ModelTreeItem, AddChild takes a long, and the rest take no
    /// arguments.
    /// </summary>
    private static System.Type[] methodTypes0 = new System.Type[] {};
    private static System.Type[] methodTypes1 = new System.Type[] {typeof(HCA.ModelTreeItem)};
    private static System.Type[] methodTypes2 = new System.Type[] {typeof(long)};
    private static System.Type[] methodTypes3 = new System.Type[] {};
    private static System.Type[] methodTypes4 = new System.Type[] {};
    private static System.Type[] methodTypes5 = new System.Type[] {};
    private static System.Type[] methodTypes6 = new System.Type[] {};
    private static System.Type[] methodTypes7 = new System.Type[] {};
    private static System.Type[] methodTypes8 = new System.Type[] {};
    private static System.Type[] methodTypes9 = new System.Type[] {};
    /// <summary>
    /// For each overridable method that the subclass overrides, builds a delegate. It then
    /// registers them all with the native item, passing null for methods that are not overridden.
    /// </summary>
    private void DirectorConnect()
    {
      if(IsUserDerived())
      {
        if(DerivedClassHasMethod("ObjectType", methodTypes0))
          hpsDelegate0 = new ModelTreeItemDelegate_0(Director0);
        if(DerivedClassHasMethod("Assign", methodTypes1))
          hpsDelegate1 = new ModelTreeItemDelegate_1(Director1);
        if(DerivedClassHasMethod("AddChild", methodTypes2))
          hpsDelegate2 = new ModelTreeItemDelegate_2(Director2);
        if(DerivedClassHasMethod("Expand", methodTypes3))
          hpsDelegate3 = new ModelTreeItemDelegate_3(Director3);
        if(DerivedClassHasMethod("Collapse", methodTypes4))
          hpsDelegate4 = new ModelTreeItemDelegate_4(Director4);
        if(DerivedClassHasMethod("OnShowHide", methodTypes5))
          hpsDelegate5 = new ModelTreeItemDelegate_5(Director5);
        if(DerivedClassHasMethod("OnHighlightUnhighlight", methodTypes6))
          hpsDelegate6 = new ModelTreeItemDelegate_6(Director6);
        if(DerivedClassHasMethod("Type", methodTypes7))
          hpsDelegate7 = new ModelTreeItemDelegate_7(Director7);
        if(DerivedClassHasMethod("Empty", methodTypes8))
          hpsDelegate8 = new ModelTreeItemDelegate_8(Director8);
        if(DerivedClassHasMethod("Reset", methodTypes9))
          hpsDelegate9 = new ModelTreeItemDelegate_9(Director9);
        // The cache-removal callback is registered only for user-derived items, whose managed
        // objects are the ones placed in the caches.
        HPS_pinvoke_hps_sprk_hca.HPS_HCA_ModelTreeItem_RegisterCacheCallback(removeCacheItemDelegate);
      }

      HPS_pinvoke_hps_sprk_hca.HPS_HCA_ModelTreeItem_RegisterCallbacks(cptr, hpsDelegate0, hpsDelegate1, hpsDelegate2, hpsDelegate3, hpsDelegate4, hpsDelegate5, hpsDelegate6, hpsDelegate7, hpsDelegate8, hpsDelegate9);
    }

    /// <summary>
    /// True only for strict subclasses of ModelTreeItem.
    /// </summary>
    protected virtual bool IsUserDerived()
    {
      return (this.GetType().IsSubclassOf(typeof(ModelTreeItem)));
    }
    /// <summary>
    /// Locates the exact overload by name and parameter types and reports whether it is declared
    /// below ModelTreeItem, which means a subclass overrides it.
    /// </summary>
    protected virtual bool DerivedClassHasMethod(string methodName, System.Type[] methodTypes)
    {
      return this.GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.NonPublic, null, methodTypes, null).DeclaringType.IsSubclassOf(typeof (ModelTreeItem));
    }
    /// <summary>
    /// Each Director below looks up the managed item for the native pointer with FindCachedObject
    /// and forwards the call to its override.
    /// </summary>
    [MonoPInvokeCallback(typeof(ModelTreeItemDelegate_0))]
    private static global::HPS.Type Director0(global::System.IntPtr cPtr)
    {
      HCA.ModelTreeItem obj = FindCachedObject(cPtr);
      global::HPS.Type tmp = obj.ObjectType();
      return tmp;
    }

    /// <summary>
    /// The argument item is wrapped without ownership, or taken from the cache, so Assign never
    /// causes it to be deleted.
    /// </summary>
    [MonoPInvokeCallback(typeof(ModelTreeItemDelegate_1))]
    private static void Director1(global::System.IntPtr cPtr, global::System.IntPtr in_that)
    {
      HCA.ModelTreeItem obj = FindCachedObject(cPtr);
      obj.Assign(NewCachedObject(in_that, false));
    }

    /// <summary>
    /// Calls the managed AddChild. When it returns an item, that item's shared pointer is copied
    /// into the native out_ret slot and the item is cached strongly so it stays alive while native
    /// code holds it. A null result leaves out_ret as native code passed it.
    /// </summary>
    [MonoPInvokeCallback(typeof(ModelTreeItemDelegate_2))]
    private static void Director2(global::System.IntPtr cPtr, global::System.IntPtr out_ret, long in_node_id)
    {
      HCA.ModelTreeItem obj = FindCachedObject(cPtr);
      HCA.ModelTreeItem tmp = obj.AddChild(in_node_id);
      if(tmp != null)
      {
      HPS_pinvoke_hps_sprk_hca.HPS_HCA_ModelTreeItem_rentalPtrToSharedPtr(out_ret, getSPtr(tmp).Handle);
      StoreCachedObject(tmp, true);
      }
    }

    [MonoPInvokeCallback(typeof(ModelTreeItemDelegate_3))]
    private static void Director3(global::System.IntPtr cPtr)
    {
      HCA.ModelTreeItem obj = FindCachedObject(cPtr);
      obj.Expand();
    }

    [MonoPInvokeCallback(typeof(ModelTreeItemDelegate_4))]
    private static void Director4(global::System.IntPtr cPtr)
    {
      HCA.ModelTreeItem obj = FindCachedObject(cPtr);
      obj.Collapse();
    }

    [MonoPInvokeCallback(typeof(ModelTreeItemDelegate_5))]
    private static void Director5(global::System.IntPtr cPtr)
    {
      HCA.ModelTreeItem obj = FindCachedObject(cPtr);
      obj.OnShowHide();
    }

    [MonoPInvokeCallback(typeof(ModelTreeItemDelegate_6))]
    private static void Director6(global::System.IntPtr cPtr)
    {
      HCA.ModelTreeItem obj = FindCachedObject(cPtr);
      obj.OnHighlightUnhighlight();
    }

    /// <summary>
    /// Forwards Type() to the managed override and returns its type tag to native code.
    /// </summary>
    [MonoPInvokeCallback(typeof(ModelTreeItemDelegate_7))]
    private static global::HPS.Type Director7(global::System.IntPtr cPtr)
    {
      HCA.ModelTreeItem obj = FindCachedObject(cPtr);
      global::HPS.Type tmp = obj.Type();
      return tmp;
    }

    /// <summary>
    /// Forwards Empty() to the managed override.
    /// </summary>
    [MonoPInvokeCallback(typeof(ModelTreeItemDelegate_8))]
    private static bool Director8(global::System.IntPtr cPtr)
    {
      HCA.ModelTreeItem obj = FindCachedObject(cPtr);
      bool tmp = obj.Empty();
      return tmp;
    }

    /// <summary>
    /// Forwards Reset() to the managed override.
    /// </summary>
    [MonoPInvokeCallback(typeof(ModelTreeItemDelegate_9))]
    private static void Director9(global::System.IntPtr cPtr)
    {
      HCA.ModelTreeItem obj = FindCachedObject(cPtr);
      obj.Reset();
    }
  }


    /// <summary>
    /// Tree of ModelTreeItem nodes bound to a canvas and an HCA.Model, held by a native shared
    /// pointer like its items. Every public constructor caches the new tree weakly, so native
    /// callbacks can reach subclass overrides while the caller holds the tree. Subclasses may
    /// override ObjectType, Assign, Flush, Type, Empty and Reset.
    /// </summary>
    public class ModelTree : global::HPS.Sprocket {
      /// <summary>
      /// Shared-pointer handle for the tree, used by deleteCptr and passed to ModelTreeItem's
      /// constructors.
      /// </summary>
      protected global::System.Runtime.InteropServices.HandleRef sptr;
    /// <exclude/>
    /// <summary>
    /// This should be used only to define callbacks needed for derived classes in C#.
    /// </summary>
    public delegate global::HPS.Type ModelTreeDelegate_0(global::System.IntPtr cPtr);
    /// <exclude/>
    /// <summary>
    /// This should be used only to define callbacks needed for derived classes in C#.
    /// </summary>
    public delegate void ModelTreeDelegate_1(global::System.IntPtr cPtr, global::System.IntPtr in_that);
    /// <exclude/>
    /// <summary>
    /// This should be used only to define callbacks needed for derived classes in C#.
    /// </summary>
    public delegate void ModelTreeDelegate_2(global::System.IntPtr cPtr);
    /// <exclude/>
    /// <summary>
    /// This should be used only to define callbacks needed for derived classes in C#.
    /// </summary>
    public delegate global::HPS.Type ModelTreeDelegate_3(global::System.IntPtr cPtr);
    /// <exclude/>
    /// <summary>
    /// This should be used only to define callbacks needed for derived classes in C#.
    /// </summary>
    public delegate bool ModelTreeDelegate_4(global::System.IntPtr cPtr);
    /// <exclude/>
    /// <summary>
    /// This should be used only to define callbacks needed for derived classes in C#.
    /// </summary>
    public delegate void ModelTreeDelegate_5(global::System.IntPtr cPtr);
    /// <summary>
    /// Kept per instance so each registered callback stays reachable while the tree lives.
    /// </summary>
    private ModelTreeDelegate_0 hpsDelegate0 = null;
    private ModelTreeDelegate_1 hpsDelegate1 = null;
    private ModelTreeDelegate_2 hpsDelegate2 = null;
    private ModelTreeDelegate_3 hpsDelegate3 = null;
    private ModelTreeDelegate_4 hpsDelegate4 = null;
    private ModelTreeDelegate_5 hpsDelegate5 = null;
  /// <exclude/>
  /// <summary>
  /// This should only be used as a type for declaring a variable containing a lambda, delegate, pointer to function, or
  /// equivalent to be passed in to the destructor of a Net class inheriting from an ObjectScope Director.
  /// </summary>
  public delegate void DtorDelegate(System.IntPtr cPtr);
  /// <summary>
  /// Same cache scheme as ModelTreeItem, kept separately for trees with its own lock and
  /// dictionaries.
  /// </summary>
  protected static System.Threading.ReaderWriterLockSlim mapLock = new System.Threading.ReaderWriterLockSlim(System.Threading.LockRecursionPolicy.SupportsRecursion);
  protected static System.Collections.Generic.Dictionary<System.IntPtr, HCA.ModelTree> cachedObjects = new System.Collections.Generic.Dictionary<System.IntPtr, HCA.ModelTree>();
  protected static System.Collections.Generic.Dictionary<System.IntPtr, System.WeakReference> cachedWeakRefs = new System.Collections.Generic.Dictionary<System.IntPtr, System.WeakReference>();
  /// <summary>
  /// Resolves a native shared pointer to a cached tree when one exists. Otherwise it builds a new
  /// ModelTree wrapper and points its cptr at the pointer found inside the holder.
  /// </summary>
  internal static HCA.ModelTree GetObjectFromSharedPtr(System.IntPtr refSptr) {
    HCA.ModelTree obj = null;
    global::System.IntPtr cPtr = HPS_pinvoke_hps_sprk_hca.HPS_HCA_ModelTree_sharedPtrGet(refSptr);
      obj = FindCachedObject(cPtr);
    if (obj == null)
  {
      HCA.ModelTree unkPtrObj = new HCA.ModelTree();
      unkPtrObj.cptr = new System.Runtime.InteropServices.HandleRef(unkPtrObj, cPtr);
      obj = unkPtrObj;
      HPS_pinvoke_hps_sprk_hca.HPS_HCA_ModelTree_rentalPtrSet(obj.sptr.Handle, refSptr);
    }
      return obj;
  }
  /// <summary>
  /// Strong entries are checked first, then weak ones, and a collected weak target yields null.
  /// </summary>
  internal static HCA.ModelTree FindCachedObject(System.IntPtr cptr) {
    HCA.ModelTree foundObj = null;
    mapLock.EnterReadLock();
    try
    {
      cachedObjects.TryGetValue(cptr, out foundObj);
      if(foundObj == null)
      {
        System.WeakReference weakRefObj = null;
        cachedWeakRefs.TryGetValue(cptr, out weakRefObj);
        if(weakRefObj != null)
          foundObj = weakRefObj.Target as HCA.ModelTree;
      }
    }
    finally
    {
      mapLock.ExitReadLock();
    }
      return foundObj;
  }
  internal static HCA.ModelTree FindCachedObject(HCA.ModelTree obj) {
    HCA.ModelTree foundObj = FindCachedObject(obj.cptr.Handle);
      if(foundObj == null)
        return obj;
      return foundObj;
  }
  /// <summary>
  /// Falls back to a plain ModelTree wrapper over the raw pointer, which is not stored in the
  /// cache.
  /// </summary>
  internal static HCA.ModelTree NewCachedObject(System.IntPtr cPtr, bool cMemoryOwn) {
    HCA.ModelTree foundObj = FindCachedObject(cPtr);
    if(foundObj == null)
    {
      foundObj = new HCA.ModelTree(cPtr, cMemoryOwn);
    }
    return foundObj;
  }
  /// <summary>
  /// Replaces any existing entry for the same pointer. The public constructors use the weak form.
  /// </summary>
  internal static void StoreCachedObject(ModelTree obj, bool store_full_ref) {
    mapLock.EnterWriteLock();
    try
    {
      if(store_full_ref)
        cachedObjects[obj.cptr.Handle] = obj;
      else
        cachedWeakRefs[obj.cptr.Handle] = new System.WeakReference(obj);
    }
    finally
    {
      mapLock.ExitWriteLock();
    }
  }
  internal static void StoreCachedObjects(ModelTree[] objs, bool store_full_ref) {
    foreach(ModelTree obj in objs)
      StoreCachedObject(obj, store_full_ref);
  }
    public delegate void RemoveCacheItemDelegate(System.IntPtr cPtr);
    /// <summary>
    /// Static, so the delegate given to native code stays reachable for as long as the type is
    /// loaded.
    /// </summary>
    static RemoveCacheItemDelegate removeCacheItemDelegate = RemoveCachedObject;

  [MonoPInvokeCallback(typeof(HCA.ModelTree.RemoveCacheItemDelegate))]
  internal static void RemoveCachedObject(System.IntPtr cPtr) {
    mapLock.EnterWriteLock();
    try
    {
      if(!cachedObjects.Remove(cPtr))
        cachedWeakRefs.Remove(cPtr);
    }
    finally
    {
      mapLock.ExitWriteLock();
    }
  }
  internal static void RemoveCachedObject(ModelTree obj) {
    RemoveCachedObject(obj.cptr.Handle);
  }
  internal static void RemoveCachedObjects(System.IntPtr[] arr) {
    foreach(System.IntPtr p in arr)
      RemoveCachedObject(p);
  }
  internal static void RemoveCachedObjects(ModelTree[] arr) {
    foreach(ModelTree obj in arr)
      RemoveCachedObject(obj);
  }
/// <summary>
/// Kinds of tree item, numbered None = 0, Model = 1 and Node = 2 by the implicit increments.
/// </summary>
public enum ItemType : int {
    None = 0,
    Model,
    Node,
  }
  

    /// <summary>
    /// Exposes the shared-pointer handle that ModelTreeItem's constructors pass to native code.
    /// </summary>
    internal static global::System.Runtime.InteropServices.HandleRef getSPtr(ModelTree obj) {
      return obj.sptr;
    }

    internal static void setSPtr(ModelTree obj, global::System.Runtime.InteropServices.HandleRef newSptr) {
      obj.sptr = newSptr;
    }

    /// <summary>
    /// Binds a raw pointer only; sptr stays zero, so deleteCptr releases nothing for such a
    /// wrapper.
    /// </summary>
    internal ModelTree(global::System.IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {
  }

    /// <summary>
    /// Releases the shared pointer and zeroes sptr, so repeated calls do nothing.
    /// </summary>
    protected internal override void deleteCptr() {
      if(sptr.Handle != global::System.IntPtr.Zero)
      {
        HPS_pinvoke_hps_sprk_hca.HPS_HCA_ModelTree_delete(sptr);
      sptr = new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
      }
    }

    ~ModelTree() {
      this.Dispose();
    }

    /// <summary>
    /// Deletes when owned and zeroes cptr before Sprocket's Dispose runs.
    /// </summary>
    public override void Dispose() {
      lock(this) {
        if(cptr.Handle != global::System.IntPtr.Zero) {
          if(cMemOwn) {
            cMemOwn = false;
            deleteCptr();
          }
          cptr = new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
        }
        global::System.GC.SuppressFinalize(this);
        base.Dispose();
      }
    }
    /// <summary>
    /// Creates the tree inside a native shared pointer, fills cptr from rentalPtrGet and sptr from
    /// the holder, takes ownership and registers callbacks.
    /// </summary>
    public ModelTree() : this(global::System.IntPtr.Zero, false) {
      global::System.IntPtr shPtr = HPS_pinvoke_hps_sprk_hca.HPS_HCA_ModelTree_ModelTree_0(false);
      if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
      global::System.IntPtr ptr = HPS_pinvoke_hps_sprk_hca.HPS_HCA_ModelTree_rentalPtrGet(shPtr);
        cptr = new global::System.Runtime.InteropServices.HandleRef(this, ptr);
        sptr = new global::System.Runtime.InteropServices.HandleRef(this, shPtr);
         cMemOwn = true;
      DirectorConnect();
    if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
      // Runs only if no error is pending, so a tree that failed to build is not cached.
      StoreCachedObject(this, false);
    }

    /// <summary>
    /// Binds the new tree to a canvas and an HCA.Model, both passed by raw handle.
    /// </summary>
    public ModelTree(global::HPS.Canvas in_canvas, HCA.Model hca_model) : this(global::System.IntPtr.Zero, false) {
      global::System.IntPtr shPtr = HPS_pinvoke_hps_sprk_hca.HPS_HCA_ModelTree_ModelTree_1(global::HPS.Canvas.getCPtr(in_canvas), HCA.Model.getCPtr(hca_model), false);
    if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
      global::System.IntPtr ptr = HPS_pinvoke_hps_sprk_hca.HPS_HCA_ModelTree_rentalPtrGet(shPtr);
        cptr = new global::System.Runtime.InteropServices.HandleRef(this, ptr);
        sptr = new global::System.Runtime.InteropServices.HandleRef(this, shPtr);
         cMemOwn = true;
      DirectorConnect();
    if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
      StoreCachedObject(this, false);
    }

    /// <summary>
    /// Copies in_that into a new native tree. A null argument returns before anything is created or
    /// cached.
    /// </summary>
    public ModelTree(HCA.ModelTree in_that) : this(global::System.IntPtr.Zero, false) {
      if(in_that == null) {
        return;
      }
      global::System.IntPtr shPtr = HPS_pinvoke_hps_sprk_hca.HPS_HCA_ModelTree_ModelTree_2(HCA.ModelTree.getCPtr(in_that), false);
    if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
      global::System.IntPtr ptr = HPS_pinvoke_hps_sprk_hca.HPS_HCA_ModelTree_rentalPtrGet(shPtr);
        cptr = new global::System.Runtime.InteropServices.HandleRef(this, ptr);
        sptr = new global::System.Runtime.InteropServices.HandleRef(this, shPtr);
         cMemOwn = true;
      DirectorConnect();
    if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
      StoreCachedObject(this, false);
    }


    /// <summary>
    /// Subclass instances use ExplicitObjectType so that a base call from an override does not loop
    /// back through Director0.
    /// </summary>
    public override global::HPS.Type ObjectType() {
      global::HPS.Type tmpRet;
      if(this.GetType() == typeof(HCA.ModelTree))
        tmpRet = HPS_pinvoke_hps_sprk_hca.HPS_HCA_ModelTree_ObjectType(cptr);
      else
        tmpRet = HPS_pinvoke_hps_sprk_hca.HPS_HCA_ModelTree_ExplicitObjectType(cptr);
     if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
      return tmpRet;
    }


    /// <summary>
    /// Copies in_that's native state into this tree, with the Explicit path for subclass instances.
    /// </summary>
    public virtual void Assign(HCA.ModelTree in_that) {
      if(this.GetType() == typeof(HCA.ModelTree))
        HPS_pinvoke_hps_sprk_hca.HPS_HCA_ModelTree_Assign(cptr, HCA.ModelTree.getCPtr(in_that));
      else
        HPS_pinvoke_hps_sprk_hca.HPS_HCA_ModelTree_ExplicitAssign(cptr, HCA.ModelTree.getCPtr(in_that));
     if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
    }

    public override bool Equals(object obj) {
      if(obj == null) {
        return false;
      }
      HCA.ModelTree p = obj as HCA.ModelTree;
      if((System.Object)p == null) {
        return false;
      }
      return Equals(p);
    }
    /// <summary>
    /// Settles nulls and identical references before the native comparison.
    /// </summary>
    public static bool operator == (HCA.ModelTree a, HCA.ModelTree b) {
      if(ReferenceEquals(a,b)) {
        return true;
      }
      if(((object)a == null) || ((object)b == null)) {
        return false;
      }
      return a.Equals(b);
    }
    public static bool operator != (HCA.ModelTree a, HCA.ModelTree b) {
      return !(a == b);
    }
    /// <summary>
    /// Same id-mixing steps as the other wrappers' GetHashCode.
    /// </summary>
    public override int GetHashCode() {
      int hash = this.GetInstanceID().GetHashCode();
      hash = (hash ^ 61) ^ (hash >> 16);
      hash += hash << 3;
      hash ^= hash >> 4;
      hash *= 0x27d4eb2d;
      // This avalanches the bits
      hash ^= hash >> 15;
      return hash;
    }
    public bool Equals(HCA.ModelTree in_that) {
      bool tmpRet = HPS_pinvoke_hps_sprk_hca.HPS_HCA_ModelTree_Equals(cptr, HCA.ModelTree.getCPtr(in_that));
     if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
      return tmpRet;
    }

    /// <summary>
    /// Caches the root strongly before handing its shared pointer to native code, so its overrides
    /// remain reachable through Director calls. If native code reports an error, the cache entry is
    /// removed again before the exception is thrown.
    /// </summary>
    public void SetRoot(HCA.ModelTreeItem in_root) {
      HCA.ModelTreeItem.StoreCachedObject(in_root, true);
    HPS_pinvoke_hps_sprk_hca.HPS_HCA_ModelTree_SetRoot(cptr, HCA.ModelTreeItem.getSPtr(in_root));
      if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending)
      {
        HCA.ModelTreeItem.RemoveCachedObject(in_root);
        throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
      }
    }

    /// <summary>
    /// Passes native code an empty item holder to fill and frees the holder on every path. An empty
    /// result gives null, and otherwise the item is resolved through ModelTreeItem's cache, so a
    /// root set with SetRoot comes back as the same subclass instance.
    /// </summary>
    public HCA.ModelTreeItem GetRoot() {
      global::System.IntPtr sptr = HPS_pinvoke_hps_sprk_hca.HPS_HCA_ModelTreeItem_emptySharedPtr();
      HPS_pinvoke_hps_sprk_hca.HPS_HCA_ModelTree_GetRoot(cptr, sptr);
      if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) {
        HPS_pinvoke_hps_sprk_hca.HPS_HCA_ModelTreeItem_deleteSharedPtr(sptr);
        throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
      }
      if (HPS_pinvoke_hps_sprk_hca.HPS_HCA_ModelTreeItem_sharedPtrGet(sptr) == System.IntPtr.Zero) {
        HPS_pinvoke_hps_sprk_hca.HPS_HCA_ModelTreeItem_deleteSharedPtr(sptr);
        return null;
      }
      var tmpRet = HCA.ModelTreeItem.GetObjectFromSharedPtr(sptr);
      HPS_pinvoke_hps_sprk_hca.HPS_HCA_ModelTreeItem_deleteSharedPtr(sptr);

      return tmpRet;
    }

    /// <summary>
    /// Wraps the returned pointer in a new owning HCA.Model.
    /// </summary>
    public HCA.Model GetHCAModel() {
      HCA.Model tmpRet = new HCA.Model(HPS_pinvoke_hps_sprk_hca.HPS_HCA_ModelTree_GetHCAModel(cptr), true);
     if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
      return tmpRet;
    }

    /// <summary>
    /// Wraps the returned pointer in a new owning Canvas.
    /// </summary>
    public global::HPS.Canvas GetCanvas() {
      global::HPS.Canvas tmpRet = new global::HPS.Canvas(HPS_pinvoke_hps_sprk_hca.HPS_HCA_ModelTree_GetCanvas(cptr), true);
     if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
      return tmpRet;
    }

    /// <summary>
    /// Subclass instances use ExplicitFlush, so a base.Flush() call inside an override does not
    /// re-enter Director2.
    /// </summary>
    public virtual void Flush() {
      if(this.GetType() == typeof(HCA.ModelTree))
        HPS_pinvoke_hps_sprk_hca.HPS_HCA_ModelTree_Flush(cptr);
      else
        HPS_pinvoke_hps_sprk_hca.HPS_HCA_ModelTree_ExplicitFlush(cptr);
     if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
    }

    /// <summary>
    /// Parameter-type lists for DirectorConnect's reflection checks: Assign takes a ModelTree, and
    /// the others take no arguments.
    /// </summary>
    private static System.Type[] methodTypes0 = new System.Type[] {};
    private static System.Type[] methodTypes1 = new System.Type[] {typeof(HCA.ModelTree)};
    private static System.Type[] methodTypes2 = new System.Type[] {};
    private static System.Type[] methodTypes3 = new System.Type[] {};
    private static System.Type[] methodTypes4 = new System.Type[] {};
    private static System.Type[] methodTypes5 = new System.Type[] {};
    /// <summary>
    /// Builds delegates for the overridden methods and registers the cache-removal callback for
    /// subclasses. It then hands all delegates to the native tree, with null for methods that are
    /// not overridden.
    /// </summary>
    private void DirectorConnect()
    {
      if(IsUserDerived())
      {
        if(DerivedClassHasMethod("ObjectType", methodTypes0))
          hpsDelegate0 = new ModelTreeDelegate_0(Director0);
        if(DerivedClassHasMethod("Assign", methodTypes1))
          hpsDelegate1 = new ModelTreeDelegate_1(Director1);
        if(DerivedClassHasMethod("Flush", methodTypes2))
          hpsDelegate2 = new ModelTreeDelegate_2(Director2);
        if(DerivedClassHasMethod("Type", methodTypes3))
          hpsDelegate3 = new ModelTreeDelegate_3(Director3);
        if(DerivedClassHasMethod("Empty", methodTypes4))
          hpsDelegate4 = new ModelTreeDelegate_4(Director4);
        if(DerivedClassHasMethod("Reset", methodTypes5))
          hpsDelegate5 = new ModelTreeDelegate_5(Director5);
        HPS_pinvoke_hps_sprk_hca.HPS_HCA_ModelTree_RegisterCacheCallback(removeCacheItemDelegate);
      }

      HPS_pinvoke_hps_sprk_hca.HPS_HCA_ModelTree_RegisterCallbacks(cptr, hpsDelegate0, hpsDelegate1, hpsDelegate2, hpsDelegate3, hpsDelegate4, hpsDelegate5);
    }

    /// <summary>
    /// True only for strict subclasses of ModelTree.
    /// </summary>
    protected virtual bool IsUserDerived()
    {
      return (this.GetType().IsSubclassOf(typeof(ModelTree)));
    }
    /// <summary>
    /// Reports whether the exact overload is declared below ModelTree, meaning a subclass overrides
    /// it.
    /// </summary>
    protected virtual bool DerivedClassHasMethod(string methodName, System.Type[] methodTypes)
    {
      return this.GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.NonPublic, null, methodTypes, null).DeclaringType.IsSubclassOf(typeof (ModelTree));
    }
    /// <summary>
    /// Each Director below finds the managed tree for the native pointer and forwards the call.
    /// </summary>
    [MonoPInvokeCallback(typeof(ModelTreeDelegate_0))]
    private static global::HPS.Type Director0(global::System.IntPtr cPtr)
    {
      HCA.ModelTree obj = FindCachedObject(cPtr);
      global::HPS.Type tmp = obj.ObjectType();
      return tmp;
    }

    [MonoPInvokeCallback(typeof(ModelTreeDelegate_1))]
    private static void Director1(global::System.IntPtr cPtr, global::System.IntPtr in_that)
    {
      HCA.ModelTree obj = FindCachedObject(cPtr);
      // The argument tree is wrapped without ownership or taken from the cache, so the call never
      // causes it to be deleted.
      obj.Assign(NewCachedObject(in_that, false));
    }

    [MonoPInvokeCallback(typeof(ModelTreeDelegate_2))]
    private static void Director2(global::System.IntPtr cPtr)
    {
      HCA.ModelTree obj = FindCachedObject(cPtr);
      obj.Flush();
    }

    [MonoPInvokeCallback(typeof(ModelTreeDelegate_3))]
    private static global::HPS.Type Director3(global::System.IntPtr cPtr)
    {
      HCA.ModelTree obj = FindCachedObject(cPtr);
      global::HPS.Type tmp = obj.Type();
      return tmp;
    }

    [MonoPInvokeCallback(typeof(ModelTreeDelegate_4))]
    private static bool Director4(global::System.IntPtr cPtr)
    {
      HCA.ModelTree obj = FindCachedObject(cPtr);
      bool tmp = obj.Empty();
      return tmp;
    }

    [MonoPInvokeCallback(typeof(ModelTreeDelegate_5))]
    private static void Director5(global::System.IntPtr cPtr)
    {
      HCA.ModelTree obj = FindCachedObject(cPtr);
      obj.Reset();
    }

    /// <summary>
    /// Supplies the native class id of the non-subclassed ModelTree.
    /// </summary>
    protected internal override System.IntPtr GetNonDirectorClassID()
    {
      return HPS_pinvoke_hps_sprk_hca.HPS_HCA_ModelTree_nondirector_classid();
    }
  }


  /// <summary>
  /// Query and display handle for an imported model, addressed by node id. Node names, children,
  /// parents and properties are read through Show and Retrieve calls. Show, Hide, Highlight,
  /// Isolate and Zoom act on a given canvas.
  /// </summary>
  public class Model : System.IDisposable {
    protected global::System.Runtime.InteropServices.HandleRef cptr;
    protected bool cMemOwn;

    internal Model(global::System.IntPtr cPtr, bool cMemoryOwn) {
      cMemOwn = cMemoryOwn;
      cptr = new global::System.Runtime.InteropServices.HandleRef(this, cPtr);
    }

    internal void rebind(global::System.IntPtr in_cptr, bool cMemoryOwn) {
      if(cptr.Handle != global::System.IntPtr.Zero && cMemOwn) {
        deleteCptr();
      }
      cMemOwn = cMemoryOwn;
      cptr = new global::System.Runtime.InteropServices.HandleRef(this, in_cptr);
    }

    /// <summary>
    /// Null gives a zero handle. takeCMemoryOwn true moves the delete responsibility to the
    /// receiver of the handle.
    /// </summary>
    internal static global::System.Runtime.InteropServices.HandleRef getCPtr(HCA.Model obj, bool takeCMemoryOwn = false) {
      if (obj != null) {
        if(takeCMemoryOwn) {
          obj.cMemOwn = false;
        }
        return obj.cptr;
      } else {
        return new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
      }
    }

    protected internal virtual void deleteCptr() {
      HPS_pinvoke_hps_sprk_hca.HPS_HCA_Model_delete(cptr);
    }

    ~Model() {
      Dispose();
    }

    /// <summary>
    /// Deletes an owned model once, zeroes the handle and suppresses finalization.
    /// </summary>
    public virtual void Dispose() {
      lock(this) {
        if(cptr.Handle != global::System.IntPtr.Zero) {
          if(cMemOwn) {
            cMemOwn = false;
            deleteCptr();
          }
          cptr = new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
        }
        global::System.GC.SuppressFinalize(this);
      }
    }
    /// <summary>
    /// Creates a new native model and adopts it with ownership.
    /// </summary>
    public Model() : this(global::System.IntPtr.Zero, false) {
      global::System.IntPtr rptr = HPS_pinvoke_hps_sprk_hca.HPS_HCA_Model_Model_0();
      rebind(rptr, true);
    if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
    }

    /// <summary>
    /// Builds an HCA.Model from an HPS.Model. A null argument leaves the wrapper unbound.
    /// </summary>
    public Model(global::HPS.Model in_model) : this(global::System.IntPtr.Zero, false) {
      if(in_model == null) {
        return;
      }
      global::System.IntPtr rptr = HPS_pinvoke_hps_sprk_hca.HPS_HCA_Model_Model_1(global::HPS.Model.getCPtr(in_model));
      rebind(rptr, true);
    if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
    }

    /// <summary>
    /// Copies another HCA.Model into a new owned native object.
    /// </summary>
    public Model(HCA.Model that) : this(global::System.IntPtr.Zero, false) {
      if(that == null) {
        return;
      }
      global::System.IntPtr rptr = HPS_pinvoke_hps_sprk_hca.HPS_HCA_Model_Model_2(HCA.Model.getCPtr(that));
      rebind(rptr, true);
    if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
    }


    public override bool Equals(object obj) {
      if(obj == null) {
        return false;
      }
      HCA.Model p = obj as HCA.Model;
      if((System.Object)p == null) {
        return false;
      }
      return Equals(p);
    }
    /// <summary>
    /// Nulls and identical references are settled without a native call.
    /// </summary>
    public static bool operator == (HCA.Model a, HCA.Model b) {
      if(ReferenceEquals(a,b)) {
        return true;
      }
      if(((object)a == null) || ((object)b == null)) {
        return false;
      }
      return a.Equals(b);
    }
    public static bool operator != (HCA.Model a, HCA.Model b) {
      return !(a == b);
    }
    /// <summary>
    /// Hashes the native pointer value, so two wrappers over the same pointer hash alike. Once
    /// Dispose zeroes the handle, the hash becomes the hash of zero.
    /// </summary>
    public override int GetHashCode() {
      return cptr.Handle.GetHashCode();
    }
    /// <summary>
    /// Equality is answered natively. A null other is passed as a zero handle.
    /// </summary>
    public bool Equals(HCA.Model other) {
      bool tmpRet = HPS_pinvoke_hps_sprk_hca.HPS_HCA_Model_Equals(cptr, HCA.Model.getCPtr(other));
     if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
      return tmpRet;
    }

    public bool Empty() {
      bool tmpRet = HPS_pinvoke_hps_sprk_hca.HPS_HCA_Model_Empty(cptr);
     if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
      return tmpRet;
    }

    /// <summary>
    /// Writes the root node id into out_node_id and returns the native success flag.
    /// </summary>
    public bool ShowRootNode(out long out_node_id) {
      bool tmpRet = HPS_pinvoke_hps_sprk_hca.HPS_HCA_Model_ShowRootNode(cptr, out out_node_id);
     if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
      return tmpRet;
    }

    /// <summary>
    /// The returned name buffer is copied into a managed string and released through
    /// InternalString.
    /// </summary>
    public bool ShowNodeName(long in_node_id, out string out_name) {
      global::System.IntPtr _out_name;
      bool tmpRet = HPS_pinvoke_hps_sprk_hca.HPS_HCA_Model_ShowNodeName(cptr, in_node_id, out _out_name);
      if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
      var tmp_out_name = new InternalString(_out_name, true);
      out_name = tmp_out_name.ToString();
      tmp_out_name.Dispose();
      return tmpRet;
    }

    /// <summary>
    /// Native code returns an array handle. Int64Array with ownership true copies it into out_ids
    /// and releases the native array on Dispose.
    /// </summary>
    public bool ShowNodeChildren(long in_node_id, out long[] out_ids) {
      global::System.IntPtr _out_ids;
      bool tmpRet = HPS_pinvoke_hps_sprk_hca.HPS_HCA_Model_ShowNodeChildren(cptr, in_node_id, out _out_ids);
      if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
      var tmp_out_ids = new Int64Array(_out_ids, true);
      tmp_out_ids.ShowArray(out out_ids);
      tmp_out_ids.Dispose();
      return tmpRet;
    }

    public bool ShowNodeParent(long in_node_id, out long out_parent_id) {
      bool tmpRet = HPS_pinvoke_hps_sprk_hca.HPS_HCA_Model_ShowNodeParent(cptr, in_node_id, out out_parent_id);
     if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
      return tmpRet;
    }

    /// <summary>
    /// Returns a uint request id that RetrieveNodeProperties takes to collect the properties of
    /// in_node_id.
    /// </summary>
    public bool RequestNodeProperties(long in_node_id, out uint out_request_id) {
      bool tmpRet = HPS_pinvoke_hps_sprk_hca.HPS_HCA_Model_RequestNodeProperties(cptr, in_node_id, out out_request_id);
     if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
      return tmpRet;
    }

    /// <summary>
    /// in_timeout_ms is in milliseconds, so 2000 means two seconds. Keys and values arrive as two
    /// separate UTF-8 array buffers, each copied into a managed string array and released in turn.
    /// </summary>
    public bool RetrieveNodeProperties(uint in_request_id, uint in_timeout_ms, out long out_node_id, out bool out_valid, out string[] out_keys, out string[] out_values) {
      global::System.IntPtr _out_keys;
      global::System.IntPtr _out_values;
      bool tmpRet = HPS_pinvoke_hps_sprk_hca.HPS_HCA_Model_RetrieveNodeProperties(cptr, in_request_id, in_timeout_ms, out out_node_id, out out_valid, out _out_keys, out _out_values);
      if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
      var tmp_out_keys = new UTF8Array(_out_keys, true);
      tmp_out_keys.ShowArray(out out_keys);
      tmp_out_keys.Dispose();
      var tmp_out_values = new UTF8Array(_out_values, true);
      tmp_out_values.ShowArray(out out_values);
      tmp_out_values.Dispose();
      return tmpRet;
    }

    /// <summary>
    /// Maps a key path to the node id it leads to, written into out_node_id.
    /// </summary>
    public bool ShowNodeFromKeyPath(global::HPS.KeyPath in_key_path, out long out_node_id) {
      bool tmpRet = HPS_pinvoke_hps_sprk_hca.HPS_HCA_Model_ShowNodeFromKeyPath(cptr, global::HPS.KeyPath.getCPtr(in_key_path), out out_node_id);
     if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
      return tmpRet;
    }

    /// <summary>
    /// Shows node in_node_id on the given canvas.
    /// </summary>
    public void Show(global::HPS.Canvas in_canvas, long in_node_id) {
      HPS_pinvoke_hps_sprk_hca.HPS_HCA_Model_Show(cptr, global::HPS.Canvas.getCPtr(in_canvas), in_node_id);
      if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
    }

    public void Hide(global::HPS.Canvas in_canvas, long in_node_id) {
      HPS_pinvoke_hps_sprk_hca.HPS_HCA_Model_Hide(cptr, global::HPS.Canvas.getCPtr(in_canvas), in_node_id);
      if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
    }

    public void Unhighlight(global::HPS.Canvas in_canvas, long in_node_id) {
      HPS_pinvoke_hps_sprk_hca.HPS_HCA_Model_Unhighlight(cptr, global::HPS.Canvas.getCPtr(in_canvas), in_node_id);
      if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
    }

    /// <summary>
    /// Highlights one node with the given options. The options kit stays owned by the caller.
    /// </summary>
    public void Highlight(global::HPS.Canvas in_canvas, global::HPS.HighlightOptionsKit in_highlight_options, long in_node_id) {
      HPS_pinvoke_hps_sprk_hca.HPS_HCA_Model_Highlight_0(cptr, global::HPS.Canvas.getCPtr(in_canvas), global::HPS.HighlightOptionsKit.getCPtr(in_highlight_options), in_node_id);
      if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
    }

    /// <summary>
    /// Pins in_node_ids for the length of the native call, so the garbage collector cannot move the
    /// array while native code reads it. An empty array pins to a null pointer with a count of 0.
    /// </summary>
    public void Highlight(global::HPS.Canvas in_canvas, global::HPS.HighlightOptionsKit in_highlight_options, long[] in_node_ids) {
unsafe
{
    fixed (long* p_in_node_ids = in_node_ids)
    {
      HPS_pinvoke_hps_sprk_hca.HPS_HCA_Model_Highlight_1(cptr, global::HPS.Canvas.getCPtr(in_canvas), global::HPS.HighlightOptionsKit.getCPtr(in_highlight_options), new global::System.IntPtr(p_in_node_ids), in_node_ids.Length);
      if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
    }
}
    }

    /// <summary>
    /// Isolates node in_node_id on the given canvas.
    /// </summary>
    public void Isolate(global::HPS.Canvas in_canvas, long in_node_id) {
      HPS_pinvoke_hps_sprk_hca.HPS_HCA_Model_Isolate(cptr, global::HPS.Canvas.getCPtr(in_canvas), in_node_id);
      if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
    }

    /// <summary>
    /// Zooms the canvas to node in_node_id.
    /// </summary>
    public void Zoom(global::HPS.Canvas in_canvas, long in_node_id) {
      HPS_pinvoke_hps_sprk_hca.HPS_HCA_Model_Zoom(cptr, global::HPS.Canvas.getCPtr(in_canvas), in_node_id);
      if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
    }

    /// <summary>
    /// Shows every node of the model on the given canvas.
    /// </summary>
    public void ShowAll(global::HPS.Canvas in_canvas) {
      HPS_pinvoke_hps_sprk_hca.HPS_HCA_Model_ShowAll(cptr, global::HPS.Canvas.getCPtr(in_canvas));
      if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
    }

    /// <summary>
    /// Reports whether node in_node_id is hidden.
    /// </summary>
    public bool IsHidden(long in_node_id) {
      bool tmpRet = HPS_pinvoke_hps_sprk_hca.HPS_HCA_Model_IsHidden(cptr, in_node_id);
     if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
      return tmpRet;
    }

    public bool IsHighlighted(long in_node_id) {
      bool tmpRet = HPS_pinvoke_hps_sprk_hca.HPS_HCA_Model_IsHighlighted(cptr, in_node_id);
     if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
      return tmpRet;
    }

    /// <summary>
    /// Native hook with no arguments, passed straight through to the model.
    /// </summary>
    public void OnHighlightUnhighlight() {
      HPS_pinvoke_hps_sprk_hca.HPS_HCA_Model_OnHighlightUnhighlight(cptr);
      if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
    }

    /// <summary>
    /// Removes every highlight this model placed on the given canvas.
    /// </summary>
    public void UnhighlightAll(global::HPS.Canvas in_canvas) {
      HPS_pinvoke_hps_sprk_hca.HPS_HCA_Model_UnhighlightAll(cptr, global::HPS.Canvas.getCPtr(in_canvas));
      if (HPS_pinvoke_hps_sprk_hca.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_hca.HPSPendingException.Get();
    }
  }



  /// <summary>
  /// Value pair of two uint keys, compared field by field.
  /// </summary>
  public struct InstanceInc {
    public uint inclusion_key;
    public uint instance_key;

    /// <summary>
    /// Both operators defer to Equals, so == and != always agree with it.
    /// </summary>
    public static bool operator == (InstanceInc p1, InstanceInc p2)
    {
      return p1.Equals(p2);
    }
    public static bool operator != (InstanceInc p1, InstanceInc p2)
    {
      return !p1.Equals(p2);
    }


    /// <summary>
    /// Requires the exact runtime type InstanceInc rather than any compatible type, so only a boxed
    /// InstanceInc can compare equal.
    /// </summary>
    public override bool Equals(System.Object obj)
    {
      if(obj == null || obj.GetType() != typeof(InstanceInc))
      {
        return false;
      }
      return this.Equals((InstanceInc)obj);
    }
    public bool Equals(InstanceInc p)
    {
      if ((object)p == null)
      {
        return false;
      }
      // Equal only when both keys match. For example, (1, 2) and (2, 1) differ even though they
      // share a hash code.
      return inclusion_key == p.inclusion_key && instance_key == p.instance_key;
    }
    public override int GetHashCode()
    {
      // The uint sum wraps in the default unchecked context before the cast. (3, 4) and (4, 3)
      // both give 7, and (4294967295, 1) wraps to 0. Pairs with equal sums collide, and Equals
      // tells them apart.
      return (int)(inclusion_key + instance_key);
    }
  }


  }
}

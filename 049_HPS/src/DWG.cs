/*
 * Holds the DWG-specific wrappers around native objects (layouts, components, layers, CAD models
 * and a static factory) as well as the outer DWG handle. Every class follows one pattern: a native
 * pointer with an ownership flag, and an internal constructor that adopts a pointer as is. Public
 * constructors ask the native side for a new, copied or converted object and take ownership
 * through rebind, and Dispose frees the pointer at most once. Callers get objects mainly from the
 * Factory methods, or from a CADModel, which hands out its default view and its layouts. After
 * each native call, any pending native error is rethrown as a managed exception.
 */
using System;
using System.Runtime.InteropServices;

namespace HPS {

public partial class DWG : IDisposable {
  /// <summary>
  /// The native pointer is paired with this wrapper, so the runtime keeps the wrapper alive for the
  /// length of any P/Invoke call that takes it.
  /// </summary>
  protected HandleRef cptr;
  /// <summary>
  /// Whether this wrapper frees the native object. It is false for borrowed pointers, after
  /// disposal, and once getCPtr has handed ownership off.
  /// </summary>
  protected bool cMemOwn;

  /// <summary>
  /// Makes no native call, so a zero cPtr gives an empty wrapper, and cMemoryOwn decides whether
  /// Dispose will ever free it.
  /// </summary>
  internal DWG(IntPtr cPtr, bool cMemoryOwn) {
    cMemOwn = cMemoryOwn;
    cptr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Frees the old pointer only if it was owned, so rebinding a borrowed or empty wrapper frees
  /// nothing. The public constructors start from a zero pointer, so their rebind only installs the
  /// new object.
  /// </summary>
  internal void rebind(IntPtr in_cptr, bool cMemoryOwn) {
    if (cptr.Handle != IntPtr.Zero && cMemOwn) {
      deleteCptr();
    }
    cMemOwn = cMemoryOwn;
    cptr = new HandleRef(this, in_cptr);
  }

  /// <summary>
  /// Returns the raw handle for a native call. With takeCMemoryOwn set, the wrapper stops owning
  /// the object and will no longer free it. A null object yields a zero handle, which is marshalled
  /// as a null pointer.
  /// </summary>
  internal static HandleRef getCPtr(DWG obj, bool takeCMemoryOwn = false) {
    if (obj != null) {
      if (takeCMemoryOwn) {
        obj.cMemOwn = false;
      }
      return obj.cptr;
    } else {
      return new HandleRef(null, IntPtr.Zero);
    }
  }

  /// <summary>
  /// Virtual, so Dispose and rebind free the object through the most-derived native delete
  /// function.
  /// </summary>
  protected internal virtual void deleteCptr() {
    HPS_pinvoke_hps_sprk_dwg.HPS_DWG_delete(cptr);
  }

  /// <summary>
  /// The finalizer goes through Dispose, which frees the object only if it is still owned.
  /// </summary>
  ~DWG() {
    Dispose();
  }
  /// <summary>
  /// The lock serialises an explicit Dispose with the finalizer. The flag is cleared before the
  /// delete and the handle zeroed after it, so a second call sees a zero handle and does nothing.
  /// SuppressFinalize runs even on an already-empty wrapper.
  /// </summary>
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
  /// Copy constructor. A null source leaves an empty, non-owning wrapper. rebind runs before the
  /// error check, so the new pointer is already held, and owned, if an exception is thrown.
  /// </summary>
  public DWG(DWG in_that) : this(IntPtr.Zero, false) {
    if (in_that == null) {
      return;
    }
    IntPtr ret_val = HPS_pinvoke_hps_sprk_dwg.HPS_DWG_DWG(DWG.getCPtr(in_that));
    rebind(ret_val, true);
    if (HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Pending) {
      throw HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Get();
    }
  }

  /// <summary>
  /// Layout wrapper over Capture. It adds its own native delete, a type query and the DWG object
  /// ID.
  /// </summary>
  public class Layout : Capture {
    internal Layout(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {

    }

    protected internal override void deleteCptr() {
      HPS_pinvoke_hps_sprk_dwg.HPS_DWG_Layout_delete(cptr);
    }

    ~Layout() {
      Dispose();
    }
    /// <summary>
    /// Frees the native layout through this class's delete function and zeroes the handle. Only
    /// after that does it chain to base.Dispose.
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
    /// Asks the native side for a default layout and takes ownership of it.
    /// </summary>
    public Layout() : this(IntPtr.Zero, false) {
      IntPtr ret_val = HPS_pinvoke_hps_sprk_dwg.HPS_DWG_Layout_Layout_0();
      rebind(ret_val, true);
      if (HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Pending) {
        throw HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Get();
      }
    }

    /// <summary>
    /// Converts a general component through its own native entry point. The Capture and Layout
    /// overloads below work the same way, and each leaves an empty, non-owning wrapper when given
    /// null.
    /// </summary>
    public Layout(HPS.Component in_that) : this(IntPtr.Zero, false) {
      if (in_that == null) {
        return;
      }
      IntPtr ret_val = HPS_pinvoke_hps_sprk_dwg.HPS_DWG_Layout_Layout_1(HPS.Component.getCPtr(in_that));
      rebind(ret_val, true);
      if (HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Pending) {
        throw HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Get();
      }
    }

    public Layout(Capture in_that) : this(IntPtr.Zero, false) {
      if (in_that == null) {
        return;
      }
      IntPtr ret_val = HPS_pinvoke_hps_sprk_dwg.HPS_DWG_Layout_Layout_2(Capture.getCPtr(in_that));
      rebind(ret_val, true);
      if (HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Pending) {
        throw HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Get();
      }
    }

    public Layout(DWG.Layout in_that) : this(IntPtr.Zero, false) {
      if (in_that == null) {
        return;
      }
      IntPtr ret_val = HPS_pinvoke_hps_sprk_dwg.HPS_DWG_Layout_Layout_3(DWG.Layout.getCPtr(in_that));
      rebind(ret_val, true);
      if (HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Pending) {
        throw HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Get();
      }
    }

    /// <summary>
    /// Reports the native object's own type, which can be used to check what a converted wrapper
    /// actually refers to.
    /// </summary>
    public override HPS.Type ObjectType() {
      HPS.Type ret_val = HPS_pinvoke_hps_sprk_dwg.HPS_DWG_Layout_ObjectType(cptr);
      if (HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Pending) {
        throw HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Get();
      }
      return ret_val;
    }

    /// <summary>
    /// Returns the native object ID as a bare IntPtr. No wrapper is created, so nothing here tracks
    /// or frees it.
    /// </summary>
    public IntPtr GetDWGObjectID() {
      IntPtr ret_val = HPS_pinvoke_hps_sprk_dwg.HPS_DWG_Layout_GetDWGObjectID(cptr);
      if (HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Pending) {
        throw HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Get();
      }
      return ret_val;
    }

  }

  /// <summary>
  /// General DWG component wrapper over HPS.Component, and the base of Layer.
  /// </summary>
  public class Component : HPS.Component {
    internal Component(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {

    }

    protected internal override void deleteCptr() {
      HPS_pinvoke_hps_sprk_dwg.HPS_DWG_Component_delete(cptr);
    }

    ~Component() {
      Dispose();
    }
    /// <summary>
    /// Same release order as Layout: its own native delete, then a zeroed handle, then
    /// base.Dispose.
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
    /// Asks the native side for a default component and owns the result.
    /// </summary>
    public Component() : this(IntPtr.Zero, false) {
      IntPtr ret_val = HPS_pinvoke_hps_sprk_dwg.HPS_DWG_Component_Component_0();
      rebind(ret_val, true);
      if (HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Pending) {
        throw HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Get();
      }
    }

    /// <summary>
    /// Converts a general HPS.Component, and the next overload copies a DWG.Component. Each uses a
    /// separate native entry point, and a null argument gives an empty wrapper.
    /// </summary>
    public Component(HPS.Component in_that) : this(IntPtr.Zero, false) {
      if (in_that == null) {
        return;
      }
      IntPtr ret_val = HPS_pinvoke_hps_sprk_dwg.HPS_DWG_Component_Component_1(HPS.Component.getCPtr(in_that));
      rebind(ret_val, true);
      if (HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Pending) {
        throw HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Get();
      }
    }

    public Component(DWG.Component in_that) : this(IntPtr.Zero, false) {
      if (in_that == null) {
        return;
      }
      IntPtr ret_val = HPS_pinvoke_hps_sprk_dwg.HPS_DWG_Component_Component_2(DWG.Component.getCPtr(in_that));
      rebind(ret_val, true);
      if (HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Pending) {
        throw HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Get();
      }
    }

    public override HPS.Type ObjectType() {
      HPS.Type ret_val = HPS_pinvoke_hps_sprk_dwg.HPS_DWG_Component_ObjectType(cptr);
      if (HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Pending) {
        throw HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Get();
      }
      return ret_val;
    }

    /// <summary>
    /// Returns the raw DWG object ID with no ownership attached.
    /// </summary>
    public IntPtr GetDWGObjectID() {
      IntPtr ret_val = HPS_pinvoke_hps_sprk_dwg.HPS_DWG_Component_GetDWGObjectID(cptr);
      if (HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Pending) {
        throw HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Get();
      }
      return ret_val;
    }

  }

  /// <summary>
  /// Layer wrapper built on DWG.Component. It adds equality, hashing and an on/off state kept on
  /// the native layer.
  /// </summary>
  public class Layer : DWG.Component {
    internal Layer(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {

    }

    protected internal override void deleteCptr() {
      HPS_pinvoke_hps_sprk_dwg.HPS_DWG_Layer_delete(cptr);
    }

    ~Layer() {
      Dispose();
    }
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
    /// The default constructor and the three converting or copying constructors below each take
    /// ownership of what the native side returns. With null input they leave an empty wrapper.
    /// </summary>
    public Layer() : this(IntPtr.Zero, false) {
      IntPtr ret_val = HPS_pinvoke_hps_sprk_dwg.HPS_DWG_Layer_Layer_0();
      rebind(ret_val, true);
      if (HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Pending) {
        throw HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Get();
      }
    }

    public Layer(HPS.Component in_that) : this(IntPtr.Zero, false) {
      if (in_that == null) {
        return;
      }
      IntPtr ret_val = HPS_pinvoke_hps_sprk_dwg.HPS_DWG_Layer_Layer_1(HPS.Component.getCPtr(in_that));
      rebind(ret_val, true);
      if (HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Pending) {
        throw HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Get();
      }
    }

    public Layer(DWG.Component in_that) : this(IntPtr.Zero, false) {
      if (in_that == null) {
        return;
      }
      IntPtr ret_val = HPS_pinvoke_hps_sprk_dwg.HPS_DWG_Layer_Layer_2(DWG.Component.getCPtr(in_that));
      rebind(ret_val, true);
      if (HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Pending) {
        throw HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Get();
      }
    }

    public Layer(DWG.Layer in_layer) : this(IntPtr.Zero, false) {
      if (in_layer == null) {
        return;
      }
      IntPtr ret_val = HPS_pinvoke_hps_sprk_dwg.HPS_DWG_Layer_Layer_3(DWG.Layer.getCPtr(in_layer));
      rebind(ret_val, true);
      if (HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Pending) {
        throw HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Get();
      }
    }

    public override HPS.Type ObjectType() {
      HPS.Type ret_val = HPS_pinvoke_hps_sprk_dwg.HPS_DWG_Layer_ObjectType(cptr);
      if (HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Pending) {
        throw HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Get();
      }
      return ret_val;
    }

    /// <summary>
    /// Returns false for null or for any object that is not a Layer; otherwise the native
    /// comparison in Equals(DWG.Layer) decides.
    /// </summary>
    public override bool Equals(Object obj) {
        if (obj == null)
            return false;
        DWG.Layer op = obj as DWG.Layer;
        // The cast to object makes this a plain null test rather than a call to the overloaded ==
        // operator.
        if ((object)op == null)
            return false;
        return Equals(op);
    }

    /// <summary>
    /// Reference-equal operands, including two nulls, are equal, and exactly one null is unequal.
    /// Any other pair goes to the native comparison.
    /// </summary>
    public static bool operator==(DWG.Layer a, DWG.Layer b) {
        if (Object.ReferenceEquals(a, b))
            return true;
        if (((object)a == null) || ((object)b == null))
            return false;
        return a.Equals(b);
    }

    public static bool operator!=(DWG.Layer a, DWG.Layer b) {
        return !(a == b);
    }

    /// <summary>
    /// Scrambles the hash of GetInstanceID with shifts, xors and a multiply. unchecked lets the
    /// additions and the multiply wrap even under overflow checking, and &gt;&gt; on int keeps the
    /// sign bit. For example, an ID hashing to 0 becomes 61, then 549, then 519 before the
    /// multiply.
    /// </summary>
    public override int GetHashCode() {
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

    /// <summary>
    /// Compares the two native layers. A null in_layer is passed as a zero handle, so the result
    /// for null comes from the native side.
    /// </summary>
    public bool Equals(DWG.Layer in_layer) {
      bool ret_val = HPS_pinvoke_hps_sprk_dwg.HPS_DWG_Layer_Equals(cptr, DWG.Layer.getCPtr(in_layer));
      if (HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Pending) {
        throw HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Get();
      }
      return ret_val;
    }

    /// <summary>
    /// TurnOn and TurnOff change the native layer's on state in place, and IsOn reads that state
    /// back.
    /// </summary>
    public void TurnOn() {
      HPS_pinvoke_hps_sprk_dwg.HPS_DWG_Layer_TurnOn(cptr);
      if (HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Pending) {
        throw HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Get();
      }
    }

    public void TurnOff() {
      HPS_pinvoke_hps_sprk_dwg.HPS_DWG_Layer_TurnOff(cptr);
      if (HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Pending) {
        throw HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Get();
      }
    }

    public bool IsOn() {
      bool ret_val = HPS_pinvoke_hps_sprk_dwg.HPS_DWG_Layer_IsOn(cptr);
      if (HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Pending) {
        throw HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Get();
      }
      return ret_val;
    }

  }

  /// <summary>
  /// DWG CAD model wrapper over HPS.CADModel. It gives access to the default layout view, the
  /// native database pointer and all layouts.
  /// </summary>
  public class CADModel : HPS.CADModel {
    internal CADModel(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {

    }

    protected internal override void deleteCptr() {
      HPS_pinvoke_hps_sprk_dwg.HPS_DWG_CADModel_delete(cptr);
    }

    ~CADModel() {
      Dispose();
    }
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
    /// Asks the native side for a default CAD model and owns it.
    /// </summary>
    public CADModel() : this(IntPtr.Zero, false) {
      IntPtr ret_val = HPS_pinvoke_hps_sprk_dwg.HPS_DWG_CADModel_CADModel_0();
      rebind(ret_val, true);
      if (HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Pending) {
        throw HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Get();
      }
    }

    public CADModel(HPS.Component in_that) : this(IntPtr.Zero, false) {
      if (in_that == null) {
        return;
      }
      IntPtr ret_val = HPS_pinvoke_hps_sprk_dwg.HPS_DWG_CADModel_CADModel_1(HPS.Component.getCPtr(in_that));
      rebind(ret_val, true);
      if (HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Pending) {
        throw HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Get();
      }
    }

    /// <summary>
    /// Conversion from a generic HPS.CADModel uses a native entry point distinct from the
    /// HPS.Component and DWG.CADModel overloads. All three give an empty wrapper for null.
    /// </summary>
    public CADModel(HPS.CADModel in_that) : this(IntPtr.Zero, false) {
      if (in_that == null) {
        return;
      }
      IntPtr ret_val = HPS_pinvoke_hps_sprk_dwg.HPS_DWG_CADModel_CADModel_2(HPS.CADModel.getCPtr(in_that));
      rebind(ret_val, true);
      if (HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Pending) {
        throw HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Get();
      }
    }

    public CADModel(DWG.CADModel in_that) : this(IntPtr.Zero, false) {
      if (in_that == null) {
        return;
      }
      IntPtr ret_val = HPS_pinvoke_hps_sprk_dwg.HPS_DWG_CADModel_CADModel_3(DWG.CADModel.getCPtr(in_that));
      rebind(ret_val, true);
      if (HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Pending) {
        throw HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Get();
      }
    }

    public override HPS.Type ObjectType() {
      HPS.Type ret_val = HPS_pinvoke_hps_sprk_dwg.HPS_DWG_CADModel_ObjectType(cptr);
      if (HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Pending) {
        throw HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Get();
      }
      return ret_val;
    }

    /// <summary>
    /// Returns a new View wrapper that owns the native view handed back by the activation call.
    /// </summary>
    public View ActivateDefaultLayout() {
      View ret_val = new View(HPS_pinvoke_hps_sprk_dwg.HPS_DWG_CADModel_ActivateDefaultLayout(cptr), true);
      if (HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Pending) {
        throw HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Get();
      }
      return ret_val;
    }

    /// <summary>
    /// Returns the native database pointer raw; no wrapper here owns or frees it.
    /// </summary>
    public IntPtr GetDWGDatabase() {
      IntPtr ret_val = HPS_pinvoke_hps_sprk_dwg.HPS_DWG_CADModel_GetDWGDatabase(cptr);
      if (HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Pending) {
        throw HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Get();
      }
      return ret_val;
    }

    /// <summary>
    /// The native call writes a pointer to a native layout array into __array, and the
    /// pending-error check runs before that array is wrapped.
    /// </summary>
    public DWG.Layout[] GetAllLayouts() {
      IntPtr __array;
      HPS_pinvoke_hps_sprk_dwg.HPS_DWG_CADModel_GetAllLayouts(cptr, out __array);
      if (HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Pending) {
        throw HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Get();
      }
      // LayoutArray takes ownership of the native array. ShowArray then fills a managed DWG.Layout
      // array from it.
      LayoutArray in_array = new LayoutArray(__array, true);
      DWG.Layout[] out_array;
      in_array.ShowArray(out out_array);
      // Frees the native array at once instead of leaving it to finalization. out_array is what
      // the caller keeps.
      in_array.Dispose();
      return out_array;
    }

  }

  /// <summary>
  /// Static creators that wrap each new native object with ownership set, so the caller is
  /// responsible for disposing every result.
  /// </summary>
  public class Factory : HPS.Sprocket {
    internal Factory(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {

    }

    protected internal override void deleteCptr() {
      HPS_pinvoke_hps_sprk_dwg.HPS_DWG_Factory_delete(cptr);
    }

    ~Factory() {
      Dispose();
    }
    /// <summary>
    /// Same release order as the other wrappers: its own native delete, a zeroed handle, then
    /// base.Dispose.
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
    /// Creates a component of in_type under in_owner, tied to the given DWG object ID. The overload
    /// below passes no ID and uses a separate native entry point.
    /// </summary>
    public static DWG.Component CreateComponent(HPS.Component in_owner, HPS.Component.ComponentType in_type, System.IntPtr in_object_id) {
      DWG.Component ret_val = new DWG.Component(HPS_pinvoke_hps_sprk_dwg.HPS_DWG_Factory_CreateComponent_0(HPS.Component.getCPtr(in_owner), in_type, in_object_id), true);
      if (HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Pending) {
        throw HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Get();
      }
      return ret_val;
    }

    public static DWG.Component CreateComponent(HPS.Component in_owner, HPS.Component.ComponentType in_type) {
      DWG.Component ret_val = new DWG.Component(HPS_pinvoke_hps_sprk_dwg.HPS_DWG_Factory_CreateComponent_1(HPS.Component.getCPtr(in_owner), in_type), true);
      if (HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Pending) {
        throw HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Get();
      }
      return ret_val;
    }

    /// <summary>
    /// Builds a DWG CAD model on an existing Model. The parameterless overload creates one without
    /// a model argument.
    /// </summary>
    public static DWG.CADModel CreateCADModel(Model in_model) {
      DWG.CADModel ret_val = new DWG.CADModel(HPS_pinvoke_hps_sprk_dwg.HPS_DWG_Factory_CreateCADModel_0(HPS.Model.getCPtr(in_model)), true);
      if (HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Pending) {
        throw HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Get();
      }
      return ret_val;
    }

    public static DWG.CADModel CreateCADModel() {
      DWG.CADModel ret_val = new DWG.CADModel(HPS_pinvoke_hps_sprk_dwg.HPS_DWG_Factory_CreateCADModel_1(), true);
      if (HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Pending) {
        throw HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Get();
      }
      return ret_val;
    }

    /// <summary>
    /// Layout creation mirrors CreateComponent: owner and type, with or without an object ID, each
    /// through its own native function.
    /// </summary>
    public static DWG.Layout CreateLayout(HPS.Component in_owner, HPS.Component.ComponentType in_type, System.IntPtr in_object_id) {
      DWG.Layout ret_val = new DWG.Layout(HPS_pinvoke_hps_sprk_dwg.HPS_DWG_Factory_CreateLayout_0(HPS.Component.getCPtr(in_owner), in_type, in_object_id), true);
      if (HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Pending) {
        throw HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Get();
      }
      return ret_val;
    }

    public static DWG.Layout CreateLayout(HPS.Component in_owner, HPS.Component.ComponentType in_type) {
      DWG.Layout ret_val = new DWG.Layout(HPS_pinvoke_hps_sprk_dwg.HPS_DWG_Factory_CreateLayout_1(HPS.Component.getCPtr(in_owner), in_type), true);
      if (HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Pending) {
        throw HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Get();
      }
      return ret_val;
    }

    /// <summary>
    /// Creates a layer under in_owner, with an object ID here and without one in the next overload.
    /// </summary>
    public static DWG.Layer CreateLayer(HPS.Component in_owner, System.IntPtr in_object_id) {
      DWG.Layer ret_val = new DWG.Layer(HPS_pinvoke_hps_sprk_dwg.HPS_DWG_Factory_CreateLayer_0(HPS.Component.getCPtr(in_owner), in_object_id), true);
      if (HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Pending) {
        throw HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Get();
      }
      return ret_val;
    }

    public static DWG.Layer CreateLayer(HPS.Component in_owner) {
      DWG.Layer ret_val = new DWG.Layer(HPS_pinvoke_hps_sprk_dwg.HPS_DWG_Factory_CreateLayer_1(HPS.Component.getCPtr(in_owner)), true);
      if (HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Pending) {
        throw HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Get();
      }
      return ret_val;
    }

    /// <summary>
    /// Copy constructor. A null source leaves an empty wrapper; otherwise this wrapper owns the
    /// native copy.
    /// </summary>
    public Factory(DWG.Factory in_that) : this(IntPtr.Zero, false) {
      if (in_that == null) {
        return;
      }
      IntPtr ret_val = HPS_pinvoke_hps_sprk_dwg.HPS_DWG_Factory_Factory(DWG.Factory.getCPtr(in_that));
      rebind(ret_val, true);
      if (HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Pending) {
        throw HPS_pinvoke_hps_sprk_dwg.HPSPendingException.Get();
      }
    }

  }

}
}

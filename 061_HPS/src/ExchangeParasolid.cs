/*
 * Wraps native Parasolid import and tessellation objects behind small handle classes. Each wrapper
 * keeps a HandleRef to its native object and a flag saying whether it must free that object, and
 * it frees the object only through Dispose or the finalizer while the flag is set.
 * ExchangeParasolid.File offers static import, reload, tessellate and add-entity calls. These pass
 * other wrappers' handles without taking their ownership, and they wrap each returned native
 * pointer in a new wrapper that owns it. After every native call the code checks
 * HPSPendingException.Pending and throws the stored exception, so each call is paired with that
 * check.
 */
using System;
using System.Runtime.InteropServices;

namespace HPS {

/// <summary>
/// Outer wrapper whose only state is the native handle and its ownership flag; the nested
/// ImportNotifier and File types repeat the same ownership scheme for their own native objects.
/// </summary>
public class ExchangeParasolid : IDisposable {
  /// <summary>
  /// Native pointer paired with this wrapper, so the wrapper stays reachable for the length of a
  /// call that receives it; it is set to a zero handle once released.
  /// </summary>
  protected HandleRef cptr;
  /// <summary>
  /// True when this wrapper is responsible for deleting the native object; Dispose and rebind
  /// consult it before calling deleteCptr.
  /// </summary>
  protected bool cMemOwn;

  /// <summary>
  /// Stores the pointer as given, with no native call; a zero pointer with false ownership is the
  /// empty state the public copy constructor starts from.
  /// </summary>
  internal ExchangeParasolid(IntPtr cPtr, bool cMemoryOwn) {
    cMemOwn = cMemoryOwn;
    cptr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Frees the currently owned native object, if any, before adopting the new pointer, so replacing
  /// an owned handle does not leak it; for example, an owned non-zero handle is deleted, then cptr
  /// becomes in_cptr with the new flag.
  /// </summary>
  internal void rebind(IntPtr in_cptr, bool cMemoryOwn) {
    if (cptr.Handle != IntPtr.Zero && cMemOwn) {
      deleteCptr();
    }
    cMemOwn = cMemoryOwn;
    cptr = new HandleRef(this, in_cptr);
  }

  /// <summary>
  /// Yields the handle to pass into native calls; a null wrapper maps to a zero handle, and
  /// takeCMemoryOwn clears the wrapper's flag so the receiver, not this wrapper, will delete the
  /// object.
  /// </summary>
  internal static HandleRef getCPtr(ExchangeParasolid obj,
      bool takeCMemoryOwn = false) {
    if (obj != null) {
      if (takeCMemoryOwn) {
        obj.cMemOwn = false;
      }
      return obj.cptr;
    }
    else {
      return new HandleRef(null, IntPtr.Zero);
    }
  }

  /// <summary>
  /// Virtual so that derived types can route deletion to their own native delete function; Dispose
  /// and rebind call it only while cMemOwn is true.
  /// </summary>
  protected internal virtual void deleteCptr() {
    HPS_pinvoke_hps_sprk_exchange_parasolid
        .HPS_ExchangeParasolid_delete(cptr);
  }

  /// <summary>
  /// Runs only when Dispose was not called, because Dispose suppresses finalization.
  /// </summary>
  ~ExchangeParasolid() {
    Dispose();
  }

  /// <summary>
  /// The lock serialises disposal on one instance; cMemOwn is cleared before deleteCptr and the
  /// handle is zeroed afterwards, so a second Dispose finds a zero handle and deletes nothing.
  /// </summary>
  public virtual void Dispose() {
    lock (this) {
      if (cptr.Handle != IntPtr.Zero) {
        if (cMemOwn) {
          cMemOwn = false;
          deleteCptr();
        }
        cptr = new HandleRef(null, IntPtr.Zero);
      }

      // Called even when the handle was already zero, so an empty wrapper is never finalized
      // either.
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// Copy constructor: it starts empty and non-owning, stays empty when in_that is null, and
  /// otherwise asks native code for a copy that this wrapper then owns.
  /// </summary>
  public ExchangeParasolid(ExchangeParasolid in_that)
      : this(IntPtr.Zero, false) {
    if (in_that == null) {
      return;
    }
    IntPtr ret = HPS_pinvoke_hps_sprk_exchange_parasolid
                      .HPS_ExchangeParasolid_ExchangeParasolid(
                          getCPtr(in_that, false));
    // Adopts the copy with ownership before the pending-exception check, so the returned pointer
    // is already recorded as owned when the check runs.
    rebind(ret, true);

    if (HPS_pinvoke_hps_sprk_exchange_parasolid.HPSPendingException.Pending) {
      throw HPS_pinvoke_hps_sprk_exchange_parasolid.HPSPendingException.Get();
    }
  }

  /// <summary>
  /// Result object of an import; it inherits its handle and ownership fields from IONotifier and
  /// adds queries for the loaded model and timings.
  /// </summary>
  public class ImportNotifier : IONotifier {
    internal ImportNotifier(IntPtr cPtr, bool cMemoryOwn)
        : base(cPtr, cMemoryOwn) {}
    /// <summary>
    /// Uses the notifier-specific native delete instead of the outer class's delete.
    /// </summary>
    protected internal override void deleteCptr() {
      HPS_pinvoke_hps_sprk_exchange_parasolid
          .HPS_ExchangeParasolid_ImportNotifier_delete(cptr);
    }

    ~ImportNotifier() {
      Dispose();
    }

    /// <summary>
    /// Releases the notifier's native object and then calls base.Dispose; because cptr is inherited
    /// and is already zero at that point, the base call receives a zero handle.
    /// </summary>
    public override void Dispose() {
      lock (this) {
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
    /// Creates a fresh native notifier and takes ownership of it through rebind.
    /// </summary>
    public ImportNotifier() : this(IntPtr.Zero, false) {
      IntPtr ret = HPS_pinvoke_hps_sprk_exchange_parasolid
                        .HPS_ExchangeParasolid_ImportNotifier_ImportNotifier_0();
      rebind(ret, true);

      if (HPS_pinvoke_hps_sprk_exchange_parasolid.HPSPendingException.Pending) {
        throw HPS_pinvoke_hps_sprk_exchange_parasolid.HPSPendingException.Get();
      }
    }
    /// <summary>
    /// Copy from another ImportNotifier; a null argument leaves an empty, non-owning notifier, and
    /// ReferenceEquals bypasses any equality operator.
    /// </summary>
    public ImportNotifier(ExchangeParasolid.ImportNotifier in_that)
        : this(IntPtr.Zero, false) {
      if (ReferenceEquals(in_that, null)) {
        return;
      }
      IntPtr ret = HPS_pinvoke_hps_sprk_exchange_parasolid
                        .HPS_ExchangeParasolid_ImportNotifier_ImportNotifier_1(
                            ExchangeParasolid.ImportNotifier.getCPtr(
                                in_that, false));
      rebind(ret, true);

      if (HPS_pinvoke_hps_sprk_exchange_parasolid.HPSPendingException.Pending) {
        throw HPS_pinvoke_hps_sprk_exchange_parasolid.HPSPendingException.Get();
      }
    }
    /// <summary>
    /// Builds an ImportNotifier from a general IONotifier by a native conversion whose result this
    /// wrapper owns; a null argument leaves it empty.
    /// </summary>
    public ImportNotifier(HPS.IONotifier in_that) : this(IntPtr.Zero, false) {
      if (ReferenceEquals(in_that, null)) {
        return;
      }
      IntPtr ret = HPS_pinvoke_hps_sprk_exchange_parasolid
                        .HPS_ExchangeParasolid_ImportNotifier_ImportNotifier_2(
                            HPS.IONotifier.getCPtr(in_that, false));
      rebind(ret, true);

      if (HPS_pinvoke_hps_sprk_exchange_parasolid.HPSPendingException.Pending) {
        throw HPS_pinvoke_hps_sprk_exchange_parasolid.HPSPendingException.Get();
      }
    }

    /// <summary>
    /// Asks the native side for the object's type instead of using the managed type.
    /// </summary>
    public override Type ObjectType() {
      Type ret = HPS_pinvoke_hps_sprk_exchange_parasolid
                     .HPS_ExchangeParasolid_ImportNotifier_ObjectType(cptr);
      if (HPS_pinvoke_hps_sprk_exchange_parasolid.HPSPendingException.Pending) {
        throw HPS_pinvoke_hps_sprk_exchange_parasolid.HPSPendingException.Get();
      }
      return ret;
    }


    /// <summary>
    /// Copies in_that's native state into this notifier's existing native object; the handles and
    /// ownership flags of both wrappers stay unchanged, and a null in_that is passed as a zero
    /// handle.
    /// </summary>
    public void Assign(ExchangeParasolid.ImportNotifier in_that) {
      HPS_pinvoke_hps_sprk_exchange_parasolid
          .HPS_ExchangeParasolid_ImportNotifier_Assign(
              cptr, ExchangeParasolid.ImportNotifier.getCPtr(in_that, false));
      if (HPS_pinvoke_hps_sprk_exchange_parasolid.HPSPendingException.Pending) {
        throw HPS_pinvoke_hps_sprk_exchange_parasolid.HPSPendingException.Get();
      }
    }

    /// <summary>
    /// The returned CADModel owns its native object, so the caller is responsible for disposing it.
    /// </summary>
    public Exchange.CADModel GetCADModel() {
      Exchange.CADModel ret = new Exchange.CADModel(
          HPS_pinvoke_hps_sprk_exchange_parasolid
              .HPS_ExchangeParasolid_ImportNotifier_GetCADModel(cptr),
          true);
      if (HPS_pinvoke_hps_sprk_exchange_parasolid.HPSPendingException.Pending) {
        throw HPS_pinvoke_hps_sprk_exchange_parasolid.HPSPendingException.Get();
      }
      return ret;
    }

    /// <summary>
    /// Returns the import time as reported by the native notifier; this wrapper does no conversion.
    /// </summary>
    public double GetImportTime() {
      double ret = HPS_pinvoke_hps_sprk_exchange_parasolid
                       .HPS_ExchangeParasolid_ImportNotifier_GetImportTime(
                           cptr);
      if (HPS_pinvoke_hps_sprk_exchange_parasolid.HPSPendingException.Pending) {
        throw HPS_pinvoke_hps_sprk_exchange_parasolid.HPSPendingException.Get();
      }
      return ret;
    }

    /// <summary>
    /// Same pattern as GetImportTime, for the translation time.
    /// </summary>
    public double GetTranslationTime() {
      double ret = HPS_pinvoke_hps_sprk_exchange_parasolid
                       .HPS_ExchangeParasolid_ImportNotifier_GetTranslationTime(
                           cptr);
      if (HPS_pinvoke_hps_sprk_exchange_parasolid.HPSPendingException.Pending) {
        throw HPS_pinvoke_hps_sprk_exchange_parasolid.HPSPendingException.Get();
      }
      return ret;
    }

    /// <summary>
    /// Same pattern as GetImportTime, for the parse time.
    /// </summary>
    public double GetParseTime() {
      double ret = HPS_pinvoke_hps_sprk_exchange_parasolid
                       .HPS_ExchangeParasolid_ImportNotifier_GetParseTime(
                           cptr);
      if (HPS_pinvoke_hps_sprk_exchange_parasolid.HPSPendingException.Pending) {
        throw HPS_pinvoke_hps_sprk_exchange_parasolid.HPSPendingException.Get();
      }
      return ret;
    }
  }

  /// <summary>
  /// Entry point for the import, reload, tessellate and add-entity operations, all of them static;
  /// instances hold only a native handle and are needed only for copying.
  /// </summary>
  public class File : IDisposable {
    /// <summary>
    /// Same role as the outer class's handle, separate from it because File does not inherit from
    /// ExchangeParasolid.
    /// </summary>
    protected HandleRef cptr;
    protected bool cMemOwn;

    /// <summary>
    /// Stores the pointer without any native call, as in the outer class.
    /// </summary>
    internal File(IntPtr cPtr, bool cMemoryOwn) {
      cMemOwn = cMemoryOwn;
      cptr = new HandleRef(this, cPtr);
    }

    /// <summary>
    /// Deletes the old owned object before switching pointers, as in the outer class.
    /// </summary>
    internal void rebind(IntPtr in_cptr, bool cMemoryOwn) {
      if (cptr.Handle != IntPtr.Zero && cMemOwn) {
        deleteCptr();
      }
      cMemOwn = cMemoryOwn;
      cptr = new HandleRef(this, in_cptr);
    }

    /// <summary>
    /// A null file maps to a zero handle; takeCMemoryOwn hands deletion over to the receiver.
    /// </summary>
    internal static HandleRef getCPtr(ExchangeParasolid.File obj,
        bool takeCMemoryOwn = false) {
      if (obj != null) {
        if (takeCMemoryOwn) {
          obj.cMemOwn = false;
        }
        return obj.cptr;
      }
      else {
        return new HandleRef(null, IntPtr.Zero);
      }
    }

    protected internal virtual void deleteCptr() {
      HPS_pinvoke_hps_sprk_exchange_parasolid
          .HPS_ExchangeParasolid_File_delete(cptr);
    }

    /// <summary>
    /// Finalizer for instances that were never disposed.
    /// </summary>
    ~File() {
      Dispose();
    }

    /// <summary>
    /// The same guarded release as the outer Dispose: the flag is cleared first and the handle
    /// zeroed, so repeated calls are harmless.
    /// </summary>
    public virtual void Dispose() {
      lock (this) {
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
    /// Overload that takes a caller-supplied notifier; every argument's handle is passed with
    /// takeCMemoryOwn false, so the caller keeps ownership of the notifier and all kits.
    /// </summary>
    public static void Import(
        string in_filename, Exchange.ImportOptionsKit in_import_options,
        Exchange.TranslationOptionsKit in_translation_options,
        Parasolid.FacetTessellationKit in_facet_tessellation,
        Parasolid.LineTessellationKit in_line_tessellation,
        ExchangeParasolid.ImportNotifier in_notifier) {
      HPS_pinvoke_hps_sprk_exchange_parasolid.HPS_ExchangeParasolid_File_Import_0(
          in_filename, Exchange.ImportOptionsKit.getCPtr(in_import_options, false),
          Exchange.TranslationOptionsKit.getCPtr(in_translation_options, false),
          Parasolid.FacetTessellationKit.getCPtr(in_facet_tessellation, false),
          Parasolid.LineTessellationKit.getCPtr(in_line_tessellation, false),
          ExchangeParasolid.ImportNotifier.getCPtr(in_notifier, false));
      if (HPS_pinvoke_hps_sprk_exchange_parasolid.HPSPendingException.Pending) {
        throw HPS_pinvoke_hps_sprk_exchange_parasolid.HPSPendingException.Get();
      }
    }


    /// <summary>
    /// Overload without a notifier argument; the native call creates one, and the new
    /// ImportNotifier wrapper owns it, so the caller must dispose it.
    /// </summary>
    public static ExchangeParasolid.ImportNotifier Import(
        string in_filename, Exchange.ImportOptionsKit in_import_options,
        Exchange.TranslationOptionsKit in_translation_options,
        Parasolid.FacetTessellationKit in_facet_tessellation,
        Parasolid.LineTessellationKit in_line_tessellation) {
      ExchangeParasolid.ImportNotifier ret =
          new ExchangeParasolid.ImportNotifier(
              HPS_pinvoke_hps_sprk_exchange_parasolid
                  .HPS_ExchangeParasolid_File_Import_1(
                      in_filename,
                      Exchange.ImportOptionsKit.getCPtr(
                          in_import_options, false),
                      Exchange.TranslationOptionsKit.getCPtr(
                          in_translation_options, false),
                      Parasolid.FacetTessellationKit.getCPtr(
                          in_facet_tessellation, false),
                      Parasolid.LineTessellationKit.getCPtr(
                          in_line_tessellation, false)),
              true);
      if (HPS_pinvoke_hps_sprk_exchange_parasolid.HPSPendingException.Pending) {
        throw HPS_pinvoke_hps_sprk_exchange_parasolid.HPSPendingException.Get();
      }
      return ret;
    }

    /// <summary>
    /// Reloads a single component; the returned ReloadNotifier owns its native object, and the
    /// argument wrappers keep theirs.
    /// </summary>
    public static Exchange.ReloadNotifier Reload(
        Exchange.Component in_component,
        Exchange.TranslationOptionsKit in_translation_options,
        Parasolid.FacetTessellationKit in_facet_tessellation,
        Parasolid.LineTessellationKit in_line_tessellation) {
      Exchange.ReloadNotifier ret = new Exchange.ReloadNotifier(
          HPS_pinvoke_hps_sprk_exchange_parasolid
              .HPS_ExchangeParasolid_File_Reload_0(
                  Exchange.Component.getCPtr(in_component, false),
                  Exchange.TranslationOptionsKit.getCPtr(
                      in_translation_options, false),
                  Parasolid.FacetTessellationKit.getCPtr(
                      in_facet_tessellation, false),
                  Parasolid.LineTessellationKit.getCPtr(
                      in_line_tessellation, false)),
          true);
      if (HPS_pinvoke_hps_sprk_exchange_parasolid.HPSPendingException.Pending) {
        throw HPS_pinvoke_hps_sprk_exchange_parasolid.HPSPendingException.Get();
      }
      return ret;
    }

    /// <summary>
    /// Same as the component overload but reloads from a whole CAD model.
    /// </summary>
    public static Exchange.ReloadNotifier Reload(
        Exchange.CADModel in_cad_model,
        Exchange.TranslationOptionsKit in_translation_options,
        Parasolid.FacetTessellationKit in_facet_tessellation,
        Parasolid.LineTessellationKit in_line_tessellation) {
      Exchange.ReloadNotifier ret = new Exchange.ReloadNotifier(
          HPS_pinvoke_hps_sprk_exchange_parasolid
              .HPS_ExchangeParasolid_File_Reload_1(
                  Exchange.CADModel.getCPtr(in_cad_model, false),
                  Exchange.TranslationOptionsKit.getCPtr(
                      in_translation_options, false),
                  Parasolid.FacetTessellationKit.getCPtr(
                      in_facet_tessellation, false),
                  Parasolid.LineTessellationKit.getCPtr(
                      in_line_tessellation, false)),
          true);
      if (HPS_pinvoke_hps_sprk_exchange_parasolid.HPSPendingException.Pending) {
        throw HPS_pinvoke_hps_sprk_exchange_parasolid.HPSPendingException.Get();
      }
      return ret;
    }

    /// <summary>
    /// Tessellates the given component with the supplied facet and line settings; nothing is
    /// returned, and argument ownership stays with the caller.
    /// </summary>
    public static void Tessellate(
        Exchange.Component in_component,
        Parasolid.FacetTessellationKit in_facet_tessellation,
        Parasolid.LineTessellationKit in_line_tessellation) {
      HPS_pinvoke_hps_sprk_exchange_parasolid
          .HPS_ExchangeParasolid_File_Tessellate_0(
              Exchange.Component.getCPtr(in_component, false),
              Parasolid.FacetTessellationKit.getCPtr(
                  in_facet_tessellation, false),
              Parasolid.LineTessellationKit.getCPtr(
                  in_line_tessellation, false));
      if (HPS_pinvoke_hps_sprk_exchange_parasolid.HPSPendingException.Pending) {
        throw HPS_pinvoke_hps_sprk_exchange_parasolid.HPSPendingException.Get();
      }
    }

    /// <summary>
    /// Same as the component overload, applied to a whole CAD model.
    /// </summary>
    public static void Tessellate(
        Exchange.CADModel in_cad_model,
        Parasolid.FacetTessellationKit in_facet_tessellation,
        Parasolid.LineTessellationKit in_line_tessellation) {
      HPS_pinvoke_hps_sprk_exchange_parasolid
          .HPS_ExchangeParasolid_File_Tessellate_1(
              Exchange.CADModel.getCPtr(in_cad_model, false),
              Parasolid.FacetTessellationKit.getCPtr(
                  in_facet_tessellation, false),
              Parasolid.LineTessellationKit.getCPtr(
                  in_line_tessellation, false));
      if (HPS_pinvoke_hps_sprk_exchange_parasolid.HPSPendingException.Pending) {
        throw HPS_pinvoke_hps_sprk_exchange_parasolid.HPSPendingException.Get();
      }
    }

    /// <summary>
    /// Adds an entity under the component path, passing in_entity through unchanged; the overloads
    /// that follow drop the line kit, then the facet kit, then the transform, each calling its own
    /// native entry point.
    /// </summary>
    public static Parasolid.Component AddEntity(
        HPS.ComponentPath in_path_to_owner, int in_entity,
        HPS.MatrixKit in_transform,
        Parasolid.FacetTessellationKit in_facet_tessellation,
        Parasolid.LineTessellationKit in_line_tessellation) {
      Parasolid.Component ret =
          new Parasolid.Component(HPS_pinvoke_hps_sprk_exchange_parasolid
                                      .HPS_ExchangeParasolid_File_AddEntity_0_0(
                                          HPS.ComponentPath.getCPtr(
                                              in_path_to_owner, false),
                                          in_entity,
                                          HPS.MatrixKit.getCPtr(
                                              in_transform, false),
                                          Parasolid.FacetTessellationKit.getCPtr(
                                              in_facet_tessellation, false),
                                          Parasolid.LineTessellationKit.getCPtr(
                                              in_line_tessellation, false)),
                              true);
      if (HPS_pinvoke_hps_sprk_exchange_parasolid.HPSPendingException.Pending) {
        throw HPS_pinvoke_hps_sprk_exchange_parasolid.HPSPendingException.Get();
      }
      return ret;
    }

    /// <summary>
    /// Path overload without the line tessellation kit.
    /// </summary>
    public static Parasolid.Component AddEntity(
        HPS.ComponentPath in_path_to_owner, int in_entity,
        HPS.MatrixKit in_transform,
        Parasolid.FacetTessellationKit in_facet_tessellation) {
      Parasolid.Component ret =
          new Parasolid.Component(HPS_pinvoke_hps_sprk_exchange_parasolid
                                      .HPS_ExchangeParasolid_File_AddEntity_0_1(
                                          HPS.ComponentPath.getCPtr(
                                              in_path_to_owner, false),
                                          in_entity,
                                          HPS.MatrixKit.getCPtr(
                                              in_transform, false),
                                          Parasolid.FacetTessellationKit.getCPtr(
                                              in_facet_tessellation, false)),
                              true);
      if (HPS_pinvoke_hps_sprk_exchange_parasolid.HPSPendingException.Pending) {
        throw HPS_pinvoke_hps_sprk_exchange_parasolid.HPSPendingException.Get();
      }
      return ret;
    }

    /// <summary>
    /// Path overload with only a transform.
    /// </summary>
    public static Parasolid.Component AddEntity(
        HPS.ComponentPath in_path_to_owner, int in_entity,
        HPS.MatrixKit in_transform) {
      Parasolid.Component ret =
          new Parasolid.Component(HPS_pinvoke_hps_sprk_exchange_parasolid
                                      .HPS_ExchangeParasolid_File_AddEntity_0_2(
                                          HPS.ComponentPath.getCPtr(
                                              in_path_to_owner, false),
                                          in_entity,
                                          HPS.MatrixKit.getCPtr(
                                              in_transform, false)),
                              true);
      if (HPS_pinvoke_hps_sprk_exchange_parasolid.HPSPendingException.Pending) {
        throw HPS_pinvoke_hps_sprk_exchange_parasolid.HPSPendingException.Get();
      }
      return ret;
    }

    /// <summary>
    /// Path overload with neither transform nor tessellation kits.
    /// </summary>
    public static Parasolid.Component AddEntity(
        HPS.ComponentPath in_path_to_owner, int in_entity) {
      Parasolid.Component ret =
          new Parasolid.Component(HPS_pinvoke_hps_sprk_exchange_parasolid
                                      .HPS_ExchangeParasolid_File_AddEntity_0_3(
                                          HPS.ComponentPath.getCPtr(
                                              in_path_to_owner, false),
                                          in_entity),
                              true);
      if (HPS_pinvoke_hps_sprk_exchange_parasolid.HPSPendingException.Pending) {
        throw HPS_pinvoke_hps_sprk_exchange_parasolid.HPSPendingException.Get();
      }
      return ret;
    }

    /// <summary>
    /// Second family of overloads: the owner is a CAD model instead of a component path, and the
    /// trailing arguments drop in the same order as the path overloads.
    /// </summary>
    public static Parasolid.Component AddEntity(
        Exchange.CADModel in_owner, int in_entity, HPS.MatrixKit in_transform,
        Parasolid.FacetTessellationKit in_facet_tessellation,
        Parasolid.LineTessellationKit in_line_tessellation) {
      Parasolid.Component ret =
          new Parasolid.Component(HPS_pinvoke_hps_sprk_exchange_parasolid
                                      .HPS_ExchangeParasolid_File_AddEntity_1_0(
                                          Exchange.CADModel.getCPtr(
                                              in_owner, false),
                                          in_entity,
                                          HPS.MatrixKit.getCPtr(
                                              in_transform, false),
                                          Parasolid.FacetTessellationKit.getCPtr(
                                              in_facet_tessellation, false),
                                          Parasolid.LineTessellationKit.getCPtr(
                                              in_line_tessellation, false)),
                              true);
      if (HPS_pinvoke_hps_sprk_exchange_parasolid.HPSPendingException.Pending) {
        throw HPS_pinvoke_hps_sprk_exchange_parasolid.HPSPendingException.Get();
      }
      return ret;
    }

    /// <summary>
    /// CAD model overload without the line tessellation kit.
    /// </summary>
    public static Parasolid.Component AddEntity(
        Exchange.CADModel in_owner, int in_entity, HPS.MatrixKit in_transform,
        Parasolid.FacetTessellationKit in_facet_tessellation) {
      Parasolid.Component ret =
          new Parasolid.Component(HPS_pinvoke_hps_sprk_exchange_parasolid
                                      .HPS_ExchangeParasolid_File_AddEntity_1_1(
                                          Exchange.CADModel.getCPtr(
                                              in_owner, false),
                                          in_entity,
                                          HPS.MatrixKit.getCPtr(
                                              in_transform, false),
                                          Parasolid.FacetTessellationKit.getCPtr(
                                              in_facet_tessellation, false)),
                              true);
      if (HPS_pinvoke_hps_sprk_exchange_parasolid.HPSPendingException.Pending) {
        throw HPS_pinvoke_hps_sprk_exchange_parasolid.HPSPendingException.Get();
      }
      return ret;
    }

    /// <summary>
    /// CAD model overload with only a transform.
    /// </summary>
    public static Parasolid.Component AddEntity(
        Exchange.CADModel in_owner, int in_entity, HPS.MatrixKit in_transform) {
      Parasolid.Component ret =
          new Parasolid.Component(HPS_pinvoke_hps_sprk_exchange_parasolid
                                      .HPS_ExchangeParasolid_File_AddEntity_1_2(
                                          Exchange.CADModel.getCPtr(
                                              in_owner, false),
                                          in_entity,
                                          HPS.MatrixKit.getCPtr(
                                              in_transform, false)),
                              true);
      if (HPS_pinvoke_hps_sprk_exchange_parasolid.HPSPendingException.Pending) {
        throw HPS_pinvoke_hps_sprk_exchange_parasolid.HPSPendingException.Get();
      }
      return ret;
    }

    /// <summary>
    /// CAD model overload with neither transform nor tessellation kits; like every AddEntity
    /// overload, it returns a Parasolid.Component that owns its native object.
    /// </summary>
    public static Parasolid.Component AddEntity(
        Exchange.CADModel in_owner, int in_entity) {
      Parasolid.Component ret =
          new Parasolid.Component(HPS_pinvoke_hps_sprk_exchange_parasolid
                                      .HPS_ExchangeParasolid_File_AddEntity_1_3(
                                          Exchange.CADModel.getCPtr(
                                              in_owner, false),
                                          in_entity),
                              true);
      if (HPS_pinvoke_hps_sprk_exchange_parasolid.HPSPendingException.Pending) {
        throw HPS_pinvoke_hps_sprk_exchange_parasolid.HPSPendingException.Get();
      }
      return ret;
    }

    /// <summary>
    /// Copy constructor that starts empty and non-owning; a null argument returns early, and
    /// otherwise the native copy is adopted with ownership through rebind.
    /// </summary>
    public File(ExchangeParasolid.File in_that) : this(IntPtr.Zero, false) {
      if (in_that == null) {
        return;
      }
      IntPtr ret = HPS_pinvoke_hps_sprk_exchange_parasolid
                        .HPS_ExchangeParasolid_File_File(
                            ExchangeParasolid.File.getCPtr(in_that, false));
      rebind(ret, true);

      if (HPS_pinvoke_hps_sprk_exchange_parasolid.HPSPendingException.Pending) {
        throw HPS_pinvoke_hps_sprk_exchange_parasolid.HPSPendingException.Get();
      }
    }
  }
}

}

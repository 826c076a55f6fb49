/*
 * Managed wrappers for a native point cloud library: each class holds a HandleRef to one native
 * object plus a flag saying whether this wrapper must delete it. Every method forwards to a static
 * entry in HPS_pinvoke_hps_sprk_ooc and then rethrows any native error recorded in
 * HPSPendingException as a managed exception. AreaHighlightTracker, QueryFilter and Synchronized
 * let a subclass override virtual methods that native code calls back. Their constructors register
 * delegates through DirectorConnect. At callback time, a static dictionary keyed by native address
 * leads back to the managed instance. PointCloud ties these together: Synchronize and QueryPoints
 * put the caller's Synchronized or QueryFilter into that dictionary before calling native code, so
 * the callbacks made during the call reach the override.
 */
namespace HPS {

using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

/// <summary>
/// Wraps one native object through cptr and cMemOwn, and also encloses the other wrapper types and
/// the IOResult enum, so callers name them OOC.Area, OOC.PointCloud and so on. The constructor,
/// rebind, getCPtr, deleteCptr, finalizer and Dispose members below are repeated almost unchanged
/// in the nested wrappers; only the native delete entry differs.
/// </summary>
public class OOC : IDisposable {
  /// <summary>
  /// Pairs the native address with this wrapper. Passing a HandleRef to a P/Invoke call keeps the
  /// wrapper reachable, and so its finalizer from running, until the call returns. IntPtr.Zero
  /// means no native object is attached.
  /// </summary>
  protected HandleRef cptr;
  /// <summary>
  /// True when this wrapper is responsible for deleting the native object. It is false for borrowed
  /// pointers, and after getCPtr has handed ownership away.
  /// </summary>
  protected bool cMemOwn;

  /// <summary>
  /// Adopts an existing pointer without any native call. Public constructors chain here with
  /// IntPtr.Zero and false, so their later rebind finds nothing to delete.
  /// </summary>
  internal OOC(IntPtr cPtr, bool cMemoryOwn) {
    cMemOwn = cMemoryOwn;
    cptr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Deletes the currently owned native object, if any, before adopting in_cptr, so rebinding an
  /// owning wrapper does not leak its old object. When called from a constructor the handle is
  /// still zero and the delete is skipped.
  /// </summary>
  internal void rebind(IntPtr in_cptr, bool cMemoryOwn) {
    if (cptr.Handle != IntPtr.Zero && cMemOwn) {
      deleteCptr();
    }
    cMemOwn = cMemoryOwn;
    cptr = new HandleRef(this, in_cptr);
  }

  /// <summary>
  /// Produces the handle used as a P/Invoke argument. With takeCMemoryOwn true it clears the
  /// ownership flag, so this wrapper's Dispose no longer deletes the object and the receiving side
  /// is left holding it. A null obj yields a zero handle, which is how null arguments reach native
  /// code throughout this file.
  /// </summary>
  internal static HandleRef getCPtr(OOC obj, bool takeCMemoryOwn = false) {
    if (obj != null) {
      if (takeCMemoryOwn) {
        obj.cMemOwn = false;
      }
      return obj.cptr;
    }
    return new HandleRef(null, IntPtr.Zero);
  }

  /// <summary>
  /// Virtual, so a subclass can route deletion to its own native destructor. It is reached only
  /// from Dispose and rebind, and only while the wrapper owns the object.
  /// </summary>
  protected internal virtual void deleteCptr() {
    HPS_pinvoke_hps_sprk_ooc.HPS_OOC_delete(cptr);
  }

  /// <summary>
  /// Lets an undisposed owning wrapper still free its native object when collected. Dispose calls
  /// GC.SuppressFinalize, so a wrapper disposed explicitly skips this.
  /// </summary>
  ~OOC() {
    Dispose();
  }

  /// <summary>
  /// Repeated calls are harmless: the first deletes an owned object and zeroes the handle, and
  /// later calls see the zero handle and only suppress finalization. The flag is cleared before
  /// deleteCptr, so a re-entrant call cannot delete the same object twice. A borrowed wrapper just
  /// drops its handle. lock(this) serialises concurrent Dispose calls on one instance.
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
  /// Asks native code for a copy of in_that and takes ownership of the copy. A null in_that leaves
  /// a wrapper with a zero handle that owns nothing. The pending-exception check after the call
  /// turns a native error into a managed throw; the same check follows the native calls in every
  /// public member below.
  /// </summary>
  public OOC(OOC in_that) : this(IntPtr.Zero, false) {
    if (in_that != null) {
      IntPtr ret = HPS_pinvoke_hps_sprk_ooc.HPS_OOC_OOC(OOC.getCPtr(in_that));
      rebind(ret, true);
      if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
    }
  }
/// <summary>
/// Wraps a native area defined by a window rectangle, a world-to-window matrix and a name. The area
/// can test world-space boxes and points against itself and report its window corners.
/// </summary>
public class Area : IDisposable {
  protected HandleRef cptr;
  protected bool cMemOwn;

  internal Area(IntPtr cPtr, bool cMemoryOwn) {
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

  internal static HandleRef getCPtr(Area obj, bool takeCMemoryOwn = false) {
    if (obj != null) {
      if (takeCMemoryOwn) {
        obj.cMemOwn = false;
      }
      return obj.cptr;
    }
    return new HandleRef(null, IntPtr.Zero);
  }

  protected internal virtual void deleteCptr() {
    HPS_pinvoke_hps_sprk_ooc.HPS_OOC_Area_delete(cptr);
  }

  ~Area() {
    Dispose();
  }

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
  /// Default-constructs the native area and owns it.
  /// </summary>
  public Area() : this(IntPtr.Zero, false) {
    IntPtr ret = HPS_pinvoke_hps_sprk_ooc.HPS_OOC_Area_Area_0();
    rebind(ret, true);
    if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
  }

  /// <summary>
  /// in_rect is a struct passed by ref, so native code reads it in place. A null in_world_to_window
  /// arrives as a zero handle through MatrixKit.getCPtr, and in_name is marshalled as a string.
  /// </summary>
  public Area(HPS.Rectangle in_rect, MatrixKit in_world_to_window, string in_name) : this(IntPtr.Zero, false) {
    IntPtr ret = HPS_pinvoke_hps_sprk_ooc.HPS_OOC_Area_Area_1(ref in_rect, MatrixKit.getCPtr(in_world_to_window), in_name);
    rebind(ret, true);
    if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
  }

  /// <summary>
  /// A null in_that leaves this area empty, with a zero handle and no ownership, instead of calling
  /// the native copy.
  /// </summary>
  public Area(OOC.Area in_that) : this(IntPtr.Zero, false) {
    if (in_that != null) {
      IntPtr ret = HPS_pinvoke_hps_sprk_ooc.HPS_OOC_Area_Area_2(OOC.Area.getCPtr(in_that));
      rebind(ret, true);
      if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
    }
  }

  /// <summary>
  /// The box is passed by ref to native code, and the boolean comes straight from the native test.
  /// </summary>
  public bool Intersects(SimpleCuboid world_space_bounding) {
    bool ret = HPS_pinvoke_hps_sprk_ooc.HPS_OOC_Area_Intersects_0(cptr, ref world_space_bounding);
    if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
    return ret;
  }

  /// <summary>
  /// Point overload of the same test; the point struct is passed by ref and the native result is
  /// returned unchanged.
  /// </summary>
  public bool Intersects(HPS.Point world_space_point) {
    bool ret = HPS_pinvoke_hps_sprk_ooc.HPS_OOC_Area_Intersects_1(cptr, ref world_space_point);
    if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
    return ret;
  }

  /// <summary>
  /// Native code writes the corner into the out local, which is then returned by value, so callers
  /// get a copy.
  /// </summary>
  public HPS.Point GetWindowMin() {
    HPS.Point ret;
    HPS_pinvoke_hps_sprk_ooc.HPS_OOC_Area_GetWindowMin(cptr, out ret);
    if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
    return ret;
  }

  public HPS.Point GetWindowMax() {
    HPS.Point ret;
    HPS_pinvoke_hps_sprk_ooc.HPS_OOC_Area_GetWindowMax(cptr, out ret);
    if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
    return ret;
  }

  /// <summary>
  /// The returned MatrixKit is built with ownership true, so disposing it frees the native matrix
  /// this call returned.
  /// </summary>
  public MatrixKit GetWorldToWindow() {
    MatrixKit ret = new MatrixKit(HPS_pinvoke_hps_sprk_ooc.HPS_OOC_Area_GetWorldToWindow(cptr), true);
    if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
    return ret;
  }

  /// <summary>
  /// The native name arrives as a string pointer. InternalString takes ownership of it, is
  /// converted to a managed string by assignment, and is then disposed so the native buffer is
  /// released; the managed string stays valid after that.
  /// </summary>
  public string GetName() {
    string ret;
    IntPtr v;
    HPS_pinvoke_hps_sprk_ooc.HPS_OOC_Area_GetName(cptr, out v);
    InternalString vv = new InternalString(v, true);
    ret = vv;
    vv.Dispose();
    if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
    return ret;
  }
}

/// <summary>
/// Wraps a native point cloud tied to a Model. Points go in through AddPoints; edits run inside
/// Synchronize with a caller-supplied Synchronized callback; reads go through QueryPoints and the
/// returned QueryIterator; changes are written with CommitDeltasToFile.
/// </summary>
public class PointCloud : IDisposable {
  protected HandleRef cptr;
  protected bool cMemOwn;

  internal PointCloud(IntPtr cPtr, bool cMemoryOwn) {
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

  internal static HandleRef getCPtr(PointCloud obj, bool takeCMemoryOwn = false) {
    if (obj != null) {
      if (takeCMemoryOwn) {
        obj.cMemOwn = false;
      }
      return obj.cptr;
    }
    return new HandleRef(null, IntPtr.Zero);
  }

  protected internal virtual void deleteCptr() {
    HPS_pinvoke_hps_sprk_ooc.HPS_OOC_PointCloud_delete(cptr);
  }

  ~PointCloud() {
    Dispose();
  }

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
  /// Default-constructs an owning native point cloud.
  /// </summary>
  public PointCloud() : this(IntPtr.Zero, false) {
    IntPtr ret = HPS_pinvoke_hps_sprk_ooc.HPS_OOC_PointCloud_PointCloud_0();
    rebind(ret, true);
    if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
  }

  /// <summary>
  /// A null model skips the native call and leaves a zero-handle wrapper.
  /// </summary>
  public PointCloud(Model in_model) : this(IntPtr.Zero, false) {
    if (in_model != null) {
      IntPtr ret = HPS_pinvoke_hps_sprk_ooc.HPS_OOC_PointCloud_PointCloud_1(HPS.Object.getCPtr(in_model));
      rebind(ret, true);
      if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
    }
  }

  /// <summary>
  /// Unlike the single-argument overload there is no null check here: a null model or options
  /// reaches native code as a zero handle through getCPtr.
  /// </summary>
  public PointCloud(Model in_model, OOC.PointCloudOptions pointCloudOptions) : this(IntPtr.Zero, false) {
    IntPtr ret = HPS_pinvoke_hps_sprk_ooc.HPS_OOC_PointCloud_PointCloud_2(HPS.Object.getCPtr(in_model), OOC.PointCloudOptions.getCPtr(pointCloudOptions));
    rebind(ret, true);
    if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
  }

  /// <summary>
  /// Rejects null and non-PointCloud objects, then defers to the typed Equals. That comparison is
  /// done natively, so two distinct wrappers can compare equal.
  /// </summary>
  public override bool Equals(object obj) {
    if (obj == null) {
      return false;
    }
    OOC.PointCloud other = obj as OOC.PointCloud;
    if ((object) other == null) {
      return false;
    }
    return Equals(other);
  }
  
  /// <summary>
  /// The casts to object force reference comparison; without them this operator would call itself.
  /// The same instance, or two nulls, is equal; a single null is unequal; anything else goes to the
  /// native comparison.
  /// </summary>
  public static bool operator==(OOC.PointCloud a, OOC.PointCloud b) {
    if ((object) a == (object) b) {
      return true;
    }
    if ((object) a == null || (object) b == null) {
      return false;
    }
    return a.Equals(b);
  }
  
  /// <summary>
  /// Defined as the negation of operator==, so both operators always agree.
  /// </summary>
  public static bool operator!=(OOC.PointCloud a, OOC.PointCloud b) {
    return !(a == b);
  }
  
  /// <summary>
  /// Returns a constant, because equality is decided natively and equal wrappers may hold
  /// different native addresses.
  /// </summary>
  public override int GetHashCode() {
    return 0;
  }

  /// <summary>
  /// A null other is passed as a zero handle, and the result is whatever the native comparison
  /// decides.
  /// </summary>
  public bool Equals(OOC.PointCloud other) {
    bool ret = HPS_pinvoke_hps_sprk_ooc.HPS_OOC_PointCloud_Equals(cptr, OOC.PointCloud.getCPtr(other));
    if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
    return ret;
  }

  /// <summary>
  /// Pins the three arrays with fixed so the GC cannot move them while native code reads them. Each
  /// pointer is passed with its own length, and the lengths are not compared here. Each array must
  /// be non-null because its Length is read; an empty array pins to a null pointer with count 0.
  /// Example: 4 points, 4 intensities and no colors send counts 4, 4 and 0. The ulong returned is
  /// the native result.
  /// </summary>
  public unsafe ulong AddPoints(Point[] points, float[] intensities, RGBColor[] color) {
    ulong ret;
    fixed (Point* v1 = points) {
  fixed (float* v2 = intensities) {
  fixed (RGBColor* v3 = color) {
    ret = HPS_pinvoke_hps_sprk_ooc.HPS_OOC_PointCloud_AddPoints(cptr, (System.IntPtr) v1, points.Length, (System.IntPtr) v2, intensities.Length, (System.IntPtr) v3, color.Length);
    if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
  }
  }
  }
    return ret;
  }

  /// <summary>
  /// Forwards to native export; any error is rethrown by the pending check.
  /// </summary>
  public void Export() {
    HPS_pinvoke_hps_sprk_ooc.HPS_OOC_PointCloud_Export(cptr);
    if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
  }

  /// <summary>
  /// Reports the native object's empty state; it does not look at cptr.
  /// </summary>
  public bool Empty() {
    bool ret = HPS_pinvoke_hps_sprk_ooc.HPS_OOC_PointCloud_Empty(cptr);
    if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
    return ret;
  }

  /// <summary>
  /// The returned SegmentKey owns the native key it wraps.
  /// </summary>
  public SegmentKey GetSegment() {
    SegmentKey ret = new SegmentKey(HPS_pinvoke_hps_sprk_ooc.HPS_OOC_PointCloud_GetSegment(cptr), true);
    if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
    return ret;
  }

  /// <summary>
  /// Destroy and Release act on the native object but leave cptr and cMemOwn unchanged, so Dispose
  /// still deletes the wrapper's native object afterwards.
  /// </summary>
  public void Destroy() {
    HPS_pinvoke_hps_sprk_ooc.HPS_OOC_PointCloud_Destroy(cptr);
    if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
  }

  public void Release() {
    HPS_pinvoke_hps_sprk_ooc.HPS_OOC_PointCloud_Release(cptr);
    if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
  }

  /// <summary>
  /// node_key travels as a handle via HPS.Object.getCPtr, and the NodeHandle returned owns its
  /// native object.
  /// </summary>
  public OOC.NodeHandle GetNodeHandle(SegmentKey node_key) {
    OOC.NodeHandle ret = new OOC.NodeHandle(HPS_pinvoke_hps_sprk_ooc.HPS_OOC_PointCloud_GetNodeHandle(cptr, HPS.Object.getCPtr(node_key)), true);
    if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
    return ret;
  }

  /// <summary>
  /// Returns the native flag; nothing is cached on the managed side.
  /// </summary>
  public bool PollUpdateNeeded() {
    bool ret = HPS_pinvoke_hps_sprk_ooc.HPS_OOC_PointCloud_PollUpdateNeeded(cptr);
    if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
    return ret;
  }

  /// <summary>
  /// Stores synchronized in the Synchronized cache under its native pointer before the native call.
  /// That lets Director0 map native callbacks back to this managed object and run its Actions
  /// override. The entry is removed on both the error path and the success path, so the mapping
  /// lasts only for this call. A null synchronized throws in StoreCachedObject, which reads
  /// obj.cptr.
  /// </summary>
  public OOC.SynchronizedActions.Result Synchronize(OOC.Synchronized synchronized) {
    OOC.Synchronized.StoreCachedObject(synchronized);
    OOC.SynchronizedActions.Result ret = HPS_pinvoke_hps_sprk_ooc.HPS_OOC_PointCloud_Synchronize(cptr, OOC.Synchronized.getCPtr(synchronized));
    if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) {
      OOC.Synchronized.RemoveCachedObject(synchronized);
      throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
    }
    OOC.Synchronized.RemoveCachedObject(synchronized);

    return ret;
  }

  /// <summary>
  /// The filter is cached before the native call so its Reject and Accept overrides can be reached
  /// from callbacks. The entry is removed only when a native error is pending. On success the
  /// filter stays in the cache after return and can still be found by callback lookups. The
  /// iterator returned owns its native object.
  /// </summary>
  public OOC.QueryIterator QueryPoints(OOC.QueryFilter filter) {
    OOC.QueryFilter.StoreCachedObject(filter);
    OOC.QueryIterator ret = new OOC.QueryIterator(HPS_pinvoke_hps_sprk_ooc.HPS_OOC_PointCloud_QueryPoints(cptr, OOC.QueryFilter.getCPtr(filter)), true);
    if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) {
      OOC.QueryFilter.RemoveCachedObject(filter);
      throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
    }

    return ret;
  }

  /// <summary>
  /// Returns the native IOResult as the status; IOResult.Success is 0.
  /// </summary>
  public OOC.IOResult CommitDeltasToFile() {
    OOC.IOResult ret = HPS_pinvoke_hps_sprk_ooc.HPS_OOC_PointCloud_CommitDeltasToFile_0(cptr);
    if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
    return ret;
  }

  /// <summary>
  /// The pending check comes before the string conversion, so on a native error nothing is
  /// converted. Otherwise the name pointer is wrapped in an owning InternalString, copied out and
  /// freed.
  /// </summary>
  public OOC.IOResult CommitDeltasToFile(out string out_delta_file_name) {
    IntPtr v;
    OOC.IOResult ret = HPS_pinvoke_hps_sprk_ooc.HPS_OOC_PointCloud_CommitDeltasToFile_1(cptr, out v);
    if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
    InternalString vv = new InternalString(v, true);
    out_delta_file_name = vv;
    vv.Dispose();

    return ret;
  }

  /// <summary>
  /// Native flag for deltas not yet written by CommitDeltasToFile.
  /// </summary>
  public bool HasUncommittedDeltas() {
    bool ret = HPS_pinvoke_hps_sprk_ooc.HPS_OOC_PointCloud_HasUncommittedDeltas(cptr);
    if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
    return ret;
  }

  /// <summary>
  /// The tracker is passed as a handle and keeps its ownership; a null tracker arrives as a zero
  /// handle.
  /// </summary>
  public bool DeleteFromPointCloud(OOC.AreaHighlightTracker tracker) {
    bool ret = HPS_pinvoke_hps_sprk_ooc.HPS_OOC_PointCloud_DeleteFromPointCloud(cptr, OOC.AreaHighlightTracker.getCPtr(tracker));
    if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
    return ret;
  }

  /// <summary>
  /// out_point_clouds is set to an empty array first, so it is assigned even before the native
  /// call. The native array comes back as a pointer wrapped by an owning PointCloudArray; ShowArray
  /// fills the managed array from it and Dispose then frees the native array.
  /// </summary>
  public static bool ShowPointClouds(Model in_model, out OOC.PointCloud[] out_point_clouds) {
    out_point_clouds = new OOC.PointCloud[0];
    IntPtr out_point_clouds_ptr;
    bool ret = HPS_pinvoke_hps_sprk_ooc.HPS_OOC_PointCloud_ShowPointClouds(HPS.Object.getCPtr(in_model), out out_point_clouds_ptr);
    if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
    PointCloudArray out_point_clouds_vec = new PointCloudArray(out_point_clouds_ptr, true);
    out_point_clouds_vec.ShowArray(out out_point_clouds);
    out_point_clouds_vec.Dispose();
    return ret;
  }
}

/// <summary>
/// Wraps a native area highlight tracker whose Process can be overridden in a subclass. Native code
/// calls the override through Director0, which finds the managed instance in the static
/// cachedObjects map. SetAreaHighlightTracker on ImportOptionsKit is what places a tracker in that
/// map.
/// </summary>
public class AreaHighlightTracker : IDisposable {
  protected HandleRef cptr;
  protected bool cMemOwn;

  /// <summary>
  /// Takes the read lock so lookups can run concurrently. Returns null when no tracker is cached
  /// for the address.
  /// </summary>
  internal static AreaHighlightTracker FindCachedObject(IntPtr cptr) {
    AreaHighlightTracker ret = null;
    mapLock.EnterReadLock();
    try {
      if (cachedObjects.ContainsKey(cptr)) {
        ret = cachedObjects[cptr];
      }
    } finally {
      mapLock.ExitReadLock();
    }
    return ret;
  }

  /// <summary>
  /// Returns the cached tracker that shares obj's native address if there is one, otherwise obj
  /// itself.
  /// </summary>
  internal static AreaHighlightTracker FindCachedObject(AreaHighlightTracker obj) {
    AreaHighlightTracker ret = FindCachedObject(obj.cptr.Handle);
    if (ret == null) {
      return obj;
    }
    return ret;
  }

  /// <summary>
  /// Reuses the cached wrapper for the address, or creates a new one. A newly created wrapper is
  /// not stored, so a later lookup still misses it.
  /// </summary>
  internal static AreaHighlightTracker NewCachedObject(IntPtr cPtr, bool cMemoryOwn) {
    AreaHighlightTracker ret = FindCachedObject(cPtr);
    if (ret == null) {
      ret = new AreaHighlightTracker(cPtr, cMemoryOwn);
    }
    return ret;
  }

  /// <summary>
  /// Indexer assignment under the write lock overwrites any earlier entry for the same address, so
  /// the last tracker stored wins. A null obj throws when its cptr is read.
  /// </summary>
  internal static void StoreCachedObject(AreaHighlightTracker obj) {
    mapLock.EnterWriteLock();
    try {
      cachedObjects[obj.cptr.Handle] = obj;
    } finally {
      mapLock.ExitWriteLock();
    }
  }

  /// <summary>
  /// Dictionary.Remove on an absent key returns false, so removing an address that was never cached
  /// is a no-op.
  /// </summary>
  internal static void RemoveCachedObject(IntPtr cPtr) {
    mapLock.EnterWriteLock();
    try {
      cachedObjects.Remove(cPtr);
    } finally {
      mapLock.ExitWriteLock();
    }
  }

  internal static void RemoveCachedObject(AreaHighlightTracker obj) {
    RemoveCachedObject(obj.cptr.Handle);
  }

  /// <summary>
  /// Removes each address in turn; each removal takes and releases the write lock separately.
  /// </summary>
  internal static void RemoveCachedObjects(IntPtr[] arr) {
    foreach (IntPtr cPtr in arr) {
      RemoveCachedObject(cPtr);
    }
  }

  /// <summary>
  /// Object form of the batch removal; each tracker's current handle is used as the key.
  /// </summary>
  internal static void RemoveCachedObjects(AreaHighlightTracker[] arr) {
    foreach (AreaHighlightTracker obj in arr) {
      RemoveCachedObject(obj);
    }
  }

  /// <summary>
  /// The attribute names DtorDelegate as the native-callable signature. The method drops the cache
  /// entry for the address it receives.
  /// </summary>
  [MonoPInvokeCallbackAttribute(typeof(DtorDelegate))]
  protected static void DtorCallback(IntPtr p) {
    RemoveCachedObject(p);
  }

  internal AreaHighlightTracker(IntPtr cPtr, bool cMemoryOwn) {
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

  internal static HandleRef getCPtr(AreaHighlightTracker obj, bool takeCMemoryOwn = false) {
    if (obj != null) {
      if (takeCMemoryOwn) {
        obj.cMemOwn = false;
      }
      return obj.cptr;
    }
    return new HandleRef(null, IntPtr.Zero);
  }

  protected internal virtual void deleteCptr() {
    HPS_pinvoke_hps_sprk_ooc.HPS_OOC_AreaHighlightTracker_delete(cptr);
  }

  ~AreaHighlightTracker() {
    Dispose();
  }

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
  /// Builds the native tracker from a canvas and an area camera segment, and owns it.
  /// DirectorConnect runs right after rebind, so any Process override is attached to the new native
  /// object before the constructor returns.
  /// </summary>
  public AreaHighlightTracker(Canvas in_canvas, SegmentKey in_area_cameras) : this(IntPtr.Zero, false) {
    IntPtr ret = HPS_pinvoke_hps_sprk_ooc.HPS_OOC_AreaHighlightTracker_AreaHighlightTracker_0(HPS.Object.getCPtr(in_canvas), HPS.Object.getCPtr(in_area_cameras));
    rebind(ret, true);
    DirectorConnect();
    if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
  }

  /// <summary>
  /// The copy also gets DirectorConnect, so a subclass copy registers its own override with its own
  /// native object. A null in_that skips both steps.
  /// </summary>
  public AreaHighlightTracker(OOC.AreaHighlightTracker in_that) : this(IntPtr.Zero, false) {
    if (in_that != null) {
      IntPtr ret = HPS_pinvoke_hps_sprk_ooc.HPS_OOC_AreaHighlightTracker_AreaHighlightTracker_1(OOC.AreaHighlightTracker.getCPtr(in_that));
      rebind(ret, true);
      DirectorConnect();
      if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
    }
  }

  /// <summary>
  /// Native-callable shape of Process: the tracker's native address and a pointer to a native key
  /// array.
  /// </summary>
  public delegate void AreaHighlightTrackerDelegate_0(IntPtr cPtr, IntPtr shell_keys);
  /// <summary>
  /// Parameter list handed to reflection when looking for a Process(HPS.Key[]) override; it has to
  /// match the override's signature exactly.
  /// </summary>
  private static System.Type[] methodTypes0 = new System.Type[] { typeof(HPS.Key[]) };
  /// <summary>
  /// Converts the managed keys to an array of native pointers and passes shell_keys.Length as the
  /// count. A null shell_keys throws when its Length is read.
  /// </summary>
  public virtual void Process(HPS.Key[] shell_keys) {
    IntPtr[] shell_keys_cptr_array;
    KeyArray.ToCptrArray(shell_keys, out shell_keys_cptr_array);

    // The exact base type calls the ordinary native entry. Any subclass, including an override
    // calling base.Process, gets the Explicit entry instead, so the two paths are chosen by
    // runtime type rather than by caller.
    if (this.GetType() == typeof(OOC.AreaHighlightTracker)) {
      HPS_pinvoke_hps_sprk_ooc.HPS_OOC_AreaHighlightTracker_Process(cptr, shell_keys_cptr_array, shell_keys.Length);
    } else {
      HPS_pinvoke_hps_sprk_ooc.HPS_OOC_AreaHighlightTracker_ExplicitProcess(cptr, shell_keys_cptr_array, shell_keys.Length);
    }
    if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
  }

  /// <summary>
  /// Keeps the registered delegate reachable for as long as this wrapper lives. It stays null
  /// unless a subclass overrides Process, and null is what gets registered in that case.
  /// </summary>
  private AreaHighlightTrackerDelegate_0 hpsDelegate0 = null;

  public void Clear() {
    HPS_pinvoke_hps_sprk_ooc.HPS_OOC_AreaHighlightTracker_Clear(cptr);
    if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
  }

  public bool Empty() {
    bool ret = HPS_pinvoke_hps_sprk_ooc.HPS_OOC_AreaHighlightTracker_Empty(cptr);
    if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
    return ret;
  }

  /// <summary>
  /// The rectangle goes by ref; in_clear is forwarded unchanged and its effect is decided natively.
  /// </summary>
  public void AddArea(Rectangle in_rect, MatrixKit in_world_to_window, bool in_clear) {
    HPS_pinvoke_hps_sprk_ooc.HPS_OOC_AreaHighlightTracker_AddArea(cptr, ref in_rect, MatrixKit.getCPtr(in_world_to_window), in_clear);
    if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
  }

  /// <summary>
  /// Pins the plane array for the duration of the call and passes its length as the count; a null
  /// array throws on Length.
  /// </summary>
  public unsafe void AddSection(Plane[] in_planes, bool in_clear) {
    fixed (Plane* in_planes_ptr = in_planes) {
      HPS_pinvoke_hps_sprk_ooc.HPS_OOC_AreaHighlightTracker_AddSection_0(cptr, (System.IntPtr) in_planes_ptr, in_planes.Length, in_clear);
      if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
    }
  }

  /// <summary>
  /// Separate native entry with no in_clear argument; the pinning and the count work as in the
  /// other overload.
  /// </summary>
  public unsafe void AddSection(Plane[] in_planes) {
    fixed (Plane* in_planes_ptr = in_planes) {
      HPS_pinvoke_hps_sprk_ooc.HPS_OOC_AreaHighlightTracker_AddSection_1(cptr, (System.IntPtr) in_planes_ptr, in_planes.Length);
      if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
    }
  }

  /// <summary>
  /// The world point is passed by ref together with the in_clear flag.
  /// </summary>
  public void AddPoint(WorldPoint in_point, bool in_clear) {
    HPS_pinvoke_hps_sprk_ooc.HPS_OOC_AreaHighlightTracker_AddPoint(cptr, ref in_point, in_clear);
    if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
  }

  /// <summary>
  /// Same shape as Area.Intersects, answered by the native tracker instead of a single area.
  /// </summary>
  public bool Intersects(SimpleCuboid world_space_bounding) {
    bool ret = HPS_pinvoke_hps_sprk_ooc.HPS_OOC_AreaHighlightTracker_Intersects_0(cptr, ref world_space_bounding);
    if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
    return ret;
  }

  public bool Intersects(HPS.Point world_space_point) {
    bool ret = HPS_pinvoke_hps_sprk_ooc.HPS_OOC_AreaHighlightTracker_Intersects_1(cptr, ref world_space_point);
    if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
    return ret;
  }

  /// <summary>
  /// The native area array is wrapped in an owning AreaArray, copied into an OOC.Area[] by
  /// ShowArray, then disposed, which releases the native array.
  /// </summary>
  public OOC.Area[] GetAreas() {
    IntPtr ret;
    HPS_pinvoke_hps_sprk_ooc.HPS_OOC_AreaHighlightTracker_GetAreas(cptr, out ret);
    if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
    AreaArray ret_vec = new AreaArray(ret, true);
    OOC.Area[] ret_conv;
    ret_vec.ShowArray(out ret_conv);
    ret_vec.Dispose();
    return ret_conv;
  }

  /// <summary>
  /// The Canvas, WindowKey and SegmentKey getters each return a new owning wrapper around the
  /// native object they receive.
  /// </summary>
  public Canvas GetCanvas() {
    Canvas ret = new Canvas(HPS_pinvoke_hps_sprk_ooc.HPS_OOC_AreaHighlightTracker_GetCanvas(cptr), true);
    if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
    return ret;
  }

  public WindowKey GetWindowKey() {
    WindowKey ret = new WindowKey(HPS_pinvoke_hps_sprk_ooc.HPS_OOC_AreaHighlightTracker_GetWindowKey(cptr), true);
    if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
    return ret;
  }

  public SegmentKey GetAreaCameraSegment() {
    SegmentKey ret = new SegmentKey(HPS_pinvoke_hps_sprk_ooc.HPS_OOC_AreaHighlightTracker_GetAreaCameraSegment(cptr), true);
    if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
    return ret;
  }

  /// <summary>
  /// Returns the native inspecting flag unchanged.
  /// </summary>
  public bool GetInspecting() {
    bool ret = HPS_pinvoke_hps_sprk_ooc.HPS_OOC_AreaHighlightTracker_GetInspecting(cptr);
    if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
    return ret;
  }

  /// <summary>
  /// Creates the Process delegate only when the runtime type is a subclass that declares its own
  /// Process. It then registers it, or null, with native code. Example: a subclass that overrides
  /// Process gets Director0 registered; the plain base class registers null.
  /// </summary>
  private void DirectorConnect() {
    if (IsUserDerived()) {
      if (DerivedClassHasMethod("Process", methodTypes0)) {
        hpsDelegate0 = new AreaHighlightTrackerDelegate_0(Director0);
      }
    }
    HPS_pinvoke_hps_sprk_ooc.HPS_OOC_AreaHighlightTracker_RegisterCallbacks(cptr, hpsDelegate0);
  }

  /// <summary>
  /// IsSubclassOf is false for the type itself, so an exact AreaHighlightTracker counts as not
  /// user-derived.
  /// </summary>
  protected virtual bool IsUserDerived() {
    System.Type myType = GetType();
    System.Type baseType = typeof(AreaHighlightTracker);
    return myType.IsSubclassOf(baseType);
  }

  /// <summary>
  /// GetMethod with exact parameter types returns the most derived declaration of the method. If
  /// that declaration sits in a type below this class, a subclass has overridden it. Example: class
  /// T : AreaHighlightTracker overriding Process gives DeclaringType T and returns true; without
  /// the override DeclaringType is AreaHighlightTracker and it returns false.
  /// </summary>
  protected virtual bool DerivedClassHasMethod(string methodName, System.Type[] methodTypes) {
    System.Reflection.MethodInfo methodInfo = GetType().GetMethod(
        methodName,
        System.Reflection.BindingFlags.Public |
        System.Reflection.BindingFlags.NonPublic |
        System.Reflection.BindingFlags.Instance,
        null,
        methodTypes,
        null
    );

    System.Type declaringType = methodInfo.DeclaringType;

    return declaringType.IsSubclassOf(typeof(AreaHighlightTracker));
  }

  /// <summary>
  /// Signature declared for DtorCallback's attribute.
  /// </summary>
  public delegate void DtorDelegate(IntPtr cPtr);

  /// <summary>
  /// Looks up the managed tracker for the native address, converts the native key array into
  /// HPS.Key[] through an owning KeyArray, and calls the virtual Process, which dispatches to the
  /// subclass override.
  /// </summary>
  [MonoPInvokeCallbackAttribute(typeof(AreaHighlightTrackerDelegate_0))]
  private static void Director0(IntPtr cPtr, IntPtr shell_keys) {
    AreaHighlightTracker obj = AreaHighlightTracker.FindCachedObject(cPtr);
    HPS.Key[] shell_keys_conv;
    HPS.KeyArray ret_vec0 = new HPS.KeyArray(shell_keys, true);
    ret_vec0.ShowArray(out shell_keys_conv);
    obj.Process(shell_keys_conv);
  }


  /// <summary>
  /// Shared by every tracker. SupportsRecursion lets a thread that already holds the lock enter it
  /// again instead of getting LockRecursionException.
  /// </summary>
  protected static System.Threading.ReaderWriterLockSlim mapLock = new System.Threading.ReaderWriterLockSlim(System.Threading.LockRecursionPolicy.SupportsRecursion);
  /// <summary>
  /// Static map from native address to managed tracker. Its strong references keep cached trackers
  /// alive until their entries are removed.
  /// </summary>
  protected static Dictionary<IntPtr, AreaHighlightTracker> cachedObjects = new Dictionary<IntPtr, AreaHighlightTracker>();
}

/// <summary>
/// Notifier wrapper on top of IONotifier. It inherits cptr and cMemOwn and overrides deleteCptr so
/// deletion goes to the ImportNotifier native destructor.
/// </summary>
public class ImportNotifier : IONotifier {
  /// <summary>
  /// Only adopts the pointer; ownership handling is left to the inherited state.
  /// </summary>
  internal ImportNotifier(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {
  }

  protected internal override void deleteCptr() {
    HPS_pinvoke_hps_sprk_ooc.HPS_OOC_ImportNotifier_delete(cptr);
  }

  ~ImportNotifier() {
    Dispose();
  }

  /// <summary>
  /// Runs the usual owned-object cleanup through this class's deleteCptr, then calls base.Dispose,
  /// all inside the same lock.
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
  /// Default-constructs an owning native notifier.
  /// </summary>
  public ImportNotifier() : this(IntPtr.Zero, false) {
    IntPtr ret = HPS_pinvoke_hps_sprk_ooc.HPS_OOC_ImportNotifier_ImportNotifier_0();
    rebind(ret, true);
    if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
  }

  /// <summary>
  /// Copies another ImportNotifier natively; a null argument leaves a zero-handle wrapper.
  /// </summary>
  public ImportNotifier(OOC.ImportNotifier in_that) : this(IntPtr.Zero, false) {
    if (in_that != null) {
      IntPtr ret = HPS_pinvoke_hps_sprk_ooc.HPS_OOC_ImportNotifier_ImportNotifier_1(HPS.Object.getCPtr(in_that));
      rebind(ret, true);
      if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
    }
  }

  /// <summary>
  /// Builds a notifier from any IONotifier handle through a separate native entry; a null argument
  /// again leaves a zero-handle wrapper.
  /// </summary>
  public ImportNotifier(IONotifier in_that) : this(IntPtr.Zero, false) {
    if (in_that != null) {
      IntPtr ret = HPS_pinvoke_hps_sprk_ooc.HPS_OOC_ImportNotifier_ImportNotifier_2(HPS.Object.getCPtr(in_that));
      rebind(ret, true);
      if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
    }
  }

  /// <summary>
  /// Returns the native type tag for this object instead of a managed constant.
  /// </summary>
  public override HPS.Type ObjectType() {
    HPS.Type ret = HPS_pinvoke_hps_sprk_ooc.HPS_OOC_ImportNotifier_ObjectType(cptr);
    if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
    return ret;
  }

  /// <summary>
  /// Native assignment from in_that into this object; the wrapper keeps its own pointer and
  /// ownership.
  /// </summary>
  public void Assign(OOC.ImportNotifier in_that) {
    HPS_pinvoke_hps_sprk_ooc.HPS_OOC_ImportNotifier_Assign(cptr, HPS.Object.getCPtr(in_that));
    if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
  }

  /// <summary>
  /// The Model returned owns the native object handed back.
  /// </summary>
  public Model GetTarget() {
    Model ret = new Model(HPS_pinvoke_hps_sprk_ooc.HPS_OOC_ImportNotifier_GetTarget(cptr), true);
    if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
    return ret;
  }
}

/// <summary>
/// Import options on top of Sprocket. Set methods return this so calls chain; Show methods read
/// values back into out parameters and return the native boolean; Unset methods clear a setting.
/// </summary>
public class ImportOptionsKit : Sprocket {
  internal ImportOptionsKit(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {
  }

  protected internal override void deleteCptr() {
    HPS_pinvoke_hps_sprk_ooc.HPS_OOC_ImportOptionsKit_delete(cptr);
  }

  ~ImportOptionsKit() {
    Dispose();
  }

  /// <summary>
  /// Same owned-object cleanup as the other wrappers, followed by base.Dispose under the same lock.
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

  public ImportOptionsKit() : this(IntPtr.Zero, false) {
    IntPtr ret = HPS_pinvoke_hps_sprk_ooc.HPS_OOC_ImportOptionsKit_ImportOptionsKit_0();
    rebind(ret, true);
    if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
  }

  /// <summary>
  /// Native copy of in_kit; a null in_kit leaves a zero-handle kit.
  /// </summary>
  public ImportOptionsKit(OOC.ImportOptionsKit in_kit) : this(IntPtr.Zero, false) {
    if (in_kit != null) {
      IntPtr ret = HPS_pinvoke_hps_sprk_ooc.HPS_OOC_ImportOptionsKit_ImportOptionsKit_1(OOC.ImportOptionsKit.getCPtr(in_kit));
      rebind(ret, true);
      if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
    }
  }

  public override HPS.Type ObjectType() {
    HPS.Type ret = HPS_pinvoke_hps_sprk_ooc.HPS_OOC_ImportOptionsKit_ObjectType(cptr);
    if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
    return ret;
  }

  /// <summary>
  /// Wraps the native default kit with ownership, so each call yields a kit the caller disposes.
  /// </summary>
  public static OOC.ImportOptionsKit GetDefault() {
    OOC.ImportOptionsKit ret = new OOC.ImportOptionsKit(HPS_pinvoke_hps_sprk_ooc.HPS_OOC_ImportOptionsKit_GetDefault(), true);
    if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
    return ret;
  }

  /// <summary>
  /// Copies in_kit's settings into this kit natively; in_kit keeps its own native object.
  /// </summary>
  public void Set(OOC.ImportOptionsKit in_kit) {
    HPS_pinvoke_hps_sprk_ooc.HPS_OOC_ImportOptionsKit_Set(cptr, OOC.ImportOptionsKit.getCPtr(in_kit));
    if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
  }

  /// <summary>
  /// out_kit is first created as a new owning empty kit; native code then copies this kit's
  /// settings into it.
  /// </summary>
  public void Show(out OOC.ImportOptionsKit out_kit) {
    out_kit = new OOC.ImportOptionsKit();
    HPS_pinvoke_hps_sprk_ooc.HPS_OOC_ImportOptionsKit_Show(cptr, OOC.ImportOptionsKit.getCPtr(out_kit));
    if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
  }

  public override bool Empty() {
    bool ret = HPS_pinvoke_hps_sprk_ooc.HPS_OOC_ImportOptionsKit_Empty(cptr);
    if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
    return ret;
  }

  /// <summary>
  /// Rejects null and non-kit objects, then compares natively through the typed Equals.
  /// </summary>
  public override bool Equals(object obj) {
    if (obj == null) {
      return false;
    }
    OOC.ImportOptionsKit other = obj as OOC.ImportOptionsKit;
    if ((object) other == null) {
      return false;
    }
    return Equals(other);
  }
  
  /// <summary>
  /// The object casts avoid recursion into this operator; the same instance or two nulls are equal,
  /// and a single null is unequal.
  /// </summary>
  public static bool operator==(OOC.ImportOptionsKit a, OOC.ImportOptionsKit b) {
    if ((object) a == (object) b) {
      return true;
    }
    if ((object) a == null || (object) b == null) {
      return false;
    }
    return a.Equals(b);
  }
  
  public static bool operator!=(OOC.ImportOptionsKit a, OOC.ImportOptionsKit b) {
    return !(a == b);
  }
  
  /// <summary>
  /// Mixes the instance ID's hash with shifts and XORs in sequence. In C#'s default unchecked
  /// context the multiplication wraps on overflow instead of throwing, and &gt;&gt; on int is an
  /// arithmetic shift that copies the sign bit.
  /// </summary>
  public override int GetHashCode() {
    int hash = GetInstanceID().GetHashCode();
    hash = (hash ^ 61) ^ (hash >> 16);
    hash = hash + (hash << 3);
    hash = hash ^ (hash >> 4);
    hash = hash * 0x27d4eb2d;
    hash = hash ^ (hash >> 15);
    return hash;
  }

  public bool Equals(OOC.ImportOptionsKit in_kit) {
    bool ret = HPS_pinvoke_hps_sprk_ooc.HPS_OOC_ImportOptionsKit_Equals(cptr, OOC.ImportOptionsKit.getCPtr(in_kit));
    if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
    return ret;
  }

  /// <summary>
  /// Returns this so calls chain; a null target reaches native code as a zero handle.
  /// </summary>
  public OOC.ImportOptionsKit SetTarget(Model in_target) {
    HPS_pinvoke_hps_sprk_ooc.HPS_OOC_ImportOptionsKit_SetTarget(cptr, HPS.Object.getCPtr(in_target));
    if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
    return this;
  }

  /// <summary>
  /// out_model is first a new Model that native code fills in. If Type() then differs from
  /// ObjectType(), castObject replaces it with a wrapper matching the native object's type.
  /// </summary>
  public bool ShowTarget(out Model out_model) {
    out_model = new Model();
    bool ret = HPS_pinvoke_hps_sprk_ooc.HPS_OOC_ImportOptionsKit_ShowTarget(cptr, HPS.Object.getCPtr(out_model));
    if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
    if (out_model.Type() != out_model.ObjectType()) {
      out_model = (Model)HPS.sprk_ooc.HPSInternalTypeCast.castObject(out_model);
    }
    return ret;
  }

  public OOC.ImportOptionsKit UnsetTarget() {
    HPS_pinvoke_hps_sprk_ooc.HPS_OOC_ImportOptionsKit_UnsetTarget(cptr);
    if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
    return this;
  }

  /// <summary>
  /// Stores the manual-updates flag natively and returns this.
  /// </summary>
  public OOC.ImportOptionsKit SetManualUpdates(bool in_manual_updates) {
    HPS_pinvoke_hps_sprk_ooc.HPS_OOC_ImportOptionsKit_SetManualUpdates(cptr, in_manual_updates);
    if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
    return this;
  }

  /// <summary>
  /// The flag comes back through the out parameter alongside the native boolean.
  /// </summary>
  public bool ShowManualUpdates(out bool out_manual_updates) {
    bool ret = HPS_pinvoke_hps_sprk_ooc.HPS_OOC_ImportOptionsKit_ShowManualUpdates(cptr, out out_manual_updates);
    if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
    return ret;
  }

  public OOC.ImportOptionsKit UnsetManualUpdates() {
    HPS_pinvoke_hps_sprk_ooc.HPS_OOC_ImportOptionsKit_UnsetManualUpdates(cptr);
    if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
    return this;
  }

  /// <summary>
  /// Stores the center-bounding flag natively and returns this for chaining.
  /// </summary>
  public OOC.ImportOptionsKit SetCenterBounding(bool in_center_bounding) {
    HPS_pinvoke_hps_sprk_ooc.HPS_OOC_ImportOptionsKit_SetCenterBounding(cptr, in_center_bounding);
    if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
    return this;
  }

  public bool ShowCenterBounding(out bool out_center_bounding) {
    bool ret = HPS_pinvoke_hps_sprk_ooc.HPS_OOC_ImportOptionsKit_ShowCenterBounding(cptr, out out_center_bounding);
    if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
    return ret;
  }

  public OOC.ImportOptionsKit UnsetCenterBounding() {
    HPS_pinvoke_hps_sprk_ooc.HPS_OOC_ImportOptionsKit_UnsetCenterBounding(cptr);
    if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
    return this;
  }

  /// <summary>
  /// Sends the three offsets to native code as doubles and returns this.
  /// </summary>
  public OOC.ImportOptionsKit SetTranslation(double in_x, double in_y, double in_z) {
    HPS_pinvoke_hps_sprk_ooc.HPS_OOC_ImportOptionsKit_SetTranslation(cptr, in_x, in_y, in_z);
    if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
    return this;
  }

  /// <summary>
  /// Fills all three out offsets from native code and returns the native boolean.
  /// </summary>
  public bool ShowTranslation(out double out_x, out double out_y, out double out_z) {
    bool ret = HPS_pinvoke_hps_sprk_ooc.HPS_OOC_ImportOptionsKit_ShowTranslation(cptr, out out_x, out out_y, out out_z);
    if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
    return ret;
  }

  public OOC.ImportOptionsKit UnsetTranslation() {
    HPS_pinvoke_hps_sprk_ooc.HPS_OOC_ImportOptionsKit_UnsetTranslation(cptr);
    if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
    return this;
  }

  /// <summary>
  /// Caches the tracker before the native call so its Process override stays reachable through
  /// Director0. The entry is removed only if a native error is pending, so on success the tracker
  /// stays cached after this returns. A null tracker throws in StoreCachedObject.
  /// </summary>
  public OOC.ImportOptionsKit SetAreaHighlightTracker(OOC.AreaHighlightTracker in_area_highlight_tracker) {
    OOC.AreaHighlightTracker.StoreCachedObject(in_area_highlight_tracker);
    HPS_pinvoke_hps_sprk_ooc.HPS_OOC_ImportOptionsKit_SetAreaHighlightTracker(cptr, OOC.AreaHighlightTracker.getCPtr(in_area_highlight_tracker));
    if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) {
      OOC.AreaHighlightTracker.RemoveCachedObject(in_area_highlight_tracker);
    throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
    }

    return this;
  }

  /// <summary>
  /// Clears the tracker setting natively; the tracker's cache entry is left as it is.
  /// </summary>
  public OOC.ImportOptionsKit UnsetAreaHighlightTracker() {
    HPS_pinvoke_hps_sprk_ooc.HPS_OOC_ImportOptionsKit_UnsetAreaHighlightTracker(cptr);
    if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
    return this;
  }

  /// <summary>
  /// Clears every setting in one native call and returns this.
  /// </summary>
  public OOC.ImportOptionsKit UnsetEverything() {
    HPS_pinvoke_hps_sprk_ooc.HPS_OOC_ImportOptionsKit_UnsetEverything(cptr);
    if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
    return this;
  }
}

/// <summary>
/// Gives access to the static Import entry points; an instance can only be built by copying another
/// File.
/// </summary>
public class File : IDisposable {
  protected HandleRef cptr;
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

  internal static HandleRef getCPtr(OOC.File obj, bool takeCMemoryOwn = false) {
    if (obj != null) {
      if (takeCMemoryOwn) {
        obj.cMemOwn = false;
      }
      return obj.cptr;
    }
    return new HandleRef(null, IntPtr.Zero);
  }

  protected internal virtual void deleteCptr() {
    HPS_pinvoke_hps_sprk_ooc.HPS_OOC_File_delete(cptr);
  }

  ~File() {
    Dispose();
  }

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
  /// Starts a native import with in_options and wraps the notifier it returns with ownership.
  /// </summary>
  public static OOC.ImportNotifier Import(string in_file_name, OOC.ImportOptionsKit in_options) {
    OOC.ImportNotifier ret = new OOC.ImportNotifier(HPS_pinvoke_hps_sprk_ooc.HPS_OOC_File_Import_0(in_file_name, OOC.ImportOptionsKit.getCPtr(in_options)), true);
    if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
    return ret;
  }

  /// <summary>
  /// Overload that reports through the caller's notifier; the notifier keeps its ownership.
  /// </summary>
  public static void Import(string in_file_name, OOC.ImportOptionsKit in_options, OOC.ImportNotifier in_notifier) {
    HPS_pinvoke_hps_sprk_ooc.HPS_OOC_File_Import_1(in_file_name, OOC.ImportOptionsKit.getCPtr(in_options), OOC.ImportNotifier.getCPtr(in_notifier));
    if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
  }

  public File(OOC.File in_that) : this(IntPtr.Zero, false) {
    if (in_that != null) {
      IntPtr ret = HPS_pinvoke_hps_sprk_ooc.HPS_OOC_File_File(OOC.File.getCPtr(in_that));
      rebind(ret, true);
      if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
    }
  }
}

/// <summary>
/// Wrapper handed to Synchronized.Actions while PointCloud.Synchronize runs. Each edit method
/// returns a Result code, with Success equal to 0.
/// </summary>
public class SynchronizedActions : IDisposable {
  protected HandleRef cptr;
  protected bool cMemOwn;

  internal SynchronizedActions(IntPtr cPtr, bool cMemoryOwn) {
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

  internal static HandleRef getCPtr(OOC.SynchronizedActions obj, bool takeCMemoryOwn = false) {
    if (obj != null) {
      if (takeCMemoryOwn) {
        obj.cMemOwn = false;
      }
      return obj.cptr;
    }
    return new HandleRef(null, IntPtr.Zero);
  }

  protected internal virtual void deleteCptr() {
    HPS_pinvoke_hps_sprk_ooc.HPS_OOC_SynchronizedActions_delete(cptr);
  }

  ~SynchronizedActions() {
    Dispose();
  }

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
  /// A null node_handle arrives as a zero handle; the outcome is reported only through the Result
  /// value.
  /// </summary>
  public OOC.SynchronizedActions.Result DeleteNode(OOC.NodeHandle node_handle) {
    OOC.SynchronizedActions.Result ret = HPS_pinvoke_hps_sprk_ooc.HPS_OOC_SynchronizedActions_DeleteNode(cptr, OOC.NodeHandle.getCPtr(node_handle));
    if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
    return ret;
  }

  /// <summary>
  /// Pins point_indices and passes count as given, separately from the array. Nothing here ties
  /// count to point_indices.Length, so the caller keeps the two consistent. A null array pins to a
  /// null pointer, and no Length is read.
  /// </summary>
  public unsafe OOC.SynchronizedActions.Result DeleteSpecificPoints(OOC.NodeHandle node_handle, int[] point_indices, ulong count) {
    OOC.SynchronizedActions.Result ret;
    fixed (int* v2 = point_indices) {
    ret = HPS_pinvoke_hps_sprk_ooc.HPS_OOC_SynchronizedActions_DeleteSpecificPoints(cptr, OOC.NodeHandle.getCPtr(node_handle), (System.IntPtr) v2, count);
    if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
  }
    return ret;
  }

  /// <summary>
  /// Runs the native optimisation and returns its Result.
  /// </summary>
  public OOC.SynchronizedActions.Result OptimizeDeltas() {
    OOC.SynchronizedActions.Result ret = HPS_pinvoke_hps_sprk_ooc.HPS_OOC_SynchronizedActions_OptimizeDeltas(cptr);
    if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
    return ret;
  }

  /// <summary>
  /// Native copy; a null in_that leaves a zero-handle wrapper.
  /// </summary>
  public SynchronizedActions(OOC.SynchronizedActions in_that) : this(IntPtr.Zero, false) {
    if (in_that != null) {
      IntPtr ret = HPS_pinvoke_hps_sprk_ooc.HPS_OOC_SynchronizedActions_SynchronizedActions(OOC.SynchronizedActions.getCPtr(in_that));
      rebind(ret, true);
      if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
    }
  }
  /// <summary>
  /// Values cross the native boundary as int, so each name must keep its number.
  /// </summary>
  public enum Result : int { Success = 0, ErrorInvalidNode = 1, ErrorInvalidPointCloud = 2, ErrorUnknownFailure = 3, ErrorInternalFailure = 4, ErrorCouldNotFindNode = 5, ErrorInputIndicesAreNotStrictlyIncreasing = 6, ErrorIllegalInputIndices = 7, ErrorCorruptNode = 8, ErrorFileSystemFailure = 9,  }
}

/// <summary>
/// Query filter whose five hooks (RejectPointsInMemory, RejectPointsOnDisk, RejectNode,
/// RejectBounding and AcceptPoint) can be overridden in a subclass. Native code calls them through
/// Director0 to Director4, finding the managed filter in the static cachedObjects map that
/// PointCloud.QueryPoints fills.
/// </summary>
public class QueryFilter : IDisposable {
  protected HandleRef cptr;
  protected bool cMemOwn;

  internal static QueryFilter FindCachedObject(IntPtr cptr) {
    QueryFilter ret = null;
    mapLock.EnterReadLock();
    try {
      if (cachedObjects.ContainsKey(cptr)) {
        ret = cachedObjects[cptr];
      }
    } finally {
      mapLock.ExitReadLock();
    }
    return ret;
  }

  internal static QueryFilter FindCachedObject(QueryFilter obj) {
    QueryFilter ret = FindCachedObject(obj.cptr.Handle);
    if (ret == null) {
      return obj;
    }
    return ret;
  }

  internal static QueryFilter NewCachedObject(IntPtr cPtr, bool cMemoryOwn) {
    QueryFilter ret = FindCachedObject(cPtr);
    if (ret == null) {
      ret = new QueryFilter(cPtr, cMemoryOwn);
    }
    return ret;
  }

  internal static void StoreCachedObject(QueryFilter obj) {
    mapLock.EnterWriteLock();
    try {
      cachedObjects[obj.cptr.Handle] = obj;
    } finally {
      mapLock.ExitWriteLock();
    }
  }

  internal static void RemoveCachedObject(IntPtr cPtr) {
    mapLock.EnterWriteLock();
    try {
      cachedObjects.Remove(cPtr);
    } finally {
      mapLock.ExitWriteLock();
    }
  }

  internal static void RemoveCachedObject(QueryFilter obj) {
    RemoveCachedObject(obj.cptr.Handle);
  }

  internal static void RemoveCachedObjects(IntPtr[] arr) {
    foreach (IntPtr cPtr in arr) {
      RemoveCachedObject(cPtr);
    }
  }

  internal static void RemoveCachedObjects(QueryFilter[] arr) {
    foreach (QueryFilter obj in arr) {
      RemoveCachedObject(obj);
    }
  }

  [MonoPInvokeCallbackAttribute(typeof(DtorDelegate))]
  protected static void DtorCallback(IntPtr p) {
    RemoveCachedObject(p);
  }

  internal QueryFilter(IntPtr cPtr, bool cMemoryOwn) {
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

  internal static HandleRef getCPtr(QueryFilter obj, bool takeCMemoryOwn = false) {
    if (obj != null) {
      if (takeCMemoryOwn) {
        obj.cMemOwn = false;
      }
      return obj.cptr;
    }
    return new HandleRef(null, IntPtr.Zero);
  }

  protected internal virtual void deleteCptr() {
    HPS_pinvoke_hps_sprk_ooc.HPS_OOC_QueryFilter_delete(cptr);
  }

  ~QueryFilter() {
    Dispose();
  }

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
  /// Creates the native filter, owns it, and registers any overridden hooks through DirectorConnect
  /// before returning.
  /// </summary>
  public QueryFilter() : this(IntPtr.Zero, false) {
    IntPtr ret = HPS_pinvoke_hps_sprk_ooc.HPS_OOC_QueryFilter_QueryFilter_0();
    rebind(ret, true);
    DirectorConnect();
    if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
  }

  /// <summary>
  /// The copy runs DirectorConnect as well, so a subclass copy registers its own overrides with its
  /// own native filter.
  /// </summary>
  public QueryFilter(OOC.QueryFilter in_that) : this(IntPtr.Zero, false) {
    if (in_that != null) {
      IntPtr ret = HPS_pinvoke_hps_sprk_ooc.HPS_OOC_QueryFilter_QueryFilter_1(OOC.QueryFilter.getCPtr(in_that));
      rebind(ret, true);
      DirectorConnect();
      if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
    }
  }

  /// <summary>
  /// The exact base type calls the ordinary native entry, and any subclass calls the Explicit one,
  /// so an override calling base.RejectPointsInMemory takes the Explicit path. The other four hooks
  /// branch the same way.
  /// </summary>
  public virtual bool RejectPointsInMemory() {
    bool ret;

    if (this.GetType() == typeof(OOC.QueryFilter)) {
      ret = HPS_pinvoke_hps_sprk_ooc.HPS_OOC_QueryFilter_RejectPointsInMemory(cptr);
    } else {
      ret = HPS_pinvoke_hps_sprk_ooc.HPS_OOC_QueryFilter_ExplicitRejectPointsInMemory(cptr);
    }
    if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
    return ret;
  }

  public virtual bool RejectPointsOnDisk() {
    bool ret;

    if (this.GetType() == typeof(OOC.QueryFilter)) {
      ret = HPS_pinvoke_hps_sprk_ooc.HPS_OOC_QueryFilter_RejectPointsOnDisk(cptr);
    } else {
      ret = HPS_pinvoke_hps_sprk_ooc.HPS_OOC_QueryFilter_ExplicitRejectPointsOnDisk(cptr);
    }
    if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
    return ret;
  }

  /// <summary>
  /// Native-callable shape of RejectNode: the filter's native address and a raw node-handle
  /// pointer.
  /// </summary>
  public delegate bool QueryFilterDelegate_2(IntPtr cPtr, IntPtr node_handle);
  /// <summary>
  /// Parameter list reflection uses to find a RejectNode(OOC.NodeHandle) override.
  /// </summary>
  private static System.Type[] methodTypes2 = new System.Type[] { typeof(OOC.NodeHandle) };
  public virtual bool RejectNode(OOC.NodeHandle node_handle) {
    bool ret;

    if (this.GetType() == typeof(OOC.QueryFilter)) {
      ret = HPS_pinvoke_hps_sprk_ooc.HPS_OOC_QueryFilter_RejectNode(cptr, OOC.NodeHandle.getCPtr(node_handle));
    } else {
      ret = HPS_pinvoke_hps_sprk_ooc.HPS_OOC_QueryFilter_ExplicitRejectNode(cptr, OOC.NodeHandle.getCPtr(node_handle));
    }
    if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
    return ret;
  }

  /// <summary>
  /// Both bounds are passed by ref; the boolean comes from the native default or explicit entry,
  /// depending on runtime type.
  /// </summary>
  public virtual bool RejectBounding(Point min_bound, Point max_bound) {
    bool ret;

    if (this.GetType() == typeof(OOC.QueryFilter)) {
      ret = HPS_pinvoke_hps_sprk_ooc.HPS_OOC_QueryFilter_RejectBounding(cptr, ref min_bound, ref max_bound);
    } else {
      ret = HPS_pinvoke_hps_sprk_ooc.HPS_OOC_QueryFilter_ExplicitRejectBounding(cptr, ref min_bound, ref max_bound);
    }
    if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
    return ret;
  }

  /// <summary>
  /// The point goes by ref and point_index by value to the entry chosen by runtime type.
  /// </summary>
  public virtual bool AcceptPoint(Point point, ulong point_index) {
    bool ret;

    if (this.GetType() == typeof(OOC.QueryFilter)) {
      ret = HPS_pinvoke_hps_sprk_ooc.HPS_OOC_QueryFilter_AcceptPoint(cptr, ref point, point_index);
    } else {
      ret = HPS_pinvoke_hps_sprk_ooc.HPS_OOC_QueryFilter_ExplicitAcceptPoint(cptr, ref point, point_index);
    }
    if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
    return ret;
  }

  /// <summary>
  /// Kept in instance fields so each registered delegate stays reachable as long as the filter
  /// does. Any hook not overridden leaves its field null.
  /// </summary>
  private QueryFilterDelegate_0 hpsDelegate0 = null;
  private QueryFilterDelegate_1 hpsDelegate1 = null;
  private QueryFilterDelegate_2 hpsDelegate2 = null;
  private QueryFilterDelegate_3 hpsDelegate3 = null;
  private QueryFilterDelegate_4 hpsDelegate4 = null;

  /// <summary>
  /// Builds a delegate only for the hooks the subclass actually overrides, then registers all five
  /// slots at once. Example: a subclass overriding only AcceptPoint sets hpsDelegate4, and the
  /// other four go to native code as null.
  /// </summary>
  private void DirectorConnect() {
    if (IsUserDerived()) {
      if (DerivedClassHasMethod("RejectPointsInMemory", methodTypes0)) {
        hpsDelegate0 = new QueryFilterDelegate_0(Director0);
      }
      if (DerivedClassHasMethod("RejectPointsOnDisk", methodTypes1)) {
        hpsDelegate1 = new QueryFilterDelegate_1(Director1);
      }
      if (DerivedClassHasMethod("RejectNode", methodTypes2)) {
        hpsDelegate2 = new QueryFilterDelegate_2(Director2);
      }
      if (DerivedClassHasMethod("RejectBounding", methodTypes3)) {
        hpsDelegate3 = new QueryFilterDelegate_3(Director3);
      }
      if (DerivedClassHasMethod("AcceptPoint", methodTypes4)) {
        hpsDelegate4 = new QueryFilterDelegate_4(Director4);
      }
    }
    HPS_pinvoke_hps_sprk_ooc.HPS_OOC_QueryFilter_RegisterCallbacks(cptr, hpsDelegate0, hpsDelegate1, hpsDelegate2, hpsDelegate3, hpsDelegate4);
  }

  /// <summary>
  /// False for an exact QueryFilter, since IsSubclassOf excludes the type itself; DirectorConnect
  /// then registers five nulls.
  /// </summary>
  protected virtual bool IsUserDerived() {
    System.Type myType = GetType();
    System.Type baseType = typeof(QueryFilter);
    return myType.IsSubclassOf(baseType);
  }

  /// <summary>
  /// Reflection returns the most derived declaration matching the exact parameter types. A
  /// declaring type below QueryFilter means a subclass overrides that hook.
  /// </summary>
  protected virtual bool DerivedClassHasMethod(string methodName, System.Type[] methodTypes) {
    System.Reflection.MethodInfo methodInfo = GetType().GetMethod(
        methodName,
        System.Reflection.BindingFlags.Public |
        System.Reflection.BindingFlags.NonPublic |
        System.Reflection.BindingFlags.Instance,
        null,
        methodTypes,
        null
    );

    System.Type declaringType = methodInfo.DeclaringType;

    return declaringType.IsSubclassOf(typeof(QueryFilter));
  }

  public delegate void DtorDelegate(IntPtr cPtr);

  /// <summary>
  /// No parameters besides the native address; the same shape is used for RejectPointsOnDisk.
  /// </summary>
  public delegate bool QueryFilterDelegate_0(IntPtr cPtr);
  /// <summary>
  /// Empty parameter list, so reflection matches the parameterless RejectPointsInMemory.
  /// </summary>
  private static System.Type[] methodTypes0 = new System.Type[] { };
  /// <summary>
  /// Finds the cached filter for the native address and calls its virtual hook, which dispatches to
  /// the override.
  /// </summary>
  [MonoPInvokeCallbackAttribute(typeof(QueryFilterDelegate_0))]
  private static bool Director0(IntPtr cPtr) {
    return QueryFilter.FindCachedObject(cPtr).RejectPointsInMemory() ? true : false;
  }
  public delegate bool QueryFilterDelegate_1(IntPtr cPtr);
  private static System.Type[] methodTypes1 = new System.Type[] { };
  /// <summary>
  /// Same lookup-and-dispatch, for RejectPointsOnDisk.
  /// </summary>
  [MonoPInvokeCallbackAttribute(typeof(QueryFilterDelegate_1))]
  private static bool Director1(IntPtr cPtr) {
    return QueryFilter.FindCachedObject(cPtr).RejectPointsOnDisk() ? true : false;
  }
  /// <summary>
  /// Wraps the incoming node pointer with ownership false, so disposing that temporary NodeHandle
  /// never deletes the native handle it borrows.
  /// </summary>
  [MonoPInvokeCallbackAttribute(typeof(QueryFilterDelegate_2))]
  private static bool Director2(IntPtr cPtr, IntPtr node_handle) {
    return QueryFilter.FindCachedObject(cPtr).RejectNode(new OOC.NodeHandle(node_handle, false)) ? true : false;
  }
  /// <summary>
  /// Points travel by value in this callback shape, matching the managed Point struct layout.
  /// </summary>
  public delegate bool QueryFilterDelegate_3(IntPtr cPtr, Point min_bound, Point max_bound);
  /// <summary>
  /// Two Point parameters, so only a RejectBounding(Point, Point) override is found.
  /// </summary>
  private static System.Type[] methodTypes3 = new System.Type[] { typeof(Point), typeof(Point) };
  [MonoPInvokeCallbackAttribute(typeof(QueryFilterDelegate_3))]
  private static bool Director3(IntPtr cPtr, Point min_bound, Point max_bound) {
    return QueryFilter.FindCachedObject(cPtr).RejectBounding(min_bound, max_bound) ? true : false;
  }
  public delegate bool QueryFilterDelegate_4(IntPtr cPtr, Point point, ulong point_index);
  private static System.Type[] methodTypes4 = new System.Type[] { typeof(Point), typeof(ulong) };
  /// <summary>
  /// Passes the point and index straight to the virtual AcceptPoint.
  /// </summary>
  [MonoPInvokeCallbackAttribute(typeof(QueryFilterDelegate_4))]
  private static bool Director4(IntPtr cPtr, Point point, ulong point_index) {
    return QueryFilter.FindCachedObject(cPtr).AcceptPoint(point, point_index) ? true : false;
  }


  /// <summary>
  /// Shared by every filter; SupportsRecursion lets a thread already holding the lock enter it
  /// again.
  /// </summary>
  protected static System.Threading.ReaderWriterLockSlim mapLock = new System.Threading.ReaderWriterLockSlim(System.Threading.LockRecursionPolicy.SupportsRecursion);
  /// <summary>
  /// Static map from native address to managed filter; entries keep their filters alive until
  /// removed.
  /// </summary>
  protected static Dictionary<IntPtr, QueryFilter> cachedObjects = new Dictionary<IntPtr, QueryFilter>();
}

/// <summary>
/// Wraps the native iterator returned by PointCloud.QueryPoints. Each getter reads the current
/// position from native code, and Next advances it.
/// </summary>
public class QueryIterator : IDisposable {
  protected HandleRef cptr;
  protected bool cMemOwn;

  internal QueryIterator(IntPtr cPtr, bool cMemoryOwn) {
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

  internal static HandleRef getCPtr(OOC.QueryIterator obj, bool takeCMemoryOwn = false) {
    if (obj != null) {
      if (takeCMemoryOwn) {
        obj.cMemOwn = false;
      }
      return obj.cptr;
    }
    return new HandleRef(null, IntPtr.Zero);
  }

  protected internal virtual void deleteCptr() {
    HPS_pinvoke_hps_sprk_ooc.HPS_OOC_QueryIterator_delete(cptr);
  }

  ~QueryIterator() {
    Dispose();
  }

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
  /// Default-constructs an owning native iterator not produced by a query.
  /// </summary>
  public QueryIterator() : this(IntPtr.Zero, false) {
    IntPtr ret = HPS_pinvoke_hps_sprk_ooc.HPS_OOC_QueryIterator_QueryIterator();
    rebind(ret, true);
    if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
  }
  /// <summary>
  /// Alive is 0 and Dead is 1, and the remaining values are error codes; they cross the boundary as
  /// int.
  /// </summary>
  public enum Status : int { Alive = 0, Dead = 1, ErrorUnknownFailure = 2, ErrorFileSystemFailure = 3, ErrorDeserializationFailure = 4, ErrorCouldNotFindNode = 5, ErrorCorruptNode = 6,  }

  public OOC.QueryIterator.Status GetStatus() {
    OOC.QueryIterator.Status ret = HPS_pinvoke_hps_sprk_ooc.HPS_OOC_QueryIterator_GetStatus(cptr);
    if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
    return ret;
  }

  /// <summary>
  /// Returns a new owning NodeHandle for the current node on each call.
  /// </summary>
  public OOC.NodeHandle GetNodeHandle() {
    OOC.NodeHandle ret = new OOC.NodeHandle(HPS_pinvoke_hps_sprk_ooc.HPS_OOC_QueryIterator_GetNodeHandle(cptr), true);
    if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
    return ret;
  }

  /// <summary>
  /// Native code writes the color struct into the out local, which is returned by value.
  /// </summary>
  public RGBColor GetNodePointColor() {
    RGBColor ret;
    HPS_pinvoke_hps_sprk_ooc.HPS_OOC_QueryIterator_GetNodePointColor(cptr, out ret);
    if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
    return ret;
  }

  public Point GetNodePoint() {
    Point ret;
    HPS_pinvoke_hps_sprk_ooc.HPS_OOC_QueryIterator_GetNodePoint(cptr, out ret);
    if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
    return ret;
  }

  /// <summary>
  /// Index of the current point as reported by native code.
  /// </summary>
  public ulong GetNodePointIndex() {
    ulong ret = HPS_pinvoke_hps_sprk_ooc.HPS_OOC_QueryIterator_GetNodePointIndex(cptr);
    if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
    return ret;
  }
  /// <summary>
  /// Memory is 0 and Disk is 1, as returned by GetStorage.
  /// </summary>
  public enum Storage : int { Memory = 0, Disk = 1,  }

  public OOC.QueryIterator.Storage GetStorage() {
    OOC.QueryIterator.Storage ret = HPS_pinvoke_hps_sprk_ooc.HPS_OOC_QueryIterator_GetStorage(cptr);
    if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
    return ret;
  }

  /// <summary>
  /// Advances natively; GetStatus reports the resulting state.
  /// </summary>
  public void Next() {
    HPS_pinvoke_hps_sprk_ooc.HPS_OOC_QueryIterator_Next(cptr);
    if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
  }
}

/// <summary>
/// Handle to a native node. Equality is decided natively, and the node's segment and shell can be
/// read from it.
/// </summary>
public class NodeHandle : IDisposable {
  protected HandleRef cptr;
  protected bool cMemOwn;

  internal NodeHandle(IntPtr cPtr, bool cMemoryOwn) {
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

  internal static HandleRef getCPtr(NodeHandle obj, bool takeCMemoryOwn = false) {
    if (obj != null) {
      if (takeCMemoryOwn) {
        obj.cMemOwn = false;
      }
      return obj.cptr;
    }
    return new HandleRef(null, IntPtr.Zero);
  }

  protected internal virtual void deleteCptr() {
    HPS_pinvoke_hps_sprk_ooc.HPS_OOC_NodeHandle_delete(cptr);
  }

  ~NodeHandle() {
    Dispose();
  }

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
  /// Rejects null and non-NodeHandle objects, then defers to the native comparison.
  /// </summary>
  public override bool Equals(object obj) {
    if (obj == null) {
      return false;
    }
    OOC.NodeHandle other = obj as OOC.NodeHandle;
    if ((object) other == null) {
      return false;
    }
    return Equals(other);
  }
  
  /// <summary>
  /// Reference test through object casts first, then null handling, then native Equals.
  /// </summary>
  public static bool operator==(OOC.NodeHandle a, OOC.NodeHandle b) {
    if ((object) a == (object) b) {
      return true;
    }
    if ((object) a == null || (object) b == null) {
      return false;
    }
    return a.Equals(b);
  }
  
  public static bool operator!=(OOC.NodeHandle a, OOC.NodeHandle b) {
    return !(a == b);
  }
  
  /// <summary>
  /// Returns a constant, because equality is decided natively and equal handles may hold
  /// different native addresses.
  /// </summary>
  public override int GetHashCode() {
    return 0;
  }

  /// <summary>
  /// A null other is passed as a zero handle to the native comparison.
  /// </summary>
  public bool Equals(OOC.NodeHandle other) {
    bool ret = HPS_pinvoke_hps_sprk_ooc.HPS_OOC_NodeHandle_Equals(cptr, OOC.NodeHandle.getCPtr(other));
    if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
    return ret;
  }

  /// <summary>
  /// Native emptiness test; a zero-handle wrapper still makes the native call.
  /// </summary>
  public bool Empty() {
    bool ret = HPS_pinvoke_hps_sprk_ooc.HPS_OOC_NodeHandle_Empty(cptr);
    if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
    return ret;
  }

  /// <summary>
  /// Both getters return new owning key wrappers around what native code hands back.
  /// </summary>
  public SegmentKey GetSegment() {
    SegmentKey ret = new SegmentKey(HPS_pinvoke_hps_sprk_ooc.HPS_OOC_NodeHandle_GetSegment(cptr), true);
    if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
    return ret;
  }

  public ShellKey GetShell() {
    ShellKey ret = new ShellKey(HPS_pinvoke_hps_sprk_ooc.HPS_OOC_NodeHandle_GetShell(cptr), true);
    if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
    return ret;
  }
}

/// <summary>
/// Edit callback wrapper: a subclass overrides Actions, and PointCloud.Synchronize caches the
/// instance so Director0 can call that override with a borrowed SynchronizedActions.
/// </summary>
public class Synchronized : IDisposable {
  protected HandleRef cptr;
  protected bool cMemOwn;

  internal static Synchronized FindCachedObject(IntPtr cptr) {
    Synchronized ret = null;
    mapLock.EnterReadLock();
    try {
      if (cachedObjects.ContainsKey(cptr)) {
        ret = cachedObjects[cptr];
      }
    } finally {
      mapLock.ExitReadLock();
    }
    return ret;
  }

  internal static Synchronized FindCachedObject(Synchronized obj) {
    Synchronized ret = FindCachedObject(obj.cptr.Handle);
    if (ret == null) {
      return obj;
    }
    return ret;
  }

  internal static Synchronized NewCachedObject(IntPtr cPtr, bool cMemoryOwn) {
    Synchronized ret = FindCachedObject(cPtr);
    if (ret == null) {
      ret = new Synchronized(cPtr, cMemoryOwn);
    }
    return ret;
  }

  internal static void StoreCachedObject(Synchronized obj) {
    mapLock.EnterWriteLock();
    try {
      cachedObjects[obj.cptr.Handle] = obj;
    } finally {
      mapLock.ExitWriteLock();
    }
  }

  internal static void RemoveCachedObject(IntPtr cPtr) {
    mapLock.EnterWriteLock();
    try {
      cachedObjects.Remove(cPtr);
    } finally {
      mapLock.ExitWriteLock();
    }
  }

  internal static void RemoveCachedObject(Synchronized obj) {
    RemoveCachedObject(obj.cptr.Handle);
  }

  internal static void RemoveCachedObjects(IntPtr[] arr) {
    foreach (IntPtr cPtr in arr) {
      RemoveCachedObject(cPtr);
    }
  }

  internal static void RemoveCachedObjects(Synchronized[] arr) {
    foreach (Synchronized obj in arr) {
      RemoveCachedObject(obj);
    }
  }

  [MonoPInvokeCallbackAttribute(typeof(DtorDelegate))]
  protected static void DtorCallback(IntPtr p) {
    RemoveCachedObject(p);
  }

  internal Synchronized(IntPtr cPtr, bool cMemoryOwn) {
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

  internal static HandleRef getCPtr(OOC.Synchronized obj, bool takeCMemoryOwn = false) {
    if (obj != null) {
      if (takeCMemoryOwn) {
        obj.cMemOwn = false;
      }
      return obj.cptr;
    }
    return new HandleRef(null, IntPtr.Zero);
  }

  protected internal virtual void deleteCptr() {
    HPS_pinvoke_hps_sprk_ooc.HPS_OOC_Synchronized_delete(cptr);
  }

  ~Synchronized() {
    Dispose();
  }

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
  /// Creates the native object, owns it, and registers Actions through DirectorConnect if a
  /// subclass overrides it.
  /// </summary>
  public Synchronized() : this(IntPtr.Zero, false) {
    IntPtr ret = HPS_pinvoke_hps_sprk_ooc.HPS_OOC_Synchronized_Synchronized_0();
    rebind(ret, true);
    DirectorConnect();
    if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
  }

  /// <summary>
  /// Copies natively, then registers the copy's own override; a null in_that skips both.
  /// </summary>
  public Synchronized(OOC.Synchronized in_that) : this(IntPtr.Zero, false) {
    if (in_that != null) {
      IntPtr ret = HPS_pinvoke_hps_sprk_ooc.HPS_OOC_Synchronized_Synchronized_1(OOC.Synchronized.getCPtr(in_that));
      rebind(ret, true);
      DirectorConnect();
      if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
    }
  }

  /// <summary>
  /// Native-callable shape of Actions: this object's native address and a raw SynchronizedActions
  /// pointer; the Result is returned as the enum.
  /// </summary>
  public delegate OOC.SynchronizedActions.Result SynchronizedDelegate_0(IntPtr cPtr, IntPtr actions);
  private static System.Type[] methodTypes0 = new System.Type[] { typeof(OOC.SynchronizedActions) };
  /// <summary>
  /// The exact base type calls the ordinary native entry, while subclasses, including base.Actions
  /// calls from an override, use the Explicit entry.
  /// </summary>
  public virtual OOC.SynchronizedActions.Result Actions(OOC.SynchronizedActions actions) {
    OOC.SynchronizedActions.Result ret;

    if (this.GetType() == typeof(OOC.Synchronized)) {
      ret = HPS_pinvoke_hps_sprk_ooc.HPS_OOC_Synchronized_Actions(cptr, OOC.SynchronizedActions.getCPtr(actions));
    } else {
      ret = HPS_pinvoke_hps_sprk_ooc.HPS_OOC_Synchronized_ExplicitActions(cptr, OOC.SynchronizedActions.getCPtr(actions));
    }
    if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
    return ret;
  }

  /// <summary>
  /// Keeps the registered delegate reachable for the wrapper's lifetime; it stays null when Actions
  /// is not overridden.
  /// </summary>
  private SynchronizedDelegate_0 hpsDelegate0 = null;

  /// <summary>
  /// Registers Director0 only when a subclass declares its own Actions; otherwise null is
  /// registered.
  /// </summary>
  private void DirectorConnect() {
    if (IsUserDerived()) {
      if (DerivedClassHasMethod("Actions", methodTypes0)) {
        hpsDelegate0 = new SynchronizedDelegate_0(Director0);
      }
    }
    HPS_pinvoke_hps_sprk_ooc.HPS_OOC_Synchronized_RegisterCallbacks(cptr, hpsDelegate0);
  }

  protected virtual bool IsUserDerived() {
    System.Type myType = GetType();
    System.Type baseType = typeof(Synchronized);
    return myType.IsSubclassOf(baseType);
  }

  /// <summary>
  /// Reflection finds the most derived Actions(SynchronizedActions); a declaring type below
  /// Synchronized marks it as overridden.
  /// </summary>
  protected virtual bool DerivedClassHasMethod(string methodName, System.Type[] methodTypes) {
    System.Reflection.MethodInfo methodInfo = GetType().GetMethod(
        methodName,
        System.Reflection.BindingFlags.Public |
        System.Reflection.BindingFlags.NonPublic |
        System.Reflection.BindingFlags.Instance,
        null,
        methodTypes,
        null
    );

    System.Type declaringType = methodInfo.DeclaringType;

    return declaringType.IsSubclassOf(typeof(Synchronized));
  }

  public delegate void DtorDelegate(IntPtr cPtr);

  /// <summary>
  /// Wraps the actions pointer with ownership false, so the temporary wrapper never deletes the
  /// native object, then calls the cached instance's virtual Actions.
  /// </summary>
  [MonoPInvokeCallbackAttribute(typeof(SynchronizedDelegate_0))]
  private static OOC.SynchronizedActions.Result Director0(IntPtr cPtr, IntPtr actions) {
    return Synchronized.FindCachedObject(cPtr).Actions(new OOC.SynchronizedActions(actions, false));
  }


  /// <summary>
  /// Shared across all Synchronized instances; SupportsRecursion allows re-entry by a thread that
  /// already holds the lock.
  /// </summary>
  protected static System.Threading.ReaderWriterLockSlim mapLock = new System.Threading.ReaderWriterLockSlim(System.Threading.LockRecursionPolicy.SupportsRecursion);
  /// <summary>
  /// Static map from native address to managed instance; Synchronize adds and removes its entry
  /// around each call.
  /// </summary>
  protected static Dictionary<IntPtr, Synchronized> cachedObjects = new Dictionary<IntPtr, Synchronized>();
}

/// <summary>
/// Holds an output file name and a bounding box, passed to the PointCloud constructor that takes
/// options.
/// </summary>
public class PointCloudOptions : IDisposable {
  protected HandleRef cptr;
  protected bool cMemOwn;

  internal PointCloudOptions(IntPtr cPtr, bool cMemoryOwn) {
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

  internal static HandleRef getCPtr(OOC.PointCloudOptions obj, bool takeCMemoryOwn = false) {
    if (obj != null) {
      if (takeCMemoryOwn) {
        obj.cMemOwn = false;
      }
      return obj.cptr;
    }
    return new HandleRef(null, IntPtr.Zero);
  }

  protected internal virtual void deleteCptr() {
    HPS_pinvoke_hps_sprk_ooc.HPS_OOC_PointCloudOptions_delete(cptr);
  }

  ~PointCloudOptions() {
    Dispose();
  }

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
  /// Both bounds are passed by ref; the file name is marshalled as a string.
  /// </summary>
  public PointCloudOptions(string outputOOCFilename, Point min, Point max) : this(IntPtr.Zero, false) {
    IntPtr ret = HPS_pinvoke_hps_sprk_ooc.HPS_OOC_PointCloudOptions_PointCloudOptions_0(outputOOCFilename, ref min, ref max);
    rebind(ret, true);
    if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
  }

  public PointCloudOptions(OOC.PointCloudOptions in_that) : this(IntPtr.Zero, false) {
    if (in_that != null) {
      IntPtr ret = HPS_pinvoke_hps_sprk_ooc.HPS_OOC_PointCloudOptions_PointCloudOptions_1(OOC.PointCloudOptions.getCPtr(in_that));
      rebind(ret, true);
      if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
    }
  }

  /// <summary>
  /// The name pointer is wrapped in an owning InternalString, copied into a managed string, and
  /// freed before the pending check.
  /// </summary>
  public string GetOutputOOCFileName() {
    string ret;
    IntPtr v;
    HPS_pinvoke_hps_sprk_ooc.HPS_OOC_PointCloudOptions_GetOutputOOCFileName(cptr, out v);
    InternalString vv = new InternalString(v, true);
    ret = vv;
    vv.Dispose();
    if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
    return ret;
  }

  /// <summary>
  /// Native code writes each corner into an out local, which is returned by value.
  /// </summary>
  public Point GetBoundingBoxMin() {
    Point ret;
    HPS_pinvoke_hps_sprk_ooc.HPS_OOC_PointCloudOptions_GetBoundingBoxMin(cptr, out ret);
    if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
    return ret;
  }

  public Point GetBoundingBoxMax() {
    Point ret;
    HPS_pinvoke_hps_sprk_ooc.HPS_OOC_PointCloudOptions_GetBoundingBoxMax(cptr, out ret);
    if (HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Pending) throw HPS_pinvoke_hps_sprk_ooc.HPSPendingException.Get();
    return ret;
  }
}
  /// <summary>
  /// Status codes from CommitDeltasToFile; Success is 0, and the values cross the boundary as int,
  /// so none may be renumbered.
  /// </summary>
  public enum IOResult : int { Success = 0, ErrorInvalidPointCloud = 1, ErrorUnknownFailure = 2, ErrorNoOOCView = 3, ErrorCyclicFileDependencies = 4, ErrorSerializationFailure = 5, ErrorDeserializationFailure = 6, ErrorIllegalFileName = 7, ErrorFileSystemFailure = 8, ErrorOOCRootAlreadyExists = 9, ErrorInvalidBuffer = 10,  }
}
}

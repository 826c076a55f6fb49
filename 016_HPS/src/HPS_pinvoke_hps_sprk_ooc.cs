/*
 * Declares the managed-to-native bindings for the out-of-core library: areas, point clouds, area
 * highlight trackers, import options and notifiers, file import, synchronized actions, query
 * filters and iterators, node handles and point-cloud options. Native objects come back from
 * constructors and getters as raw IntPtr values and go back in as HandleRef, and every wrapped
 * type has a delete entry that releases it. The native side reports errors by calling one of eight
 * registered delegates, which build a managed exception and park it in a per-thread slot that
 * HPSPendingException exposes through Pending and Get. The registration runs once, from the static
 * constructor at the end, before the first entry point in this class is reached.
 */
using System;
using System.Runtime.InteropServices;

namespace HPS {

/// <summary>
/// Static holder for the extern declarations; its explicit static constructor ties
/// exception-callback registration to the first use of any member here.
/// </summary>
internal class HPS_pinvoke_hps_sprk_ooc {
  /// <summary>
  /// Unicode makes string parameters such as in_name, in_file_name and outputOOCFilename marshal as
  /// UTF-16 pointers; it only applies to entry points whose attribute sets CharSet to this
  /// constant, and the array entries that omit it take no strings.
  /// </summary>
  internal const CharSet CHARSET = CharSet.Unicode;
  /// <summary>
  /// Bare library name with no extension; the runtime adds the platform prefix and suffix when
  /// probing, and every DllImport in this class refers to this constant, so renaming the native
  /// library means changing only this line.
  /// </summary>
  internal const string HPSDLL = "hps_sprk_ooc";

  /// <summary>
  /// ShowArray gets no length argument, so the caller must size its IntPtr[] from this count first;
  /// for example, if Count returns 3 the buffer must be new IntPtr[3] or larger, or the native side
  /// writes past its end.
  /// </summary>
  [DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_AreaArray_Count")]
public static extern int HPS_AreaArray_Count(HandleRef obj);

/// <summary>
/// An IntPtr[] is blittable, so the marshaller pins it for the call and the native side writes
/// element pointers straight into the managed array.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_AreaArray_ShowArray")]
public static extern void HPS_AreaArray_ShowArray(HandleRef obj, IntPtr[] out_array);

/// <summary>
/// Releases the native array object; the HandleRef keeps the managed owner reachable until this
/// call returns, so it cannot be finalized mid-call.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_AreaArray_Delete")]
public static extern void HPS_AreaArray_Delete(HandleRef obj);

/// <summary>
/// Point-cloud arrays follow the same Count, then ShowArray, then Delete order as the area arrays
/// above.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_PointCloudArray_Count")]
public static extern int HPS_PointCloudArray_Count(HandleRef obj);

[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_PointCloudArray_ShowArray")]
public static extern void HPS_PointCloudArray_ShowArray(HandleRef obj, IntPtr[] out_array);

[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_PointCloudArray_Delete")]
public static extern void HPS_PointCloudArray_Delete(HandleRef obj);

/// <summary>
/// Native exports cannot be overloaded, so the trailing _0, _1 and _2 in entry-point and method
/// names tell the constructor overloads apart.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_Area_Area_0", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern IntPtr HPS_OOC_Area_Area_0();

/// <summary>
/// The rectangle is passed by reference so the native side reads the struct in place, which
/// requires Rectangle's managed layout to match the native one; the name is marshalled as UTF-16
/// because of CHARSET.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_Area_Area_1", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern IntPtr HPS_OOC_Area_Area_1(ref Rectangle in_rect, HandleRef in_world_to_window, string in_name);

/// <summary>
/// Builds a native Area from another Area's handle; the returned pointer is released through
/// HPS_OOC_Area_delete like any other.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_Area_Area_2", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern IntPtr HPS_OOC_Area_Area_2(HandleRef in_that);

/// <summary>
/// The native side returns a one-byte bool; without MarshalAs I1 the default marshalling would read
/// a four-byte BOOL and stray upper bytes could turn false into true. The same attribute sits on
/// every bool return in this class.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_Area_Intersects_0", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
[return : MarshalAs(UnmanagedType.I1)]
public static extern bool HPS_OOC_Area_Intersects_0(HandleRef obj, ref SimpleCuboid world_space_bounding);

/// <summary>
/// Point overload of the test above; the point travels by reference, so no copy of the struct is
/// made for the call.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_Area_Intersects_1", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
[return : MarshalAs(UnmanagedType.I1)]
public static extern bool HPS_OOC_Area_Intersects_1(HandleRef obj, ref Point world_space_point);

/// <summary>
/// The native side writes the point straight into the caller's out struct, so nothing is allocated
/// across the boundary.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_Area_GetWindowMin", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern void HPS_OOC_Area_GetWindowMin(HandleRef obj, out Point out_ret);

/// <summary>
/// Counterpart of GetWindowMin; both must be read to get the full window extent of the area.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_Area_GetWindowMax", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern void HPS_OOC_Area_GetWindowMax(HandleRef obj, out Point out_ret);

/// <summary>
/// Returns a pointer to a native object instead of a marshalled struct, so the transform stays on
/// the native side and is reached through that pointer.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_Area_GetWorldToWindow", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern IntPtr HPS_OOC_Area_GetWorldToWindow(HandleRef obj);

/// <summary>
/// The string comes back as a raw pointer, so the marshaller neither converts nor frees it; the
/// caller reads the native text from it.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_Area_GetName", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern void HPS_OOC_Area_GetName(HandleRef obj, out IntPtr out_string);

/// <summary>
/// Release entry for objects created by any of the three Area constructors above.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_Area_delete", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern void HPS_OOC_Area_delete(HandleRef obj);

[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_PointCloud_PointCloud_0", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern IntPtr HPS_OOC_PointCloud_PointCloud_0();

/// <summary>
/// Builds a point cloud from a model handle; the _2 overload below also takes a PointCloudOptions
/// handle.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_PointCloud_PointCloud_1", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern IntPtr HPS_OOC_PointCloud_PointCloud_1(HandleRef in_model);

[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_PointCloud_PointCloud_2", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern IntPtr HPS_OOC_PointCloud_PointCloud_2(HandleRef in_model, HandleRef pointCloudOptions);

/// <summary>
/// Compares the native objects behind the two handles, not the managed wrapper references, so two
/// distinct wrappers can compare equal.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_PointCloud_Equals", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
[return : MarshalAs(UnmanagedType.I1)]
public static extern bool HPS_OOC_PointCloud_Equals(HandleRef obj, HandleRef other);

/// <summary>
/// Each buffer is a raw pointer with its own element count; since they are IntPtr the marshaller
/// does not pin anything, so the caller must keep the memory fixed for the whole call. The counts
/// are int, so one call describes at most int.MaxValue elements per buffer, and the 64-bit result
/// is returned unchanged.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_PointCloud_AddPoints", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern ulong HPS_OOC_PointCloud_AddPoints(HandleRef obj, IntPtr points, int points_length, IntPtr intensities, int intensities_length, IntPtr color, int color_length);

[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_PointCloud_Export", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern void HPS_OOC_PointCloud_Export(HandleRef obj);

[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_PointCloud_Empty", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
[return : MarshalAs(UnmanagedType.I1)]
public static extern bool HPS_OOC_PointCloud_Empty(HandleRef obj);

/// <summary>
/// Returns a pointer to a native segment key object rather than a managed value.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_PointCloud_GetSegment", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern IntPtr HPS_OOC_PointCloud_GetSegment(HandleRef obj);

/// <summary>
/// Destroy, Release and delete are three separate native exports; delete is the one paired with the
/// constructors throughout this class.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_PointCloud_Destroy", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern void HPS_OOC_PointCloud_Destroy(HandleRef obj);

[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_PointCloud_Release", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern void HPS_OOC_PointCloud_Release(HandleRef obj);

/// <summary>
/// Looks up a node through a key handle and returns a pointer to a new native node handle object.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_PointCloud_GetNodeHandle", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern IntPtr HPS_OOC_PointCloud_GetNodeHandle(HandleRef obj, HandleRef node_key);

[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_PointCloud_PollUpdateNeeded", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
[return : MarshalAs(UnmanagedType.I1)]
public static extern bool HPS_OOC_PointCloud_PollUpdateNeeded(HandleRef obj);

/// <summary>
/// Enum returns are marshalled as their underlying integer, so the size of
/// SynchronizedActions.Result must match the native return type.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_PointCloud_Synchronize", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern OOC.SynchronizedActions.Result HPS_OOC_PointCloud_Synchronize(HandleRef obj, HandleRef synchronized);

/// <summary>
/// Takes a filter handle and returns a pointer to a native object produced by the query.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_PointCloud_QueryPoints", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern IntPtr HPS_OOC_PointCloud_QueryPoints(HandleRef obj, HandleRef filter);

/// <summary>
/// Returns the IOResult enum directly; the _1 overload below also hands back the delta file name as
/// a raw string pointer.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_PointCloud_CommitDeltasToFile_0", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern OOC.IOResult HPS_OOC_PointCloud_CommitDeltasToFile_0(HandleRef obj);

[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_PointCloud_CommitDeltasToFile_1", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern OOC.IOResult HPS_OOC_PointCloud_CommitDeltasToFile_1(HandleRef obj, out IntPtr out_delta_file_name);

[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_PointCloud_HasUncommittedDeltas", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
[return : MarshalAs(UnmanagedType.I1)]
public static extern bool HPS_OOC_PointCloud_HasUncommittedDeltas(HandleRef obj);

/// <summary>
/// Takes a tracker handle and reports the native outcome as a one-byte bool.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_PointCloud_DeleteFromPointCloud", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
[return : MarshalAs(UnmanagedType.I1)]
public static extern bool HPS_OOC_PointCloud_DeleteFromPointCloud(HandleRef obj, HandleRef tracker);

/// <summary>
/// Takes a model handle instead of a point-cloud handle, so it is called without an existing
/// PointCloud; the bool return and the out pointer are separate outputs.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_PointCloud_ShowPointClouds", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
[return : MarshalAs(UnmanagedType.I1)]
public static extern bool HPS_OOC_PointCloud_ShowPointClouds(HandleRef in_model, out IntPtr out_point_clouds);

[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_PointCloud_delete", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern void HPS_OOC_PointCloud_delete(HandleRef obj);

/// <summary>
/// The delegate is turned into a native function pointer that stays valid only while the delegate
/// object is reachable, so whoever registers it must hold a reference as long as native code may
/// call it, as HPSExceptionHelper does with its static fields.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_AreaHighlightTracker_RegisterCallbacks", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern void HPS_OOC_AreaHighlightTracker_RegisterCallbacks(HandleRef obj, OOC.AreaHighlightTracker.AreaHighlightTrackerDelegate_0 d0);

/// <summary>
/// Every Explicit-prefixed entry in this class has a non-Explicit twin with identical parameters,
/// each bound to its own native export.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_AreaHighlightTracker_AreaHighlightTracker_0", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern IntPtr HPS_OOC_AreaHighlightTracker_AreaHighlightTracker_0(HandleRef in_canvas, HandleRef in_area_cameras);

[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_AreaHighlightTracker_ExplicitAreaHighlightTracker_0", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern IntPtr HPS_OOC_AreaHighlightTracker_ExplicitAreaHighlightTracker_0(HandleRef in_canvas, HandleRef in_area_cameras);

[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_AreaHighlightTracker_AreaHighlightTracker_1", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern IntPtr HPS_OOC_AreaHighlightTracker_AreaHighlightTracker_1(HandleRef in_that);

[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_AreaHighlightTracker_ExplicitAreaHighlightTracker_1", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern IntPtr HPS_OOC_AreaHighlightTracker_ExplicitAreaHighlightTracker_1(HandleRef in_that);

/// <summary>
/// The key array is pinned for the call and shell_keys_count tells the native side how many slots
/// to read; a count larger than the array length would make it read past the end.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_AreaHighlightTracker_Process", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern void HPS_OOC_AreaHighlightTracker_Process(HandleRef obj, IntPtr[] shell_keys, int shell_keys_count);

[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_AreaHighlightTracker_ExplicitProcess", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern void HPS_OOC_AreaHighlightTracker_ExplicitProcess(HandleRef obj, IntPtr[] shell_keys, int shell_keys_count);

/// <summary>
/// Clear and Empty, with their Explicit twins, act on the native tracker state and take only the
/// handle.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_AreaHighlightTracker_Clear", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern void HPS_OOC_AreaHighlightTracker_Clear(HandleRef obj);

[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_AreaHighlightTracker_ExplicitClear", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern void HPS_OOC_AreaHighlightTracker_ExplicitClear(HandleRef obj);

[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_AreaHighlightTracker_Empty", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
[return : MarshalAs(UnmanagedType.I1)]
public static extern bool HPS_OOC_AreaHighlightTracker_Empty(HandleRef obj);

[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_AreaHighlightTracker_ExplicitEmpty", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
[return : MarshalAs(UnmanagedType.I1)]
public static extern bool HPS_OOC_AreaHighlightTracker_ExplicitEmpty(HandleRef obj);

/// <summary>
/// The rectangle is read by reference and the transform is passed as a handle to its native object.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_AreaHighlightTracker_AddArea", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern void HPS_OOC_AreaHighlightTracker_AddArea(HandleRef obj, ref Rectangle in_rect, HandleRef in_world_to_window, bool in_clear);

[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_AreaHighlightTracker_ExplicitAddArea", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern void HPS_OOC_AreaHighlightTracker_ExplicitAddArea(HandleRef obj, ref Rectangle in_rect, HandleRef in_world_to_window, bool in_clear);

/// <summary>
/// The planes are a raw buffer plus element count, so the caller keeps the memory fixed during the
/// call; _1 below is the same call without the in_clear flag.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_AreaHighlightTracker_AddSection_0", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern void HPS_OOC_AreaHighlightTracker_AddSection_0(HandleRef obj, IntPtr in_planes, int in_planes_length, bool in_clear);

[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_AreaHighlightTracker_ExplicitAddSection_0", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern void HPS_OOC_AreaHighlightTracker_ExplicitAddSection_0(HandleRef obj, IntPtr in_planes, int in_planes_length, bool in_clear);

[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_AreaHighlightTracker_AddSection_1", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern void HPS_OOC_AreaHighlightTracker_AddSection_1(HandleRef obj, IntPtr in_planes, int in_planes_length);

[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_AreaHighlightTracker_ExplicitAddSection_1", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern void HPS_OOC_AreaHighlightTracker_ExplicitAddSection_1(HandleRef obj, IntPtr in_planes, int in_planes_length);

/// <summary>
/// The world point is passed by reference so its managed layout must match the native one.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_AreaHighlightTracker_AddPoint", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern void HPS_OOC_AreaHighlightTracker_AddPoint(HandleRef obj, ref WorldPoint in_point, bool in_clear);

[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_AreaHighlightTracker_ExplicitAddPoint", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern void HPS_OOC_AreaHighlightTracker_ExplicitAddPoint(HandleRef obj, ref WorldPoint in_point, bool in_clear);

/// <summary>
/// Bounding-box and point intersection tests mirror those on Area, but run against the tracker's
/// own state.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_AreaHighlightTracker_Intersects_0", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
[return : MarshalAs(UnmanagedType.I1)]
public static extern bool HPS_OOC_AreaHighlightTracker_Intersects_0(HandleRef obj, ref SimpleCuboid world_space_bounding);

[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_AreaHighlightTracker_ExplicitIntersects_0", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
[return : MarshalAs(UnmanagedType.I1)]
public static extern bool HPS_OOC_AreaHighlightTracker_ExplicitIntersects_0(HandleRef obj, ref SimpleCuboid world_space_bounding);

[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_AreaHighlightTracker_Intersects_1", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
[return : MarshalAs(UnmanagedType.I1)]
public static extern bool HPS_OOC_AreaHighlightTracker_Intersects_1(HandleRef obj, ref Point world_space_point);

[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_AreaHighlightTracker_ExplicitIntersects_1", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
[return : MarshalAs(UnmanagedType.I1)]
public static extern bool HPS_OOC_AreaHighlightTracker_ExplicitIntersects_1(HandleRef obj, ref Point world_space_point);

/// <summary>
/// Hands back a pointer to a native collection through the out parameter rather than the return
/// value.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_AreaHighlightTracker_GetAreas", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern void HPS_OOC_AreaHighlightTracker_GetAreas(HandleRef obj, out IntPtr out_ret);

[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_AreaHighlightTracker_ExplicitGetAreas", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern void HPS_OOC_AreaHighlightTracker_ExplicitGetAreas(HandleRef obj, out IntPtr out_ret);

/// <summary>
/// These getters each return a pointer to a native object owned by the tracker query, not a managed
/// value.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_AreaHighlightTracker_GetCanvas", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern IntPtr HPS_OOC_AreaHighlightTracker_GetCanvas(HandleRef obj);

[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_AreaHighlightTracker_ExplicitGetCanvas", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern IntPtr HPS_OOC_AreaHighlightTracker_ExplicitGetCanvas(HandleRef obj);

[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_AreaHighlightTracker_GetWindowKey", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern IntPtr HPS_OOC_AreaHighlightTracker_GetWindowKey(HandleRef obj);

[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_AreaHighlightTracker_ExplicitGetWindowKey", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern IntPtr HPS_OOC_AreaHighlightTracker_ExplicitGetWindowKey(HandleRef obj);

[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_AreaHighlightTracker_GetAreaCameraSegment", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern IntPtr HPS_OOC_AreaHighlightTracker_GetAreaCameraSegment(HandleRef obj);

[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_AreaHighlightTracker_ExplicitGetAreaCameraSegment", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern IntPtr HPS_OOC_AreaHighlightTracker_ExplicitGetAreaCameraSegment(HandleRef obj);

/// <summary>
/// Returns the native flag as a one-byte bool, like every bool return here.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_AreaHighlightTracker_GetInspecting", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
[return : MarshalAs(UnmanagedType.I1)]
public static extern bool HPS_OOC_AreaHighlightTracker_GetInspecting(HandleRef obj);

[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_AreaHighlightTracker_ExplicitGetInspecting", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
[return : MarshalAs(UnmanagedType.I1)]
public static extern bool HPS_OOC_AreaHighlightTracker_ExplicitGetInspecting(HandleRef obj);

/// <summary>
/// Release entry for trackers built by any of the tracker constructors above, Explicit ones
/// included.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_AreaHighlightTracker_delete", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern void HPS_OOC_AreaHighlightTracker_delete(HandleRef obj);

/// <summary>
/// The _1 and _2 constructors below take identical parameters and differ only in the export they
/// bind to.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_ImportNotifier_ImportNotifier_0", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern IntPtr HPS_OOC_ImportNotifier_ImportNotifier_0();

[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_ImportNotifier_ImportNotifier_1", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern IntPtr HPS_OOC_ImportNotifier_ImportNotifier_1(HandleRef in_that);

[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_ImportNotifier_ImportNotifier_2", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern IntPtr HPS_OOC_ImportNotifier_ImportNotifier_2(HandleRef in_that);

/// <summary>
/// The return is marshalled by value, so the Type resolved here inside namespace HPS must be a
/// value whose size matches the native return.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_ImportNotifier_ObjectType", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern Type HPS_OOC_ImportNotifier_ObjectType(HandleRef obj);

[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_ImportNotifier_Assign", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern void HPS_OOC_ImportNotifier_Assign(HandleRef obj, HandleRef in_that);

[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_ImportNotifier_GetTarget", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern IntPtr HPS_OOC_ImportNotifier_GetTarget(HandleRef obj);

[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_ImportNotifier_delete", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern void HPS_OOC_ImportNotifier_delete(HandleRef obj);

/// <summary>
/// Creates an empty native options kit; GetDefault below returns a pointer to a kit without needing
/// any existing handle.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_ImportOptionsKit_ImportOptionsKit_0", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern IntPtr HPS_OOC_ImportOptionsKit_ImportOptionsKit_0();

[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_ImportOptionsKit_ImportOptionsKit_1", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern IntPtr HPS_OOC_ImportOptionsKit_ImportOptionsKit_1(HandleRef in_kit);

[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_ImportOptionsKit_ObjectType", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern Type HPS_OOC_ImportOptionsKit_ObjectType(HandleRef obj);

[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_ImportOptionsKit_GetDefault", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern IntPtr HPS_OOC_ImportOptionsKit_GetDefault();

[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_ImportOptionsKit_Set", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern void HPS_OOC_ImportOptionsKit_Set(HandleRef obj, HandleRef in_kit);

/// <summary>
/// The output kit is passed as a handle to an object the caller already holds, not as an out
/// pointer, so it must be constructed before this call.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_ImportOptionsKit_Show", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern void HPS_OOC_ImportOptionsKit_Show(HandleRef obj, HandleRef out_kit);

[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_ImportOptionsKit_Empty", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
[return : MarshalAs(UnmanagedType.I1)]
public static extern bool HPS_OOC_ImportOptionsKit_Empty(HandleRef obj);

[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_ImportOptionsKit_Equals", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
[return : MarshalAs(UnmanagedType.I1)]
public static extern bool HPS_OOC_ImportOptionsKit_Equals(HandleRef obj, HandleRef in_kit);

[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_ImportOptionsKit_SetTarget", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern void HPS_OOC_ImportOptionsKit_SetTarget(HandleRef obj, HandleRef in_target);

/// <summary>
/// Same pattern as Show: the model is an existing object passed by handle, and the bool result is
/// returned separately.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_ImportOptionsKit_ShowTarget", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
[return : MarshalAs(UnmanagedType.I1)]
public static extern bool HPS_OOC_ImportOptionsKit_ShowTarget(HandleRef obj, HandleRef out_model);

[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_ImportOptionsKit_UnsetTarget", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern void HPS_OOC_ImportOptionsKit_UnsetTarget(HandleRef obj);

/// <summary>
/// Set, Show and Unset form one triple per option; Show returns a bool and writes the value through
/// its out parameter.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_ImportOptionsKit_SetManualUpdates", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern void HPS_OOC_ImportOptionsKit_SetManualUpdates(HandleRef obj, bool in_manual_updates);

[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_ImportOptionsKit_ShowManualUpdates", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
[return : MarshalAs(UnmanagedType.I1)]
public static extern bool HPS_OOC_ImportOptionsKit_ShowManualUpdates(HandleRef obj, out bool out_manual_updates);

[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_ImportOptionsKit_UnsetManualUpdates", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern void HPS_OOC_ImportOptionsKit_UnsetManualUpdates(HandleRef obj);

[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_ImportOptionsKit_SetCenterBounding", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern void HPS_OOC_ImportOptionsKit_SetCenterBounding(HandleRef obj, bool in_center_bounding);

[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_ImportOptionsKit_ShowCenterBounding", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
[return : MarshalAs(UnmanagedType.I1)]
public static extern bool HPS_OOC_ImportOptionsKit_ShowCenterBounding(HandleRef obj, out bool out_center_bounding);

[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_ImportOptionsKit_UnsetCenterBounding", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern void HPS_OOC_ImportOptionsKit_UnsetCenterBounding(HandleRef obj);

/// <summary>
/// The three components travel by value as doubles; ShowTranslation returns them through three out
/// parameters.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_ImportOptionsKit_SetTranslation", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern void HPS_OOC_ImportOptionsKit_SetTranslation(HandleRef obj, double in_x, double in_y, double in_z);

[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_ImportOptionsKit_ShowTranslation", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
[return : MarshalAs(UnmanagedType.I1)]
public static extern bool HPS_OOC_ImportOptionsKit_ShowTranslation(HandleRef obj, out double out_x, out double out_y, out double out_z);

[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_ImportOptionsKit_UnsetTranslation", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern void HPS_OOC_ImportOptionsKit_UnsetTranslation(HandleRef obj);

/// <summary>
/// Stores the tracker handle in the kit; UnsetAreaHighlightTracker below takes only the kit handle.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_ImportOptionsKit_SetAreaHighlightTracker", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern void HPS_OOC_ImportOptionsKit_SetAreaHighlightTracker(HandleRef obj, HandleRef in_area_highlight_tracker);

[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_ImportOptionsKit_UnsetAreaHighlightTracker", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern void HPS_OOC_ImportOptionsKit_UnsetAreaHighlightTracker(HandleRef obj);

/// <summary>
/// Clears every option in one native call instead of calling each Unset entry.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_ImportOptionsKit_UnsetEverything", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern void HPS_OOC_ImportOptionsKit_UnsetEverything(HandleRef obj);

[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_ImportOptionsKit_delete", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern void HPS_OOC_ImportOptionsKit_delete(HandleRef obj);

/// <summary>
/// The file name is marshalled as UTF-16; this overload returns a pointer, while _1 below takes a
/// notifier handle and returns nothing.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_File_Import_0", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern IntPtr HPS_OOC_File_Import_0(string in_file_name, HandleRef in_options);

[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_File_Import_1", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern void HPS_OOC_File_Import_1(string in_file_name, HandleRef in_options, HandleRef in_notifier);

[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_File_File", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern IntPtr HPS_OOC_File_File(HandleRef in_that);

[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_File_delete", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern void HPS_OOC_File_delete(HandleRef obj);

/// <summary>
/// Each synchronized action returns the SynchronizedActions.Result enum, marshalled as its
/// underlying integer.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_SynchronizedActions_DeleteNode", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern OOC.SynchronizedActions.Result HPS_OOC_SynchronizedActions_DeleteNode(HandleRef obj, HandleRef node_handle);

/// <summary>
/// The indices are a raw buffer with a 64-bit count, unlike the int lengths used elsewhere; the
/// caller keeps the buffer fixed and at least count entries long for the call.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_SynchronizedActions_DeleteSpecificPoints", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern OOC.SynchronizedActions.Result HPS_OOC_SynchronizedActions_DeleteSpecificPoints(HandleRef obj, HandleRef node_handle, IntPtr point_indices, ulong count);

[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_SynchronizedActions_OptimizeDeltas", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern OOC.SynchronizedActions.Result HPS_OOC_SynchronizedActions_OptimizeDeltas(HandleRef obj);

[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_SynchronizedActions_SynchronizedActions", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern IntPtr HPS_OOC_SynchronizedActions_SynchronizedActions(HandleRef in_that);

[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_SynchronizedActions_delete", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern void HPS_OOC_SynchronizedActions_delete(HandleRef obj);

/// <summary>
/// Five delegates are converted to five separate function pointers; each must stay reachable for as
/// long as the native filter may invoke it.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_QueryFilter_RegisterCallbacks", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern void HPS_OOC_QueryFilter_RegisterCallbacks(HandleRef obj, OOC.QueryFilter.QueryFilterDelegate_0 d0, OOC.QueryFilter.QueryFilterDelegate_1 d1, OOC.QueryFilter.QueryFilterDelegate_2 d2, OOC.QueryFilter.QueryFilterDelegate_3 d3, OOC.QueryFilter.QueryFilterDelegate_4 d4);

[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_QueryFilter_QueryFilter_0", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern IntPtr HPS_OOC_QueryFilter_QueryFilter_0();

[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_QueryFilter_ExplicitQueryFilter_0", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern IntPtr HPS_OOC_QueryFilter_ExplicitQueryFilter_0();

[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_QueryFilter_QueryFilter_1", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern IntPtr HPS_OOC_QueryFilter_QueryFilter_1(HandleRef in_that);

[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_QueryFilter_ExplicitQueryFilter_1", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern IntPtr HPS_OOC_QueryFilter_ExplicitQueryFilter_1(HandleRef in_that);

[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_QueryFilter_RejectPointsInMemory", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
[return : MarshalAs(UnmanagedType.I1)]
public static extern bool HPS_OOC_QueryFilter_RejectPointsInMemory(HandleRef obj);

[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_QueryFilter_ExplicitRejectPointsInMemory", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
[return : MarshalAs(UnmanagedType.I1)]
public static extern bool HPS_OOC_QueryFilter_ExplicitRejectPointsInMemory(HandleRef obj);

[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_QueryFilter_RejectPointsOnDisk", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
[return : MarshalAs(UnmanagedType.I1)]
public static extern bool HPS_OOC_QueryFilter_RejectPointsOnDisk(HandleRef obj);

[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_QueryFilter_ExplicitRejectPointsOnDisk", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
[return : MarshalAs(UnmanagedType.I1)]
public static extern bool HPS_OOC_QueryFilter_ExplicitRejectPointsOnDisk(HandleRef obj);

[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_QueryFilter_RejectNode", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
[return : MarshalAs(UnmanagedType.I1)]
public static extern bool HPS_OOC_QueryFilter_RejectNode(HandleRef obj, HandleRef node_handle);

[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_QueryFilter_ExplicitRejectNode", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
[return : MarshalAs(UnmanagedType.I1)]
public static extern bool HPS_OOC_QueryFilter_ExplicitRejectNode(HandleRef obj, HandleRef node_handle);

/// <summary>
/// Both bounds are passed by reference, so the native side reads the two structs in place.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_QueryFilter_RejectBounding", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
[return : MarshalAs(UnmanagedType.I1)]
public static extern bool HPS_OOC_QueryFilter_RejectBounding(HandleRef obj, ref Point min_bound, ref Point max_bound);

[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_QueryFilter_ExplicitRejectBounding", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
[return : MarshalAs(UnmanagedType.I1)]
public static extern bool HPS_OOC_QueryFilter_ExplicitRejectBounding(HandleRef obj, ref Point min_bound, ref Point max_bound);

/// <summary>
/// The point is read by reference and its 64-bit index passes by value.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_QueryFilter_AcceptPoint", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
[return : MarshalAs(UnmanagedType.I1)]
public static extern bool HPS_OOC_QueryFilter_AcceptPoint(HandleRef obj, ref Point point, ulong point_index);

[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_QueryFilter_ExplicitAcceptPoint", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
[return : MarshalAs(UnmanagedType.I1)]
public static extern bool HPS_OOC_QueryFilter_ExplicitAcceptPoint(HandleRef obj, ref Point point, ulong point_index);

[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_QueryFilter_delete", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern void HPS_OOC_QueryFilter_delete(HandleRef obj);

/// <summary>
/// Creates an iterator with no arguments; GetStatus, the GetNode getters and Next below all act on
/// the handle it yields.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_QueryIterator_QueryIterator", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern IntPtr HPS_OOC_QueryIterator_QueryIterator();

[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_QueryIterator_GetStatus", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern OOC.QueryIterator.Status HPS_OOC_QueryIterator_GetStatus(HandleRef obj);

[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_QueryIterator_GetNodeHandle", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern IntPtr HPS_OOC_QueryIterator_GetNodeHandle(HandleRef obj);

/// <summary>
/// The color is written into the caller's out struct, so RGBColor's layout must match the native
/// one.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_QueryIterator_GetNodePointColor", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern void HPS_OOC_QueryIterator_GetNodePointColor(HandleRef obj, out RGBColor out_ret);

[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_QueryIterator_GetNodePoint", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern void HPS_OOC_QueryIterator_GetNodePoint(HandleRef obj, out Point out_ret);

[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_QueryIterator_GetNodePointIndex", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern ulong HPS_OOC_QueryIterator_GetNodePointIndex(HandleRef obj);

/// <summary>
/// Storage is another enum return marshalled as its underlying integer.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_QueryIterator_GetStorage", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern OOC.QueryIterator.Storage HPS_OOC_QueryIterator_GetStorage(HandleRef obj);

[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_QueryIterator_Next", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern void HPS_OOC_QueryIterator_Next(HandleRef obj);

[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_QueryIterator_delete", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern void HPS_OOC_QueryIterator_delete(HandleRef obj);

/// <summary>
/// Compares the native node handles, not the managed wrappers.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_NodeHandle_Equals", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
[return : MarshalAs(UnmanagedType.I1)]
public static extern bool HPS_OOC_NodeHandle_Equals(HandleRef obj, HandleRef other);

[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_NodeHandle_Empty", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
[return : MarshalAs(UnmanagedType.I1)]
public static extern bool HPS_OOC_NodeHandle_Empty(HandleRef obj);

[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_NodeHandle_GetSegment", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern IntPtr HPS_OOC_NodeHandle_GetSegment(HandleRef obj);

[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_NodeHandle_GetShell", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern IntPtr HPS_OOC_NodeHandle_GetShell(HandleRef obj);

[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_NodeHandle_delete", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern void HPS_OOC_NodeHandle_delete(HandleRef obj);

/// <summary>
/// Takes one delegate; the same lifetime rule as the other RegisterCallbacks entries applies.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_Synchronized_RegisterCallbacks", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern void HPS_OOC_Synchronized_RegisterCallbacks(HandleRef obj, OOC.Synchronized.SynchronizedDelegate_0 d0);

[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_Synchronized_Synchronized_0", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern IntPtr HPS_OOC_Synchronized_Synchronized_0();

[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_Synchronized_ExplicitSynchronized_0", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern IntPtr HPS_OOC_Synchronized_ExplicitSynchronized_0();

[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_Synchronized_Synchronized_1", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern IntPtr HPS_OOC_Synchronized_Synchronized_1(HandleRef in_that);

[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_Synchronized_ExplicitSynchronized_1", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern IntPtr HPS_OOC_Synchronized_ExplicitSynchronized_1(HandleRef in_that);

/// <summary>
/// Passes an actions handle and returns the native Result enum.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_Synchronized_Actions", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern OOC.SynchronizedActions.Result HPS_OOC_Synchronized_Actions(HandleRef obj, HandleRef actions);

[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_Synchronized_ExplicitActions", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern OOC.SynchronizedActions.Result HPS_OOC_Synchronized_ExplicitActions(HandleRef obj, HandleRef actions);

[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_Synchronized_delete", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern void HPS_OOC_Synchronized_delete(HandleRef obj);

/// <summary>
/// The file name is marshalled as UTF-16 and both bound points are read by reference.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_PointCloudOptions_PointCloudOptions_0", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern IntPtr HPS_OOC_PointCloudOptions_PointCloudOptions_0(string outputOOCFilename, ref Point min, ref Point max);

[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_PointCloudOptions_PointCloudOptions_1", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern IntPtr HPS_OOC_PointCloudOptions_PointCloudOptions_1(HandleRef in_that);

/// <summary>
/// Returns the stored file name as a raw native string pointer, not a managed string.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_PointCloudOptions_GetOutputOOCFileName", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern void HPS_OOC_PointCloudOptions_GetOutputOOCFileName(HandleRef obj, out IntPtr out_string);

[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_PointCloudOptions_GetBoundingBoxMin", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern void HPS_OOC_PointCloudOptions_GetBoundingBoxMin(HandleRef obj, out Point out_ret);

[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_PointCloudOptions_GetBoundingBoxMax", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern void HPS_OOC_PointCloudOptions_GetBoundingBoxMax(HandleRef obj, out Point out_ret);

[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_PointCloudOptions_delete", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern void HPS_OOC_PointCloudOptions_delete(HandleRef obj);

/// <summary>
/// Builds a native object from another's handle; HPS_OOC_delete below releases it.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_OOC", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern IntPtr HPS_OOC_OOC(HandleRef in_that);

[DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPS_OOC_delete", CharSet=HPS_pinvoke_hps_sprk_ooc.CHARSET)]
public static extern void HPS_OOC_delete(HandleRef obj);

  /// <summary>
  /// Bridges native error reports into managed exceptions, using one callback per exception kind.
  /// </summary>
  protected class HPSExceptionHelper {

    /// <summary>
    /// Static fields keep the eight delegates reachable for the life of the process; if they were
    /// locals, the collector could reclaim them and the native side would call through stale
    /// function pointers.
    /// </summary>
    private static ExceptionDelegate HPS_AbstractMethodExceptionDelegate;
    private static ExceptionDelegate HPS_ExceptionDelegate;
    private static ExceptionDelegate HPS_InvalidObjectExceptionDelegate;
    private static ExceptionDelegate HPS_IndexOutOfRangeExceptionDelegate;
    private static ExceptionDelegate HPS_InvalidSpecificationExceptionDelegate;
    private static ExceptionDelegate HPS_InvalidLicenseExceptionDelegate;
    private static ExceptionDelegate HPS_InvalidOperationExceptionDelegate;
    private static ExceptionDelegate HPS_IOExceptionDelegate;

    /// <summary>
    /// The eight delegates are passed by position, so their order must match what the native side
    /// expects, or errors would surface as the wrong exception type.
    /// </summary>
    [DllImport(HPS_pinvoke_hps_sprk_ooc.HPSDLL, EntryPoint="CSharp_HPSRegisterExceptionCallbacks")]
    public static extern void HPSRegisterExceptionCallbacks(ExceptionDelegate HPS_AbstractMethodExceptionDelegate, ExceptionDelegate HPS_ExceptionDelegate, ExceptionDelegate HPS_InvalidObjectExceptionDelegate, ExceptionDelegate HPS_IndexOutOfRangeExceptionDelegate, ExceptionDelegate HPS_InvalidSpecificationExceptionDelegate, ExceptionDelegate HPS_InvalidLicenseExceptionDelegate, ExceptionDelegate HPS_InvalidOperationExceptionDelegate, ExceptionDelegate HPS_IOExceptionDelegate);

    /// <summary>
    /// No CharSet is given for this delegate, so message uses default string marshalling rather
    /// than the Unicode CHARSET of the entry points; result is an integer code that only the IO
    /// handler reads.
    /// </summary>
    public delegate void ExceptionDelegate(string message, int result);

    /// <summary>
    /// Marks the handler as a static method reachable from native code, which Mono ahead-of-time
    /// compilation needs to find callback targets.
    /// </summary>
    [MonoPInvokeCallbackAttribute (typeof (ExceptionDelegate))]
    private static void SetPendingHPS_AbstractMethodException (string message, int result)
       {
        // Get takes any exception already pending on this thread and wraps it as the inner
        // exception, so Set finds the slot empty. For example, two errors in one call: the first
        // gives X with no inner and count 1; the second takes X, so the count briefly drops to 0,
        // and then stores Y with X as its inner, putting the count back to 1.
        HPSPendingException.Set(new AbstractMethodException(message, HPSPendingException.Get()));
     }

    [MonoPInvokeCallbackAttribute (typeof (ExceptionDelegate))]
    private static void SetPendingHPS_Exception (string message, int result)
       {
        HPSPendingException.Set(new Exception(message, HPSPendingException.Get()));
     }

    [MonoPInvokeCallbackAttribute (typeof (ExceptionDelegate))]
    private static void SetPendingHPS_InvalidObjectException (string message, int result)
       {
        HPSPendingException.Set(new InvalidObjectException(message, HPSPendingException.Get()));
     }

    [MonoPInvokeCallbackAttribute (typeof (ExceptionDelegate))]
    private static void SetPendingHPS_IndexOutOfRangeException (string message, int result)
       {
        HPSPendingException.Set(new IndexOutOfRangeException(message, HPSPendingException.Get()));
     }

    [MonoPInvokeCallbackAttribute (typeof (ExceptionDelegate))]
    private static void SetPendingHPS_InvalidSpecificationException (string message, int result)
       {
        HPSPendingException.Set(new InvalidSpecificationException(message, HPSPendingException.Get()));
     }

    [MonoPInvokeCallbackAttribute (typeof (ExceptionDelegate))]
    private static void SetPendingHPS_InvalidLicenseException (string message, int result)
       {
        HPSPendingException.Set(new InvalidLicenseException(message, HPSPendingException.Get()));
     }

    [MonoPInvokeCallbackAttribute (typeof (ExceptionDelegate))]
    private static void SetPendingHPS_InvalidOperationException (string message, int result)
       {
        HPSPendingException.Set(new InvalidOperationException(message, HPSPendingException.Get()));
     }

    [MonoPInvokeCallbackAttribute (typeof (ExceptionDelegate))]
    private static void SetPendingHPS_IOException (string message, int result)
       {
        // Only this handler uses result: it is cast to IOResult so the native I/O code travels
        // with the exception; the other handlers ignore it.
        HPSPendingException.Set(new HPS.IOException(message, (IOResult)result, HPSPendingException.Get()));
     }

    /// <summary>
    /// Runs once, on the first use of HPSExceptionHelper; all delegates are created before
    /// registration so that no null reaches the native side.
    /// </summary>
    static HPSExceptionHelper () {
      HPS_AbstractMethodExceptionDelegate = new ExceptionDelegate(SetPendingHPS_AbstractMethodException);
      HPS_ExceptionDelegate = new ExceptionDelegate(SetPendingHPS_Exception);
      HPS_InvalidObjectExceptionDelegate = new ExceptionDelegate(SetPendingHPS_InvalidObjectException);
      HPS_IndexOutOfRangeExceptionDelegate = new ExceptionDelegate(SetPendingHPS_IndexOutOfRangeException);
      HPS_InvalidSpecificationExceptionDelegate = new ExceptionDelegate(SetPendingHPS_InvalidSpecificationException);
      HPS_InvalidLicenseExceptionDelegate = new ExceptionDelegate(SetPendingHPS_InvalidLicenseException);
      HPS_InvalidOperationExceptionDelegate = new ExceptionDelegate(SetPendingHPS_InvalidOperationException);
      HPS_IOExceptionDelegate = new ExceptionDelegate(SetPendingHPS_IOException);
      // After this call the native side holds function pointers to the eight handlers and can
      // raise any exception kind.
      HPSRegisterExceptionCallbacks(HPS_AbstractMethodExceptionDelegate, HPS_ExceptionDelegate, HPS_InvalidObjectExceptionDelegate, HPS_IndexOutOfRangeExceptionDelegate, HPS_InvalidSpecificationExceptionDelegate, HPS_InvalidLicenseExceptionDelegate, HPS_InvalidOperationExceptionDelegate, HPS_IOExceptionDelegate);
    }
  }



  /// <summary>
  /// Storing an instance forces HPSExceptionHelper's static constructor to run; no instance member
  /// of the helper is used.
  /// </summary>
  protected static HPSExceptionHelper hpsExceptionHelper;
  /// <summary>
  /// Keeps a per-thread pending exception plus a process-wide count of how many threads currently
  /// hold one.
  /// </summary>
  public class HPSPendingException {
    /// <summary>
    /// ThreadStatic gives each thread its own slot, so an error raised during a native call on one
    /// thread never surfaces on another.
    /// </summary>
    [System.ThreadStatic]
    private static System.Exception pendingException;
    /// <summary>
    /// Shared by all threads and changed only under the lock; it equals the number of occupied
    /// per-thread slots.
    /// </summary>
    private static int numExceptionsPending;

    /// <summary>
    /// True only if the shared count is positive and this thread's slot is non-null; for example,
    /// with one exception pending on thread A the count is 1, yet Pending on thread B is false.
    /// </summary>
    public static bool Pending {
      get { bool r = false;
        if (numExceptionsPending > 0) 
          if (pendingException != null)
            r = true;
        return r;
      }
    }

    /// <summary>
    /// A second Set without an intervening Get throws ApplicationException, with the earlier
    /// exception's text in the message and the new one as inner; the handlers above avoid this by
    /// calling Get first.
    /// </summary>
    public static void Set(System.Exception e) {
      if (pendingException != null)
        throw new System.ApplicationException("An earlier pending exception from unmanaged code was missed and thus not thrown (" + pendingException.ToString() + ")", e);
      // The slot is written before the count rises, so a reader that sees the count rise on this
      // thread also sees the slot filled.
      pendingException = e;
      lock(typeof(HPSPendingException)) {
        numExceptionsPending++;
      }
    }

    /// <summary>
    /// Takes and clears this thread's exception, returning null when there is none; the count drops
    /// only when an exception was actually taken, which keeps it equal to the number of occupied
    /// slots.
    /// </summary>
    public static System.Exception Get() {
      System.Exception r = null;
      if (numExceptionsPending > 0)
        if (pendingException != null) {
          r = pendingException;
          pendingException = null;
          lock(typeof(HPSPendingException)) {
            numExceptionsPending--;
          }
        }
      return r;
    }
  }

  /// <summary>
  /// An explicit static constructor means the type is not marked beforefieldinit, so it runs just
  /// before the first access to any static member, the extern methods included, and the callbacks
  /// are registered before any native call through this class.
  /// </summary>
  static HPS_pinvoke_hps_sprk_ooc() {
    hpsExceptionHelper = new HPS_pinvoke_hps_sprk_ooc.HPSExceptionHelper();
  }
}

}

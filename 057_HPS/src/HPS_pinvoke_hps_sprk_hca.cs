/*
 * Declares the native entry points of the hps_sprk_hca library for HCA import option kits, network
 * import option kits, file import, request-id events, model tree items, model trees and models.
 * Native objects go in as HandleRef and new ones come back as raw IntPtr values. Before any entry
 * is first called, the class's static constructor creates an HPSExceptionHelper, whose own static
 * constructor registers eight error callbacks with the same library. When native code reports an
 * error, the matching callback wraps the message in a managed exception and parks it in
 * HPSPendingException for the calling thread, chaining any exception already parked there as its
 * inner exception. A parked exception stays until HPSPendingException.Get takes it.
 */
using System;
using System.Runtime.InteropServices;

namespace HPS {

/// <summary>
/// Platform Invoke entry points of the HCA sprocket library, one per native function that hca.cs
/// calls, in the form of the other sprockets' classes. Native errors come back through
/// HPSExceptionHelper and HPSPendingException.
/// </summary>
internal class HPS_pinvoke_hps_sprk_hca {
  /// <summary>
  /// Unicode makes every string parameter below, such as the file names, javascript paths and the
  /// network path, cross to native code as UTF-16 wide characters. Changing it changes the bytes
  /// every native function receives.
  /// </summary>
  internal const CharSet CHARSET = CharSet.Unicode;
  /// <summary>
  /// Shared by every DllImport in this class, including the exception-callback registration, so all
  /// of them bind to the same native library.
  /// </summary>
  internal const string HPSDLL = "hps_sprk_hca";

/// <summary>
/// Each *_delete entry frees the native object behind the HandleRef. HandleRef keeps the managed
/// wrapper from being collected until the call returns. After the call, the wrapped pointer refers
/// to freed memory.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_delete", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern void HPS_HCA_delete(HandleRef obj);
/// <summary>
/// Takes an existing native HCA object and returns the pointer to a new native object built from
/// it.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_HCA", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern IntPtr HPS_HCA_HCA(HandleRef in_that);
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_ImportNotifier_delete", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern void HPS_HCA_ImportNotifier_delete(HandleRef obj);
/// <summary>
/// The numbered suffixes give each native overload its own entry point name. _0 takes no argument,
/// while _1 and _2 both take an existing notifier.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_ImportNotifier_ImportNotifier_0", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern IntPtr HPS_HCA_ImportNotifier_ImportNotifier_0();
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_ImportNotifier_ImportNotifier_1", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern IntPtr HPS_HCA_ImportNotifier_ImportNotifier_1(HandleRef in_that);
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_ImportNotifier_ImportNotifier_2", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern IntPtr HPS_HCA_ImportNotifier_ImportNotifier_2(HandleRef in_that);
/// <summary>
/// The native result is returned straight as the HPS.Type enum. This only works while the enum's
/// underlying size matches the native return type.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_ImportNotifier_ObjectType", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern global::HPS.Type HPS_HCA_ImportNotifier_ObjectType(HandleRef obj);
/// <summary>
/// Assign gives the notifier wrapped by obj the state of in_that. The work is done on the native
/// side.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_ImportNotifier_Assign", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern void HPS_HCA_ImportNotifier_Assign(HandleRef obj, HandleRef in_that);
/// <summary>
/// Returns the notifier's target as a raw native pointer, not as a wrapped object.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_ImportNotifier_GetTarget", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern IntPtr HPS_HCA_ImportNotifier_GetTarget(HandleRef obj);
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_ImportOptionsKit_delete", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern void HPS_HCA_ImportOptionsKit_delete(HandleRef obj);
/// <summary>
/// ImportOptionsKit_0 builds a kit with no arguments, and _1 builds a kit from an existing one.
/// Both return the new native pointer.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_ImportOptionsKit_ImportOptionsKit_0", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern IntPtr HPS_HCA_ImportOptionsKit_ImportOptionsKit_0();
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_ImportOptionsKit_ImportOptionsKit_1", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern IntPtr HPS_HCA_ImportOptionsKit_ImportOptionsKit_1(HandleRef in_kit);
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_ImportOptionsKit_ObjectType", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern global::HPS.Type HPS_HCA_ImportOptionsKit_ObjectType(HandleRef obj);
/// <summary>
/// Takes no arguments and returns the pointer to a native kit holding the library's default import
/// options.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_ImportOptionsKit_GetDefault", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern IntPtr HPS_HCA_ImportOptionsKit_GetDefault();
/// <summary>
/// Set writes the settings of in_kit into obj. Show runs the other way and writes obj's settings
/// into out_kit, which has to wrap a live native kit already, because it is passed in and not
/// returned.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_ImportOptionsKit_Set", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern void HPS_HCA_ImportOptionsKit_Set(HandleRef obj, HandleRef in_kit);
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_ImportOptionsKit_Show", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern void HPS_HCA_ImportOptionsKit_Show(HandleRef obj, HandleRef out_kit);
/// <summary>
/// [return: MarshalAs(UnmanagedType.I1)] on this and every other bool result reads the native
/// result as a single byte. Without it, the default four-byte BOOL marshalling would also read
/// bytes that are not part of the value.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_ImportOptionsKit_Empty", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
[return : MarshalAs(UnmanagedType.I1)]
public static extern bool HPS_HCA_ImportOptionsKit_Empty(HandleRef obj);
/// <summary>
/// The comparison runs in native code on the two wrapped kits. It does not depend on whether the
/// two managed wrappers are the same object.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_ImportOptionsKit_Equals", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
[return : MarshalAs(UnmanagedType.I1)]
public static extern bool HPS_HCA_ImportOptionsKit_Equals(HandleRef obj, HandleRef in_kit);
/// <summary>
/// SetTarget and SetView take the target and view as native objects through HandleRef.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_ImportOptionsKit_SetTarget", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern void HPS_HCA_ImportOptionsKit_SetTarget(HandleRef obj, HandleRef in_target);
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_ImportOptionsKit_SetView", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern void HPS_HCA_ImportOptionsKit_SetView(HandleRef obj, HandleRef in_view);
/// <summary>
/// javascript_path follows CHARSET and is marshalled as a wide string for the length of the call.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_ImportOptionsKit_SetJavascriptPath", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern void HPS_HCA_ImportOptionsKit_SetJavascriptPath(HandleRef obj, string javascript_path);
/// <summary>
/// ShowTarget writes into out_model, a native object that the caller supplies. The one-byte bool
/// comes back separately.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_ImportOptionsKit_ShowTarget", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
[return : MarshalAs(UnmanagedType.I1)]
public static extern bool HPS_HCA_ImportOptionsKit_ShowTarget(HandleRef obj, HandleRef out_model);
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_ImportOptionsKit_ShowView", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
[return : MarshalAs(UnmanagedType.I1)]
public static extern bool HPS_HCA_ImportOptionsKit_ShowView(HandleRef obj, HandleRef out_view);
/// <summary>
/// The path comes back through _out_javascript_path as a raw native string pointer, not as a
/// managed string. The caller has to turn it into a string.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_ImportOptionsKit_ShowJavascriptPath", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
[return : MarshalAs(UnmanagedType.I1)]
public static extern bool HPS_HCA_ImportOptionsKit_ShowJavascriptPath(HandleRef obj, out IntPtr _out_javascript_path);
/// <summary>
/// Each Unset entry clears one setting of the kit, and UnsetEverything clears all of them in one
/// call.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_ImportOptionsKit_UnsetTarget", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern void HPS_HCA_ImportOptionsKit_UnsetTarget(HandleRef obj);
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_ImportOptionsKit_UnsetView", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern void HPS_HCA_ImportOptionsKit_UnsetView(HandleRef obj);
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_ImportOptionsKit_UnsetJavascriptPath", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern void HPS_HCA_ImportOptionsKit_UnsetJavascriptPath(HandleRef obj);
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_ImportOptionsKit_UnsetEverything", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern void HPS_HCA_ImportOptionsKit_UnsetEverything(HandleRef obj);
/// <summary>
/// The NetworkImportOptionsKit entries follow the ImportOptionsKit ones entry for entry. They add a
/// network path, two bounding-preview flags and a MiB limit.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_NetworkImportOptionsKit_delete", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern void HPS_HCA_NetworkImportOptionsKit_delete(HandleRef obj);
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_NetworkImportOptionsKit_NetworkImportOptionsKit_0", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern IntPtr HPS_HCA_NetworkImportOptionsKit_NetworkImportOptionsKit_0();
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_NetworkImportOptionsKit_NetworkImportOptionsKit_1", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern IntPtr HPS_HCA_NetworkImportOptionsKit_NetworkImportOptionsKit_1(HandleRef in_kit);
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_NetworkImportOptionsKit_ObjectType", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern global::HPS.Type HPS_HCA_NetworkImportOptionsKit_ObjectType(HandleRef obj);
/// <summary>
/// Like the ImportOptionsKit version, this takes no arguments and returns the pointer to a native
/// kit with default network import options.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_NetworkImportOptionsKit_GetDefault", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern IntPtr HPS_HCA_NetworkImportOptionsKit_GetDefault();
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_NetworkImportOptionsKit_Set", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern void HPS_HCA_NetworkImportOptionsKit_Set(HandleRef obj, HandleRef in_kit);
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_NetworkImportOptionsKit_Show", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern void HPS_HCA_NetworkImportOptionsKit_Show(HandleRef obj, HandleRef out_kit);
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_NetworkImportOptionsKit_Empty", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
[return : MarshalAs(UnmanagedType.I1)]
public static extern bool HPS_HCA_NetworkImportOptionsKit_Empty(HandleRef obj);
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_NetworkImportOptionsKit_Equals", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
[return : MarshalAs(UnmanagedType.I1)]
public static extern bool HPS_HCA_NetworkImportOptionsKit_Equals(HandleRef obj, HandleRef in_kit);
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_NetworkImportOptionsKit_SetTarget", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern void HPS_HCA_NetworkImportOptionsKit_SetTarget(HandleRef obj, HandleRef in_target);
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_NetworkImportOptionsKit_SetView", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern void HPS_HCA_NetworkImportOptionsKit_SetView(HandleRef obj, HandleRef in_view);
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_NetworkImportOptionsKit_SetJavascriptPath", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern void HPS_HCA_NetworkImportOptionsKit_SetJavascriptPath(HandleRef obj, string javascript_path);
/// <summary>
/// network_path crosses as a UTF-16 string, the same way as javascript_path.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_NetworkImportOptionsKit_SetNetworkPath", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern void HPS_HCA_NetworkImportOptionsKit_SetNetworkPath(HandleRef obj, string network_path);
/// <summary>
/// MarshalAs I1 passes the flag as one byte. Without it, default bool marshalling would pass four
/// bytes to a parameter read as one.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_NetworkImportOptionsKit_SetModelBoundingPreviews", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern void HPS_HCA_NetworkImportOptionsKit_SetModelBoundingPreviews(HandleRef obj, [MarshalAs(UnmanagedType.I1)] bool model_bounding_previews);
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_NetworkImportOptionsKit_SetEjectedGeometryBoundingPreviews", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern void HPS_HCA_NetworkImportOptionsKit_SetEjectedGeometryBoundingPreviews(HandleRef obj, [MarshalAs(UnmanagedType.I1)] bool ejected_geometry_bounding_previews);
/// <summary>
/// The limit is an unsigned 32-bit count of MiB, so a negative number cannot reach the native side.
/// Zero is passed through as it is.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_NetworkImportOptionsKit_SetLimitMiB", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern void HPS_HCA_NetworkImportOptionsKit_SetLimitMiB(HandleRef obj, uint limit_MiB);
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_NetworkImportOptionsKit_ShowTarget", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
[return : MarshalAs(UnmanagedType.I1)]
public static extern bool HPS_HCA_NetworkImportOptionsKit_ShowTarget(HandleRef obj, HandleRef out_model);
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_NetworkImportOptionsKit_ShowView", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
[return : MarshalAs(UnmanagedType.I1)]
public static extern bool HPS_HCA_NetworkImportOptionsKit_ShowView(HandleRef obj, HandleRef out_view);
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_NetworkImportOptionsKit_ShowJavascriptPath", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
[return : MarshalAs(UnmanagedType.I1)]
public static extern bool HPS_HCA_NetworkImportOptionsKit_ShowJavascriptPath(HandleRef obj, out IntPtr _out_javascript_path);
/// <summary>
/// The network path comes back as a raw native string pointer, the same way as the javascript path.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_NetworkImportOptionsKit_ShowNetworkPath", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
[return : MarshalAs(UnmanagedType.I1)]
public static extern bool HPS_HCA_NetworkImportOptionsKit_ShowNetworkPath(HandleRef obj, out IntPtr _out_network_path);
/// <summary>
/// The returned bool and the out flag are two separate one-byte values. Each has its own MarshalAs
/// I1, so the flag is written as a single byte.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_NetworkImportOptionsKit_ShowModelBoundingPreviews", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
[return : MarshalAs(UnmanagedType.I1)]
public static extern bool HPS_HCA_NetworkImportOptionsKit_ShowModelBoundingPreviews(HandleRef obj, [MarshalAs(UnmanagedType.I1)] out bool out_model_bounding_previews);
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_NetworkImportOptionsKit_ShowEjectedGeometryBoundingPreviews", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
[return : MarshalAs(UnmanagedType.I1)]
public static extern bool HPS_HCA_NetworkImportOptionsKit_ShowEjectedGeometryBoundingPreviews(HandleRef obj, [MarshalAs(UnmanagedType.I1)] out bool out_ejected_geometry_bounding_previews);
/// <summary>
/// The limit comes back as an unsigned 32-bit MiB count through out_limit_MiB, apart from the bool
/// result.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_NetworkImportOptionsKit_ShowLimitMiB", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
[return : MarshalAs(UnmanagedType.I1)]
public static extern bool HPS_HCA_NetworkImportOptionsKit_ShowLimitMiB(HandleRef obj, out uint out_limit_MiB);
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_NetworkImportOptionsKit_UnsetTarget", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern void HPS_HCA_NetworkImportOptionsKit_UnsetTarget(HandleRef obj);
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_NetworkImportOptionsKit_UnsetView", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern void HPS_HCA_NetworkImportOptionsKit_UnsetView(HandleRef obj);
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_NetworkImportOptionsKit_UnsetJavascriptPath", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern void HPS_HCA_NetworkImportOptionsKit_UnsetJavascriptPath(HandleRef obj);
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_NetworkImportOptionsKit_UnsetNetworkPath", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern void HPS_HCA_NetworkImportOptionsKit_UnsetNetworkPath(HandleRef obj);
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_NetworkImportOptionsKit_UnsetModelBoundingPreviews", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern void HPS_HCA_NetworkImportOptionsKit_UnsetModelBoundingPreviews(HandleRef obj);
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_NetworkImportOptionsKit_UnsetEjectedGeometryBoundingPreviews", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern void HPS_HCA_NetworkImportOptionsKit_UnsetEjectedGeometryBoundingPreviews(HandleRef obj);
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_NetworkImportOptionsKit_UnsetLimitMiB", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern void HPS_HCA_NetworkImportOptionsKit_UnsetLimitMiB(HandleRef obj);
/// <summary>
/// Clears every setting of the network kit at once, including the network-only settings.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_NetworkImportOptionsKit_UnsetEverything", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern void HPS_HCA_NetworkImportOptionsKit_UnsetEverything(HandleRef obj);
/// <summary>
/// Frees the native file object wrapped by obj.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_File_delete", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern void HPS_HCA_File_delete(HandleRef obj);
/// <summary>
/// Import_0 and Import_2 report through a notifier passed in and return nothing. Import_1 and
/// Import_3 take no notifier and return a pointer to a native object instead. In all four,
/// in_file_name crosses as a wide string.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_File_Import_0", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern void HPS_HCA_File_Import_0(string in_file_name, HandleRef in_options, HandleRef in_notifier);
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_File_Import_1", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern IntPtr HPS_HCA_File_Import_1(string in_file_name, HandleRef in_options);
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_File_Import_2", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern void HPS_HCA_File_Import_2(string in_file_name, HandleRef in_options, HandleRef in_notifier);
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_File_Import_3", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern IntPtr HPS_HCA_File_Import_3(string in_file_name, HandleRef in_options);
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_File_File", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern IntPtr HPS_HCA_File_File(HandleRef in_that);
/// <summary>
/// request_id_set and request_id_get write and read the event's request id on the native side as an
/// unsigned 32-bit value.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_RequestIdEvent_request_id_set", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern void HPS_HCA_RequestIdEvent_request_id_set(HandleRef obj, uint value);
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_RequestIdEvent_request_id_get", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern uint HPS_HCA_RequestIdEvent_request_id_get(HandleRef obj);
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_RequestIdEvent_delete", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern void HPS_HCA_RequestIdEvent_delete(HandleRef obj);
/// <summary>
/// _0 builds an event with no arguments and _1 builds one from a given request id. _2 and _3 each
/// take an existing native object.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_RequestIdEvent_RequestIdEvent_0", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern IntPtr HPS_HCA_RequestIdEvent_RequestIdEvent_0();
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_RequestIdEvent_RequestIdEvent_1", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern IntPtr HPS_HCA_RequestIdEvent_RequestIdEvent_1(uint in_request_id);
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_RequestIdEvent_RequestIdEvent_2", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern IntPtr HPS_HCA_RequestIdEvent_RequestIdEvent_2(HandleRef in_event);
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_RequestIdEvent_RequestIdEvent_3", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern IntPtr HPS_HCA_RequestIdEvent_RequestIdEvent_3(HandleRef in_that);
/// <summary>
/// Clone and ExplicitClone both return the pointer to a new native event made from obj. The caller
/// owns that pointer.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_RequestIdEvent_Clone", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern IntPtr HPS_HCA_RequestIdEvent_Clone(HandleRef obj);
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_RequestIdEvent_ExplicitClone", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern IntPtr HPS_HCA_RequestIdEvent_ExplicitClone(HandleRef obj);
/// <summary>
/// Gives the native event one destructor delegate and four event delegates. The library keeps them
/// as function pointers. Each delegate must therefore stay reachable from managed code for as long
/// as the event can call it, or the garbage collector may free it first.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_RequestIdEvent_RegisterCallbacks", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern void HPS_HCA_RequestIdEvent_RegisterCallbacks(HandleRef obj, global::HPS.Event.DtorDelegate hpsDtorDelegate, HCA.RequestIdEvent.RequestIdEventDelegate_0 hpsDelegate0, HCA.RequestIdEvent.RequestIdEventDelegate_1 hpsDelegate1, HCA.RequestIdEvent.RequestIdEventDelegate_2 hpsDelegate2, HCA.RequestIdEvent.RequestIdEventDelegate_3 hpsDelegate3);
/// <summary>
/// Takes no arguments and returns a raw pointer.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_RequestIdEvent_nondirector_classid", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern IntPtr HPS_HCA_RequestIdEvent_nondirector_classid();
/// <summary>
/// This entry and the other sharedPtr, rentalPtr, emptySharedPtr and deleteSharedPtr entries pass
/// raw IntPtr values, not HandleRef. Nothing keeps a managed wrapper alive for the length of these
/// calls.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_ModelTreeItem_sharedPtrGet", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern IntPtr HPS_HCA_ModelTreeItem_sharedPtrGet(IntPtr refSptr);
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_ModelTreeItem_rentalPtrSet", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern void HPS_HCA_ModelTreeItem_rentalPtrSet(IntPtr arg0, IntPtr refSptr);
/// <summary>
/// Unlike the pointer-level entries, delete takes its sptr as a HandleRef.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_ModelTreeItem_delete", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern void HPS_HCA_ModelTreeItem_delete(HandleRef sptr);
/// <summary>
/// The single bool argument crosses as one byte because of MarshalAs I1.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_ModelTreeItem_ModelTreeItem_0", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern IntPtr HPS_HCA_ModelTreeItem_ModelTreeItem_0([MarshalAs(UnmanagedType.I1)] bool arg0);
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_ModelTreeItem_rentalPtrGet", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern IntPtr HPS_HCA_ModelTreeItem_rentalPtrGet(IntPtr shPtr);
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_ModelTreeItem_ModelTreeItem_1", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern IntPtr HPS_HCA_ModelTreeItem_ModelTreeItem_1(HandleRef in_that, [MarshalAs(UnmanagedType.I1)] bool arg1);
/// <summary>
/// _2 builds an item from a tree and an HCA model. _3 builds one from a tree and a signed 64-bit
/// node id. Both also take a one-byte bool.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_ModelTreeItem_ModelTreeItem_2", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern IntPtr HPS_HCA_ModelTreeItem_ModelTreeItem_2(HandleRef in_tree, HandleRef in_hca_model, [MarshalAs(UnmanagedType.I1)] bool arg2);
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_ModelTreeItem_ModelTreeItem_3", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern IntPtr HPS_HCA_ModelTreeItem_ModelTreeItem_3(HandleRef in_tree, long in_node_id, [MarshalAs(UnmanagedType.I1)] bool arg2);
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_ModelTreeItem_ObjectType", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern global::HPS.Type HPS_HCA_ModelTreeItem_ObjectType(HandleRef obj);
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_ModelTreeItem_ExplicitObjectType", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern global::HPS.Type HPS_HCA_ModelTreeItem_ExplicitObjectType(HandleRef obj);
/// <summary>
/// Assign and ExplicitAssign both pass two native items by HandleRef and return nothing.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_ModelTreeItem_Assign", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern void HPS_HCA_ModelTreeItem_Assign(HandleRef obj, HandleRef in_that);
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_ModelTreeItem_ExplicitAssign", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern void HPS_HCA_ModelTreeItem_ExplicitAssign(HandleRef obj, HandleRef in_that);
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_ModelTreeItem_Equals", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
[return : MarshalAs(UnmanagedType.I1)]
public static extern bool HPS_HCA_ModelTreeItem_Equals(HandleRef obj, HandleRef in_that);
/// <summary>
/// GetTree returns nothing and writes into the holder that sptr points to, so the caller must pass
/// one in. The ModelTree_emptySharedPtr and ModelTree_deleteSharedPtr entries around it create and
/// free such holders.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_ModelTree_emptySharedPtr", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern IntPtr HPS_HCA_ModelTree_emptySharedPtr();
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_ModelTreeItem_GetTree", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern void HPS_HCA_ModelTreeItem_GetTree(HandleRef obj, IntPtr sptr);
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_ModelTree_deleteSharedPtr", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern void HPS_HCA_ModelTree_deleteSharedPtr(IntPtr sptr);
/// <summary>
/// Reads through a shared-pointer holder and returns a raw pointer.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_ModelTree_sharedPtrGet", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern IntPtr HPS_HCA_ModelTree_sharedPtrGet(IntPtr sptr);
/// <summary>
/// The title comes back through _title as a raw native string pointer, not a managed string.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_ModelTreeItem_GetTitle", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern void HPS_HCA_ModelTreeItem_GetTitle(HandleRef obj, out IntPtr _title);
/// <summary>
/// The item type is returned straight as the HCA.ModelTree.ItemType enum, so the enum's size has to
/// match the native return.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_ModelTreeItem_GetItemType", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern HCA.ModelTree.ItemType HPS_HCA_ModelTreeItem_GetItemType(HandleRef obj);
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_ModelTreeItem_HasChildren", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
[return : MarshalAs(UnmanagedType.I1)]
public static extern bool HPS_HCA_ModelTreeItem_HasChildren(HandleRef obj);
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_ModelTreeItem_Expand", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern void HPS_HCA_ModelTreeItem_Expand(HandleRef obj);
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_ModelTreeItem_ExplicitExpand", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern void HPS_HCA_ModelTreeItem_ExplicitExpand(HandleRef obj);
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_ModelTreeItem_Collapse", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern void HPS_HCA_ModelTreeItem_Collapse(HandleRef obj);
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_ModelTreeItem_ExplicitCollapse", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern void HPS_HCA_ModelTreeItem_ExplicitCollapse(HandleRef obj);
/// <summary>
/// Returns the node id as an unsigned 64-bit value. ModelTreeItem_3 and the Model entries take node
/// ids as signed long.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_ModelTreeItem_GetNodeId", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern ulong HPS_HCA_ModelTreeItem_GetNodeId(HandleRef obj);
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_ModelTreeItem_IsHidden", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
[return : MarshalAs(UnmanagedType.I1)]
public static extern bool HPS_HCA_ModelTreeItem_IsHidden(HandleRef obj);
/// <summary>
/// OnShowHide and ExplicitOnShowHide each take only the item.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_ModelTreeItem_OnShowHide", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern void HPS_HCA_ModelTreeItem_OnShowHide(HandleRef obj);
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_ModelTreeItem_ExplicitOnShowHide", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern void HPS_HCA_ModelTreeItem_ExplicitOnShowHide(HandleRef obj);
/// <summary>
/// Hide, Show, Isolate and Zoom each act on the single item wrapped by obj and return nothing.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_ModelTreeItem_Hide", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern void HPS_HCA_ModelTreeItem_Hide(HandleRef obj);
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_ModelTreeItem_Show", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern void HPS_HCA_ModelTreeItem_Show(HandleRef obj);
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_ModelTreeItem_Isolate", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern void HPS_HCA_ModelTreeItem_Isolate(HandleRef obj);
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_ModelTreeItem_Zoom", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern void HPS_HCA_ModelTreeItem_Zoom(HandleRef obj);
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_ModelTreeItem_IsExpanded", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
[return : MarshalAs(UnmanagedType.I1)]
public static extern bool HPS_HCA_ModelTreeItem_IsExpanded(HandleRef obj);
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_ModelTreeItem_IsHighlighted", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
[return : MarshalAs(UnmanagedType.I1)]
public static extern bool HPS_HCA_ModelTreeItem_IsHighlighted(HandleRef obj);
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_ModelTreeItem_OnHighlightUnhighlight", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern void HPS_HCA_ModelTreeItem_OnHighlightUnhighlight(HandleRef obj);
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_ModelTreeItem_ExplicitOnHighlightUnhighlight", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern void HPS_HCA_ModelTreeItem_ExplicitOnHighlightUnhighlight(HandleRef obj);
/// <summary>
/// Takes the highlight settings as a native options object wrapped in a HandleRef.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_ModelTreeItem_Highlight", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern void HPS_HCA_ModelTreeItem_Highlight(HandleRef obj, HandleRef in_highlight_options);
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_ModelTreeItem_Unhighlight", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern void HPS_HCA_ModelTreeItem_Unhighlight(HandleRef obj);
/// <summary>
/// The one-byte bool result is separate from the request id, which is written as an unsigned 32-bit
/// value into out_request_id.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_ModelTreeItem_RequestProperties", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
[return : MarshalAs(UnmanagedType.I1)]
public static extern bool HPS_HCA_ModelTreeItem_RequestProperties(HandleRef obj, out uint out_request_id);
/// <summary>
/// Takes only a delegate and no object. The delegate has to stay reachable for as long as the
/// library can call it.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_ModelTreeItem_RegisterCacheCallback", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern void HPS_HCA_ModelTreeItem_RegisterCacheCallback(HCA.ModelTreeItem.RemoveCacheItemDelegate removeCacheItemDelegate);
/// <summary>
/// Hands the item ten delegates in one call. Their order must match the native parameter order,
/// because delegates of the same arity would otherwise bind to the wrong slot.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_ModelTreeItem_RegisterCallbacks", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern void HPS_HCA_ModelTreeItem_RegisterCallbacks(HandleRef obj, HCA.ModelTreeItem.ModelTreeItemDelegate_0 hpsDelegate0, HCA.ModelTreeItem.ModelTreeItemDelegate_1 hpsDelegate1, HCA.ModelTreeItem.ModelTreeItemDelegate_2 hpsDelegate2, HCA.ModelTreeItem.ModelTreeItemDelegate_3 hpsDelegate3, HCA.ModelTreeItem.ModelTreeItemDelegate_4 hpsDelegate4, HCA.ModelTreeItem.ModelTreeItemDelegate_5 hpsDelegate5, HCA.ModelTreeItem.ModelTreeItemDelegate_6 hpsDelegate6, HCA.ModelTreeItem.ModelTreeItemDelegate_7 hpsDelegate7, HCA.ModelTreeItem.ModelTreeItemDelegate_8 hpsDelegate8, HCA.ModelTreeItem.ModelTreeItemDelegate_9 hpsDelegate9);
/// <summary>
/// Writes its result through out_ret, a pointer the caller supplies, and does not return one.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_ModelTreeItem_rentalPtrToSharedPtr", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern void HPS_HCA_ModelTreeItem_rentalPtrToSharedPtr(IntPtr out_ret, IntPtr tmp);
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_ModelTree_rentalPtrSet", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern void HPS_HCA_ModelTree_rentalPtrSet(IntPtr arg0, IntPtr refSptr);
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_ModelTree_delete", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern void HPS_HCA_ModelTree_delete(HandleRef sptr);
/// <summary>
/// _0 builds a tree from a one-byte bool alone. _2 builds one from an existing tree.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_ModelTree_ModelTree_0", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern IntPtr HPS_HCA_ModelTree_ModelTree_0([MarshalAs(UnmanagedType.I1)] bool arg0);
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_ModelTree_rentalPtrGet", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern IntPtr HPS_HCA_ModelTree_rentalPtrGet(IntPtr shPtr);
/// <summary>
/// Builds a tree from a canvas and an HCA model passed as native objects, plus a one-byte bool.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_ModelTree_ModelTree_1", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern IntPtr HPS_HCA_ModelTree_ModelTree_1(HandleRef in_canvas, HandleRef hca_model, [MarshalAs(UnmanagedType.I1)] bool arg2);
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_ModelTree_ModelTree_2", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern IntPtr HPS_HCA_ModelTree_ModelTree_2(HandleRef in_that, [MarshalAs(UnmanagedType.I1)] bool arg1);
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_ModelTree_ObjectType", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern global::HPS.Type HPS_HCA_ModelTree_ObjectType(HandleRef obj);
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_ModelTree_ExplicitObjectType", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern global::HPS.Type HPS_HCA_ModelTree_ExplicitObjectType(HandleRef obj);
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_ModelTree_Assign", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern void HPS_HCA_ModelTree_Assign(HandleRef obj, HandleRef in_that);
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_ModelTree_ExplicitAssign", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern void HPS_HCA_ModelTree_ExplicitAssign(HandleRef obj, HandleRef in_that);
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_ModelTree_Equals", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
[return : MarshalAs(UnmanagedType.I1)]
public static extern bool HPS_HCA_ModelTree_Equals(HandleRef obj, HandleRef in_that);
/// <summary>
/// SetRoot takes the root item as a HandleRef.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_ModelTree_SetRoot", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern void HPS_HCA_ModelTree_SetRoot(HandleRef obj, HandleRef in_root);
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_ModelTreeItem_emptySharedPtr", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern IntPtr HPS_HCA_ModelTreeItem_emptySharedPtr();
/// <summary>
/// GetRoot returns nothing and writes into the holder that sptr points to.
/// ModelTreeItem_emptySharedPtr and ModelTreeItem_deleteSharedPtr around it create and free such
/// holders.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_ModelTree_GetRoot", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern void HPS_HCA_ModelTree_GetRoot(HandleRef obj, IntPtr sptr);
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_ModelTreeItem_deleteSharedPtr", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern void HPS_HCA_ModelTreeItem_deleteSharedPtr(IntPtr sptr);
/// <summary>
/// GetHCAModel and GetCanvas return raw native pointers, not wrapped objects.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_ModelTree_GetHCAModel", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern IntPtr HPS_HCA_ModelTree_GetHCAModel(HandleRef obj);
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_ModelTree_GetCanvas", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern IntPtr HPS_HCA_ModelTree_GetCanvas(HandleRef obj);
/// <summary>
/// Flush and ExplicitFlush each take only the tree.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_ModelTree_Flush", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern void HPS_HCA_ModelTree_Flush(HandleRef obj);
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_ModelTree_ExplicitFlush", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern void HPS_HCA_ModelTree_ExplicitFlush(HandleRef obj);
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_ModelTree_RegisterCacheCallback", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern void HPS_HCA_ModelTree_RegisterCacheCallback(HCA.ModelTree.RemoveCacheItemDelegate removeCacheItemDelegate);
/// <summary>
/// Hands the tree six delegates positionally, so the order must match the native signature.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_ModelTree_RegisterCallbacks", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern void HPS_HCA_ModelTree_RegisterCallbacks(HandleRef obj, HCA.ModelTree.ModelTreeDelegate_0 hpsDelegate0, HCA.ModelTree.ModelTreeDelegate_1 hpsDelegate1, HCA.ModelTree.ModelTreeDelegate_2 hpsDelegate2, HCA.ModelTree.ModelTreeDelegate_3 hpsDelegate3, HCA.ModelTree.ModelTreeDelegate_4 hpsDelegate4, HCA.ModelTree.ModelTreeDelegate_5 hpsDelegate5);
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_ModelTree_nondirector_classid", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern IntPtr HPS_HCA_ModelTree_nondirector_classid();
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_Model_delete", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern void HPS_HCA_Model_delete(HandleRef obj);
/// <summary>
/// _0 builds an empty model. _1 and _2 each take an existing native model.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_Model_Model_0", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern IntPtr HPS_HCA_Model_Model_0();
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_Model_Model_1", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern IntPtr HPS_HCA_Model_Model_1(HandleRef in_model);
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_Model_Model_2", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern IntPtr HPS_HCA_Model_Model_2(HandleRef that);
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_Model_Equals", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
[return : MarshalAs(UnmanagedType.I1)]
public static extern bool HPS_HCA_Model_Equals(HandleRef obj, HandleRef other);
/// <summary>
/// Returns whether the native model is empty as a one-byte bool.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_Model_Empty", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
[return : MarshalAs(UnmanagedType.I1)]
public static extern bool HPS_HCA_Model_Empty(HandleRef obj);
/// <summary>
/// The root node id comes back as a signed 64-bit value through out_node_id, separate from the
/// one-byte bool result.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_Model_ShowRootNode", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
[return : MarshalAs(UnmanagedType.I1)]
public static extern bool HPS_HCA_Model_ShowRootNode(HandleRef obj, out long out_node_id);
/// <summary>
/// The name of the node in_node_id comes back as a raw native string pointer.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_Model_ShowNodeName", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
[return : MarshalAs(UnmanagedType.I1)]
public static extern bool HPS_HCA_Model_ShowNodeName(HandleRef obj, long in_node_id, out IntPtr _out_name);
/// <summary>
/// The child ids come back through _out_ids as one raw pointer, not as a managed array.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_Model_ShowNodeChildren", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
[return : MarshalAs(UnmanagedType.I1)]
public static extern bool HPS_HCA_Model_ShowNodeChildren(HandleRef obj, long in_node_id, out IntPtr _out_ids);
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_Model_ShowNodeParent", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
[return : MarshalAs(UnmanagedType.I1)]
public static extern bool HPS_HCA_Model_ShowNodeParent(HandleRef obj, long in_node_id, out long out_parent_id);
/// <summary>
/// The request id written here is the unsigned 32-bit value that RetrieveNodeProperties takes as
/// in_request_id.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_Model_RequestNodeProperties", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
[return : MarshalAs(UnmanagedType.I1)]
public static extern bool HPS_HCA_Model_RequestNodeProperties(HandleRef obj, long in_node_id, out uint out_request_id);
/// <summary>
/// Takes the request id and in_timeout_ms as an unsigned millisecond count. It returns the node id,
/// a one-byte out_valid flag, and the keys and values as two raw pointers, apart from its own
/// one-byte bool result.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_Model_RetrieveNodeProperties", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
[return : MarshalAs(UnmanagedType.I1)]
public static extern bool HPS_HCA_Model_RetrieveNodeProperties(HandleRef obj, uint in_request_id, uint in_timeout_ms, out long out_node_id, [MarshalAs(UnmanagedType.I1)] out bool out_valid, out IntPtr _out_keys, out IntPtr _out_values);
/// <summary>
/// Takes a native key path object and writes the matching node id into out_node_id.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_Model_ShowNodeFromKeyPath", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
[return : MarshalAs(UnmanagedType.I1)]
public static extern bool HPS_HCA_Model_ShowNodeFromKeyPath(HandleRef obj, HandleRef in_key_path, out long out_node_id);
/// <summary>
/// Show, Hide, Unhighlight, Isolate and Zoom each take the canvas the action applies to and one
/// signed node id.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_Model_Show", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern void HPS_HCA_Model_Show(HandleRef obj, HandleRef in_canvas, long in_node_id);
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_Model_Hide", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern void HPS_HCA_Model_Hide(HandleRef obj, HandleRef in_canvas, long in_node_id);
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_Model_Unhighlight", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern void HPS_HCA_Model_Unhighlight(HandleRef obj, HandleRef in_canvas, long in_node_id);
/// <summary>
/// Highlight_0 highlights one node with the given options. Highlight_1 takes a raw pointer arg3 and
/// an int arg4 in place of the single node id.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_Model_Highlight_0", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern void HPS_HCA_Model_Highlight_0(HandleRef obj, HandleRef in_canvas, HandleRef in_highlight_options, long in_node_id);
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_Model_Highlight_1", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern void HPS_HCA_Model_Highlight_1(HandleRef obj, HandleRef in_canvas, HandleRef in_highlight_options, IntPtr arg3, int arg4);
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_Model_Isolate", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern void HPS_HCA_Model_Isolate(HandleRef obj, HandleRef in_canvas, long in_node_id);
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_Model_Zoom", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern void HPS_HCA_Model_Zoom(HandleRef obj, HandleRef in_canvas, long in_node_id);
/// <summary>
/// ShowAll and UnhighlightAll take only the model and the canvas, with no node id.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_Model_ShowAll", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern void HPS_HCA_Model_ShowAll(HandleRef obj, HandleRef in_canvas);
/// <summary>
/// IsHidden and IsHighlighted each ask about one node and return a one-byte bool.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_Model_IsHidden", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
[return : MarshalAs(UnmanagedType.I1)]
public static extern bool HPS_HCA_Model_IsHidden(HandleRef obj, long in_node_id);
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_Model_IsHighlighted", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
[return : MarshalAs(UnmanagedType.I1)]
public static extern bool HPS_HCA_Model_IsHighlighted(HandleRef obj, long in_node_id);
/// <summary>
/// Takes only the model.
/// </summary>
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_Model_OnHighlightUnhighlight", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern void HPS_HCA_Model_OnHighlightUnhighlight(HandleRef obj);
[DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPS_HCA_Model_UnhighlightAll", CharSet=HPS_pinvoke_hps_sprk_hca.CHARSET)]
public static extern void HPS_HCA_Model_UnhighlightAll(HandleRef obj, HandleRef in_canvas);

  /// <summary>
  /// Turns native error reports into managed exceptions. Its static constructor builds the eight
  /// handlers and registers them with the library, and runs once, when the outer class's static
  /// constructor creates an instance.
  /// </summary>
  protected class HPSExceptionHelper {

    /// <summary>
    /// The delegates live in static fields that are never cleared, so they stay reachable for the
    /// life of the process. The library keeps function pointers made from them, and if nothing held
    /// them, the garbage collector could free them while native code can still call them.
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
    /// Registers the eight handlers by position, so the argument order must match the native slots.
    /// If two were swapped, one kind of native error would appear as the other exception type. No
    /// CharSet is given here, so ExceptionDelegate's message string follows the default delegate
    /// marshalling, not the Unicode CHARSET above.
    /// </summary>
    [DllImport(HPS_pinvoke_hps_sprk_hca.HPSDLL, EntryPoint="CSharp_HPSRegisterExceptionCallbacks")]
    public static extern void HPSRegisterExceptionCallbacks(ExceptionDelegate HPS_AbstractMethodExceptionDelegate, ExceptionDelegate HPS_ExceptionDelegate, ExceptionDelegate HPS_InvalidObjectExceptionDelegate, ExceptionDelegate HPS_IndexOutOfRangeExceptionDelegate, ExceptionDelegate HPS_InvalidSpecificationExceptionDelegate, ExceptionDelegate HPS_InvalidLicenseExceptionDelegate, ExceptionDelegate HPS_InvalidOperationExceptionDelegate, ExceptionDelegate HPS_IOExceptionDelegate);

    /// <summary>
    /// Every native error passes a message and an int result code. Only the IOException handler
    /// reads the code.
    /// </summary>
    public delegate void ExceptionDelegate(string message, int result);

    /// <summary>
    /// The attribute names ExceptionDelegate as the callback type of each handler. Mono
    /// ahead-of-time platforms need this before native code can call a static managed method.
    /// </summary>
    [MonoPInvokeCallbackAttribute (typeof (ExceptionDelegate))]
    private static void SetPendingHPS_AbstractMethodException (string message, int result)
       {
        // Each handler calls Get before Set, so an exception already parked on this thread becomes
        // the inner exception and Set never finds the slot occupied. Example: errors A then B on
        // one thread with no managed Get in between. A is parked and the count goes to 1. B's
        // handler takes A, which clears the slot and drops the count to 0, then parks B with A
        // inside, and the count returns to 1.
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
        // The only handler that uses result. It casts the int to IOResult, and in C# that cast
        // succeeds even for a number with no matching enum member.
        HPSPendingException.Set(new HPS.IOException(message, (IOResult)result, HPSPendingException.Get()));
     }

    /// <summary>
    /// Builds every delegate before the single registration call, because the call needs all eight
    /// at once. The runtime runs this once, on the helper's first use.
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
      HPSRegisterExceptionCallbacks(HPS_AbstractMethodExceptionDelegate, HPS_ExceptionDelegate, HPS_InvalidObjectExceptionDelegate, HPS_IndexOutOfRangeExceptionDelegate, HPS_InvalidSpecificationExceptionDelegate, HPS_InvalidLicenseExceptionDelegate, HPS_InvalidOperationExceptionDelegate, HPS_IOExceptionDelegate);
    }
  }



  /// <summary>
  /// Holds the helper instance. Creating it in the outer static constructor triggers the helper's
  /// static constructor, so the callbacks are registered before the first call to any entry of this
  /// class.
  /// </summary>
  protected static HPSExceptionHelper hpsExceptionHelper;
  /// <summary>
  /// Holds at most one pending exception per thread, plus a count of pending exceptions across all
  /// threads.
  /// </summary>
  public class HPSPendingException {
    /// <summary>
    /// Each thread has its own slot, so an error raised by a native call on one thread is seen only
    /// by Pending and Get on that same thread.
    /// </summary>
    [System.ThreadStatic]
    private static System.Exception pendingException;
    /// <summary>
    /// One count shared by all threads. It is changed only under the lock on the type and is read
    /// in Pending and Get without that lock.
    /// </summary>
    private static int numExceptionsPending;

    /// <summary>
    /// True only when the shared count is positive and this thread's slot is filled. A positive
    /// count caused by another thread, with this slot empty, gives false.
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
    /// If this thread already holds an exception, Set throws an ApplicationException. Its message
    /// names the earlier exception and its inner exception is the new one. The earlier exception
    /// stays parked and the count does not change.
    /// </summary>
    public static void Set(System.Exception e) {
      if (pendingException != null)
        throw new System.ApplicationException("An earlier pending exception from unmanaged code was missed and thus not thrown (" + pendingException.ToString() + ")", e);
      pendingException = e;
      // The count is shared across threads, so it is raised under a lock on the type object. The
      // slot is thread-static and needs no lock.
      lock(typeof(HPSPendingException)) {
        numExceptionsPending++;
      }
    }

    /// <summary>
    /// Returns null when the count is zero or this thread's slot is empty. Otherwise it returns the
    /// parked exception, clears the slot and lowers the count by one, so a second Get right after
    /// returns null.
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
  /// Runs before the first use of any static member, the extern entries included, so the error
  /// callbacks are registered before any native call from this class.
  /// </summary>
  static HPS_pinvoke_hps_sprk_hca() {
    hpsExceptionHelper = new HPS_pinvoke_hps_sprk_hca.HPSExceptionHelper();
  }
}

}

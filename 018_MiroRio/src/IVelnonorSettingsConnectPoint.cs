/*
 * Declares an imported dual COM interface for reading and writing named settings of a device
 * picked by an integer handle. GetSettingsList describes the available settings, while Get and Set
 * exchange values as strings and return the server's text reply in pResponse alongside the
 * VARIANT_BOOL success flag.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace MiroRio
{
    [Guid("CE3989F0-3084-41C0-BB0F-8E598CD63BC6")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    [ComImport]
    public interface IVelnonorSettingsConnectPoint
    {
        /// <summary>
        /// Each of the seven outputs is a separate VARIANT turned into an object, so its runtime
        /// type depends on what the server places there and must be checked before casting.
        /// </summary>
        [DispId(1)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool GetSettingsList(
            [In] int lHandle,
            [Out, MarshalAs(UnmanagedType.Struct)] out object pSettingName,
            [Out, MarshalAs(UnmanagedType.Struct)] out object pSettingType,
            [Out, MarshalAs(UnmanagedType.Struct)] out object pSettingMinValue,
            [Out, MarshalAs(UnmanagedType.Struct)] out object pSettingMaxValue,
            [Out, MarshalAs(UnmanagedType.Struct)] out object pSettingIncrement,
            [Out, MarshalAs(UnmanagedType.Struct)] out object pSettingUnits,
            [Out, MarshalAs(UnmanagedType.Struct)] out object pSettingEnum);

        [DispId(2)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool Get(
            [In] int lHandle,
            [In, MarshalAs(UnmanagedType.BStr)] string Setting,
            [Out, MarshalAs(UnmanagedType.BStr)] out string pResponse);

        /// <summary>
        /// Callers using named arguments must spell the third parameter Paramter, exactly as
        /// declared.
        /// </summary>
        [DispId(3)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool Set(
            [In] int lHandle,
            [In, MarshalAs(UnmanagedType.BStr)] string Setting,
            [In, MarshalAs(UnmanagedType.BStr)] string Paramter,
            [Out, MarshalAs(UnmanagedType.BStr)] out string pResponse);
    }
}

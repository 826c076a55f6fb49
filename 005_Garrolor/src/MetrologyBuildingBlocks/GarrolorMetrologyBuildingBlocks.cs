using System;
using System.Runtime.InteropServices;

namespace Garrolor.MetrologyBuildingBlocks
{
    /// <summary>
    /// A license validation function.
    /// </summary>
    /// <param name="input">The input to the license function. This should be a byte array with the request from MetrologyLicensing.</param>
    /// <returns>The response from MetrologyLicensing.</returns>
    public delegate byte[] LicenseValidator(byte[] input);

    // Internal structs used to communicate with native library
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal struct InternalSurfaceData
    {
        /// <summary>
        /// Field order and types must match the native struct exactly, since the layout is
        /// sequential and passed by value or pointer.
        /// </summary>
        public Int64 numberOfPoints;
        /// <summary>
        /// The pointers must stay valid while native code reads them; SurfaceDataStorage keeps
        /// GCHandles that pin the arrays behind them.
        /// </summary>
        public unsafe double* ballCenters;
        public unsafe double* hitVectors;
        public unsafe double* tipRadii;
    }

    /// <summary>
    /// Cdecl must match the native caller; a mismatched convention corrupts the stack on each call.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    internal delegate bool InternalLicenseValidator(IntPtr input, IntPtr output);
    // End internal structs used to communicate with native library
}

using System;
using System.Runtime.InteropServices;

namespace Garrolor.MetrologyFiltering
{
    /// <summary>
    /// A license validation function.
    /// </summary>
    /// <param name="input">The input to the license function. This should be a byte array with the request from MetrologyLicensing.</param>
    /// <returns>The response from MetrologyLicensing.</returns>
    public delegate byte[] LicenseValidator(byte[] input);

    // Internal structs used to communicate with native library
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    internal delegate bool InternalLicenseValidator(IntPtr input, IntPtr output);


    /// <summary>
    /// Field order and widths must match the native parameter struct; inserting or reordering
    /// fields shifts every later field.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal struct GarrolorMetrologyFiltering_GaussianFilterParameters
    {
        public Int64 numMeasuredPoints;
        public unsafe double* measuredPoints;
        public UInt64 serializedNominalShapeLength;
        /// <summary>
        /// Serialized nominal shape bytes; the length is given separately because the data is not
        /// null-terminated.
        /// </summary>
        public IntPtr serializedNominalShape;
        public Byte usesWorkplane;
        public Int64 numNominalPoints;
        public unsafe double* nominalPoints;
        public unsafe double* nominalSurfaceNormals;
        /// <summary>
        /// The filter cutoff wavelength.
        /// </summary>
        public double lambda_c;
        public Byte isRobust;
        /// <summary>
        /// Native code reads this int during filtering, so the memory must stay pinned until the
        /// call returns.
        /// </summary>
        public unsafe int* cancelOperation;
        /// <summary>
        /// Must remain present to keep the layout, even though it carries no callback.
        /// </summary>
        public IntPtr progressCallback_notImplemented;
        public Byte allowReducingPointCount;
        public Int64 maximumNumberOfThreads;
        /// <summary>
        /// A UTF-16 buffer whose length is passed in the next field.
        /// </summary>
        public IntPtr logFileDirectory;
        public UInt64 logFileDirectoryLength;        
    };

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal struct GarrolorMetrologyFiltering_FilteredData
    {
        /// <summary>
        /// Output buffers are allocated by native code; out_numPoints gives the number of points
        /// they hold.
        /// </summary>
        public unsafe double* out_nominalPoints;
        public unsafe double* out_nominalSurfaceNormals;
        public unsafe double* out_filteredPoints;
        public unsafe UInt64* out_filteredPointsIndices;
        public Int64 out_numPoints;
        
        public unsafe double* out_sensitivityToLocationErrors;
        public unsafe double* out_pointWiseSensitivityToLocationErrors;
        public unsafe Byte* out_recommendShowingAWarningAboutLocationErrorSensitivity;
        public unsafe UInt64* out_numberOfPointsWithNoNeighbors;
        public unsafe UInt64* out_numberOfPointsWithLessThanFourNeighbors;
        public unsafe Byte* out_recommendShowingAWarningAboutPointDensity;
    };
    // End internal structs used to communicate with native library
}

using Garrolor.GDT;
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using Garrolor.FeatureCommunication;
using Google.Protobuf;


namespace Garrolor.MetrologyFiltering
{
    /// <summary>
    /// Wrapper class for the native library.
    /// 
    /// <para> Computes 2D and 3D surface filters. </para>
    /// </summary>
    /// 
    /// 2D and 3D filters include the Gaussian filter, ISO filters, and various other functions of similar nature.
    /// 
    /// <para>
    /// The filters are implemented based on ISO 16610-21 (2D filters) and ISO 16610-61 (3D filters).
    /// </para>
    /// 
    public static class ScanFiltering
    {
        [DllImport("GDT", EntryPoint = "GarrolorMetrologyFiltering_gaussianFilterForArealScans", CharSet = CharSet.Ansi)]
        private static extern int GarrolorMetrologyFiltering_gaussianFilterForArealScans
        (
                ref GarrolorMetrologyFiltering_GaussianFilterParameters filterParameters,
                ref GarrolorMetrologyFiltering_FilteredData outputData,
                [MarshalAs(UnmanagedType.FunctionPtr)] InternalLicenseValidator validateLicense
        );

        static ScanFiltering()
        {
            LoadLibraries.LoadSharedLibraries();
        }

        /// <summary>
        /// Forwards a license challenge from the native library to the managed license validator
        /// and copies its response back to native memory.
        /// </summary>
        internal static bool internallyValidateLicense(LicenseValidator validateLicense, IntPtr input, IntPtr output)
        {
            byte[] challenge = new byte[16];
            // The native side always supplies exactly 16 challenge bytes; a longer or shorter
            // buffer from the validator is not accepted here.
            Marshal.Copy(input, challenge, 0, 16);
            byte[] response = validateLicense.Invoke(challenge);
            if (response == null)
            {
                // A null response reports failure to the native library, which then reports a
                // license error code.
                return false;
            }
            // Exactly 20 bytes are copied, so the validator's response must be at least 20 bytes
            // long or the copy throws.
            Marshal.Copy(response, 0, output, 20);
            return true;
        }

        /// <summary>
        /// Contains all information needed to filter a 3D pointcloud.
        /// <para>
        /// Filtering can be cancelled from another thread using cancelFiltering().
        /// </para>
        /// </summary>
        /// 
        public class MeltaRio
        {
            /// <summary>
            /// N x 3 array of points representing a scan of a real object
            /// </summary>
            public double[,] measuredPoints;

            /// <summary>
            /// Optional array of N x 3 points representing a scan of an ideal object
            /// <para> If a nominalPoints array is provided, it must be the same size as the measured points array. </para>
            /// </summary>
            public double[,] nominalPoints;

            /// <summary>
            /// A manner of representing the ideal scan of an object a scan of which has been provided
            /// in the measuredPoints array.
            /// <para> If a nominal shape is provided, the nominalPoints and nominalSurfaceNormals arrays must be null. </para>
            /// </summary>
            public Shape nominalShape;

            /// <summary>
            /// Used to toggle whether scans with nominal shapes express their nominal points in part or workplane coords.
            /// Only used together with a nominal shape.
            /// </summary>
            public bool usesWorkplane;

            /// <summary>
            /// Optional N x 3 array of surface normals representing a scan of an ideal object
            /// <para> Required when no nominal shape is provided; it must then be the same size as the measured points array. </para>
            /// </summary>
            public double[,] nominalSurfaceNormals;

            /// <summary>
            /// If true, the library is allowed to reduce the number of input points used for filtering.
            /// </summary>
            public bool allowReducingPointCount;

            /// <summary>
            /// Optional to specify a path where the logger will write text files containing helpful
            /// debug information.
            /// If this string is null, then the debug output is not logged to a file.
            /// </summary>
            public String logFileDirectory;

            /// <summary>
            /// 0 - filtering should continue.
            /// 1 - filtering should cancel.
            /// </summary>
            internal int[] cancelBuffer = new int[1];

            /// <summary>
            /// A thread-safe mechanism for requesting a long-running filter computation to cancel.
            /// </summary>
            public void cancelFiltering()
            {
                // The native library reads this pinned element during the run, so writing 1 here
                // is how another thread stops the computation.
                cancelBuffer[0] = 1;
            }

            /// <summary>
            /// Can be used to verify whether a call to gaussianFilterForArealScans was instructed to cancel.
            /// </summary>
            /// <returns> Returns true if cancellation was requested, and false otherwise. </returns>
            public bool isCancelled()
            {
                // Any nonzero value counts as cancelled, not only 1.
                return cancelBuffer[0] != 0;
            }

            /// <summary>
            /// The number of allowed threads to use in the computation.
            /// Defaults to 1.
            /// </summary>
            public int maximumNumberOfThreads = 1;
        }

        /// <summary>
        /// The completed output from the gaussianFilterForArealScans method.
        /// <para> This class includes the following: </para>
        /// 	<list type="number">
        /// <item>The nominal points of the filtered surface.</item>
        /// <item>The nominal surface normals.</item>
        /// <item>An array of filtered points.</item>
        /// <item>An array of filtered point indices, mapping filtered points to original points.</item>
        /// <item>
        /// An estimate of the sensitivity of the measurement to location errors, overall and per point.
        /// </item>
        /// <item>
        /// Flags which indicate to host software whether a warning should be shown to the user
        /// about location error sensitivity or point density.
        /// </item>
        /// <item>The number of points with no or few neighbors.</item>
        /// <item>An error code.</item>
        /// </list>
        /// </summary>
        public class FilteredData
        {
            /// <summary>
            /// Represents the original surface points
            /// </summary>
            public double[,] nominalPoints;
            /// <summary>
            /// Represents the original surface normals (can be zero vectors)
            /// </summary>
            public double[,] nominalSurfaceNormals;
            /// <summary>
            /// Represents the points of the filtered surface.
            /// </summary>
            public double[,] filteredPoints;
            /// <summary>
            /// mappings from filtered points to original points.  Array is as long as the filtered points array.
            /// </summary>
            public int[] filteredPointsIndices;
            /// <summary>
            /// Measures how sensitive a measurement is to location errors in the measured data.
            /// </summary>
            public double sensitivityToLocationErrors;
            /// <summary>
            /// A flag which, when true, indicates that the user should be shown an advisory
            /// information message about the sensitivity of the measurement to location errors.
            /// </summary>
            public bool recommendShowingAWarningToTheUserAboutLocationErrorSensitivity;
            /// <summary>
            /// Scan sensitivity to small position errors for each point of a scan.
            /// </summary>
            public double[] pointWiseSensitivityToLocationErrors;
            /// <summary>
            /// The number of provided points which have no neighbors.
            /// </summary>
            public int numberOfPointsWithNoNeighbors;
            /// <summary>
            /// The number of provided points which have fewer than four neighbors.
            /// </summary>
            public int numberOfPointsWithLessThanFourNeighbors;
            /// <summary>
            /// A flag which, when true, indicates that the user should be shown an advisory
            /// information message, warning that the number of points per millimeter is not sufficiently
            /// high to accurately estimate local surface properties.
            /// </summary>
            public bool recommendShowingAWarningToTheUserAboutPointDensity;

            /// <summary>
            /// An error code value which indicates why filtering failed, or NoError on success.
            /// </summary>
            public FilterError filterError;
        };

        /// <summary>
        /// 2D filtering for scan (areal and profile).
        /// </summary>
        /// <param name="nominalPoints">Pointer to nominal points of given scan (must be profile points).</param>
        /// <param name="nominalSurfaceNormals">Must be same size as above.</param>
        /// <param name="measuredPoints">Pointer to measured points of given scan (must be profile points).</param>
        /// <param name="lambda_c">Cutoff wavelength to use.</param>
        /// <param name="isRobust">Robust filter if true.</param>
        /// <param name="validateLicense">Callback to validate license.</param>
        /// <returns>FilteredData object containing results of filtering.</returns>
        public static FilteredData gaussianFilterForArealScans
        (
                double[,] nominalPoints,                    // N by 3 matrix of nominal points
                double[,] nominalSurfaceNormals,            //  "    "           surface normals
                double[,] measuredPoints,                   //  "    "  measured points
                double lambda_c,                            // cutoff wavelength
                bool isRobust,                              // should use robust filtering
                LicenseValidator validateLicense            // license validation function pointer
        )
        {
            MeltaRio meltaRio = new MeltaRio()
            {
                nominalPoints = nominalPoints,
                nominalSurfaceNormals = nominalSurfaceNormals,
                measuredPoints = measuredPoints
            };
            // All overloads funnel into the MeltaRio version so validation and pinning happen in
            // one place.
            return gaussianFilterForArealScans(meltaRio, lambda_c, isRobust, validateLicense);
        }

        /// <summary>
        /// 2D filtering for scan (areal and profile).
        /// </summary>
        /// <param name="nominalShape">A shape feature representing the nominal points.</param>
        /// <param name="usesWorkplane">A boolean that determines whether the resulting filtered points can be expressed along the workplane.</param>
        /// <param name="measuredPoints">Pointer to measured points of given scan (must be profile points).</param>
        /// <param name="lambda_c">Cutoff wavelength to use.</param>
        /// <param name="isRobust">Robust filter if true.</param>
        /// <param name="validateLicense">Callback to validate license.</param>
        /// <returns>FilteredData object containing results of filtering.</returns>
        public static FilteredData gaussianFilterForArealScans
        (
                Shape nominalShape,                         // ideal version of nominal points which are parameterized
                bool usesWorkplane,                         // workplane 
                double[,] measuredPoints,                   //  "    "  measured points
                double lambda_c,                            // cutoff wavelength
                bool isRobust,                              // should use robust filtering
                LicenseValidator validateLicense            // license validation function pointer
        )
        {
            MeltaRio meltaRio = new MeltaRio()
            {
                nominalShape = nominalShape,
                usesWorkplane = usesWorkplane,
                measuredPoints = measuredPoints
            };
            return gaussianFilterForArealScans(meltaRio, lambda_c, isRobust, validateLicense);
        }

        /// <summary>
        /// 2D filtering for scan (areal and profile). Uses a MeltaRio class as the input type rather than
        /// raw point arrays. More general in its uses in that the user can perform filtering and use a
        /// nominal shape rather than a predetermined array of nominal points.
        /// </summary>
        /// <param name="meltaRio">Data class which contains a profile of scanned points, and optionally contains either a profile of
        /// nominal points or a nominal shape.</param>
        /// <param name="lambda_c">Cutoff wavelength to use.</param>
        /// <param name="isRobust">Robust filter if true.</param>
        /// <param name="validateLicense">Callback to validate license.</param>
        /// <returns>FilteredData object containing results of filtering.</returns>
        public static unsafe FilteredData gaussianFilterForArealScans
        (
                MeltaRio meltaRio,                          // meltario class, containing info on points, etc.
                double lambda_c,                            // cutoff wavelength
                bool isRobust,                              // should use robust filtering
                LicenseValidator validateLicense            // license validation function pointer
        )
        {
            /**
             * Marshalling code to use the same validate license function in the license library.
             */
            InternalLicenseValidator internalValidateLicense = (input, output) =>
            {
                // The delegate is held in a local so it stays alive for the whole native call; the
                // native side may call it at any time before returning.
                return ScanFiltering.internallyValidateLicense(validateLicense, input, output);
            };

            // A null measuredPoints array throws a NullReferenceException here, before any
            // validation message.
            int numMeasured = meltaRio.measuredPoints.GetLength(0);

            // The following if else-if block is checking that the points and shape data is all within defined constraints.

            // Forcing users to transmit three-vectors rather than two.
            if (meltaRio.measuredPoints.GetLength(1) != 3)
            {
                throw new MathFailedException("The measured points must be N x 3 in shape.");
            }

            // Verifying that the cancel buffer is defined and not unreasonable in size.
            if (meltaRio.cancelBuffer == null || meltaRio.cancelBuffer.Length != 1)
            {
                // The native side is handed a pointer to exactly one int, so the buffer must hold
                // one element.
                throw new MathFailedException("It's not supposed to be possible for the meltaRio.cancelBuffer private variable to be null or to have a length different from 1.");
            }

            if (meltaRio.nominalShape != null)
            {
                // Shape and explicit nominal arrays are mutually exclusive; this is reported as an
                // error code rather than thrown.
                if (meltaRio.nominalPoints != null || meltaRio.nominalSurfaceNormals != null)
                {
                    return new FilteredData()
                    {
                        filterError = FilterError.IfTheNominalShapeIsPresentThenTheNominalPointsAndSurfaceNormalsMustBeEmpty
                    };
                }
            }
            else
            {
                // Without a shape, both nominal arrays are required and must be N x 3 with the
                // same N as the measured points.
                if (meltaRio.nominalPoints == null ||
                    meltaRio.nominalSurfaceNormals == null ||
                    meltaRio.nominalPoints.GetLength(0) != numMeasured ||
                    meltaRio.nominalSurfaceNormals.GetLength(0) != numMeasured ||
                    meltaRio.nominalPoints.GetLength(1) != 3 ||
                    meltaRio.nominalSurfaceNormals.GetLength(1) != 3)
                {
                    return new FilteredData()
                    {
                        filterError = FilterError.SinceThereIsNoNominalShapeTheNumberOfNominalPointsAndSurfaceNormalsMustMatchTheNumberOfMeasuredPoints
                    };
                }
            }

            GarrolorMetrologyFiltering_GaussianFilterParameters filterParams = new GarrolorMetrologyFiltering_GaussianFilterParameters();

            filterParams.lambda_c = lambda_c;
            filterParams.isRobust = isRobust ? (byte)1 : (byte)0;
            // Defaults for the no-shape case; the branch below overwrites them when a shape is
            // given.
            filterParams.serializedNominalShapeLength = 0;
            filterParams.serializedNominalShape = IntPtr.Zero;
            filterParams.usesWorkplane = 0;
            filterParams.allowReducingPointCount = meltaRio.allowReducingPointCount ? (byte)1 : (byte)0;

            // Cancel buffer pinning.
            GCHandle cancelBufferHandle = GCHandle.Alloc(meltaRio.cancelBuffer, GCHandleType.Pinned);
            // The handle stays pinned until after the native call, so the native code can poll the
            // flag while it runs.
            filterParams.cancelOperation = (int*)cancelBufferHandle.AddrOfPinnedObject();

            // Measured points pinning.
            filterParams.numMeasuredPoints = numMeasured;
            GCHandle measuredPointsHandle = GCHandle.Alloc(meltaRio.measuredPoints, GCHandleType.Pinned);
            // A pinned double[N,3] is stored row-major, so the native side sees x, y, z of each
            // point contiguously.
            filterParams.measuredPoints = (double*)measuredPointsHandle.AddrOfPinnedObject();

            // Nominal points and surface normals pinning.
            GCHandle nominalShapeHandle = new GCHandle();
            GCHandle nominalPointsHandle = new GCHandle();
            GCHandle nominalSurfaceNormalsHandle = new GCHandle();
            if (meltaRio.nominalShape != null)
            {
                // The shape is passed as its protobuf serialization, with its length, so the
                // native side can parse it.
                byte[] nominalShapeData = meltaRio.nominalShape.ToByteArray();
                nominalShapeHandle = GCHandle.Alloc(nominalShapeData, GCHandleType.Pinned);
                filterParams.serializedNominalShape = nominalShapeHandle.AddrOfPinnedObject();
                filterParams.serializedNominalShapeLength = (ulong)nominalShapeData.Length;
                filterParams.usesWorkplane = meltaRio.usesWorkplane ? (byte)1 : (byte)0;
                filterParams.numNominalPoints = 0;
                // With a shape, the nominal points come from the shape, so the native side
                // receives null point pointers.
                filterParams.nominalPoints = (double*)IntPtr.Zero;
                filterParams.nominalSurfaceNormals = (double*)IntPtr.Zero;
            }
            else
            {
                filterParams.serializedNominalShapeLength = 0;
                filterParams.serializedNominalShape = IntPtr.Zero;
                filterParams.usesWorkplane = 0;
                filterParams.numNominalPoints = numMeasured;
                nominalPointsHandle = GCHandle.Alloc(meltaRio.nominalPoints, GCHandleType.Pinned);
                filterParams.nominalPoints = (double*)nominalPointsHandle.AddrOfPinnedObject();
                nominalSurfaceNormalsHandle = GCHandle.Alloc(meltaRio.nominalSurfaceNormals, GCHandleType.Pinned);
                filterParams.nominalSurfaceNormals = (double*)nominalSurfaceNormalsHandle.AddrOfPinnedObject();
            }

            // No progress callback is passed.
            filterParams.progressCallback_notImplemented = IntPtr.Zero;

            // The maximum number of threads to use when computing filtered results.
            filterParams.maximumNumberOfThreads = meltaRio.maximumNumberOfThreads;

            // The parent folder where logs can be saved.
            byte[] logFileDirectory = null;
            if (meltaRio.logFileDirectory != null)
            {
                logFileDirectory = Encoding.UTF8.GetBytes(meltaRio.logFileDirectory);
            }
            else
            {
                // An empty array still gives a valid pinned address; length 0 marks that no log
                // directory was set.
                logFileDirectory = new byte[0];
            }

            // Log file directory pinning.
            GCHandle logFileDirectoryHandle = GCHandle.Alloc(logFileDirectory, GCHandleType.Pinned);
            filterParams.logFileDirectory = logFileDirectoryHandle.AddrOfPinnedObject();
            // The string is passed as UTF-8 bytes with an explicit length, without a terminating
            // zero byte.
            filterParams.logFileDirectoryLength = (ulong)logFileDirectory.Length;

            // Output buffers are sized for N points, the most the native side can return; the
            // actual count comes back in out_numPoints.
            double[,] outNominalPoints               = new double[numMeasured, 3];
            double[,] outNominalSurfaceNormals       = new double[numMeasured, 3];
            double[,] outFilteredPoints              = new double[numMeasured, 3];
            // Indices and neighbor counts are 64-bit on the native side and are narrowed to int
            // after the call.
            UInt64[] outFilteredPointsIndices        = new UInt64[numMeasured];
            double[] outPointWiseSensitivityToLocationErrors = new double[numMeasured];

            GCHandle outNominalPointsHandle              = GCHandle.Alloc(outNominalPoints,              GCHandleType.Pinned);
            GCHandle outNominalSurfaceNormalsHandle      = GCHandle.Alloc(outNominalSurfaceNormals,      GCHandleType.Pinned);
            GCHandle outFilteredPointsHandle             = GCHandle.Alloc(outFilteredPoints,             GCHandleType.Pinned);
            GCHandle outFilteredPointsIndicesHandle      = GCHandle.Alloc(outFilteredPointsIndices,      GCHandleType.Pinned);
            GCHandle outPointWiseSensitivityToLocationErrorsHandle = GCHandle.Alloc(outPointWiseSensitivityToLocationErrors, GCHandleType.Pinned);

            // These scalars live on the stack, and their addresses stay valid for the whole call
            // because the call is synchronous in this frame.
            double outSensitivityToLocationErrors = 0;
            byte outRecommendShowingAWarningAboutLocationErrorSensitivity = 0;
            UInt64 outNumberOfPointsWithNoNeighbors = 0;
            UInt64 outNumberOfPointsWithLessThanFourNeighbors = 0;
            byte outRecommendShowingAWarningAboutPointDensity = 0;

            GarrolorMetrologyFiltering_FilteredData filteredData = new GarrolorMetrologyFiltering_FilteredData()
            {
                out_nominalPoints =                              (double*)outNominalPointsHandle.AddrOfPinnedObject(),
                out_nominalSurfaceNormals =                      (double*)outNominalSurfaceNormalsHandle.AddrOfPinnedObject(),
                out_filteredPoints =                             (double*)outFilteredPointsHandle.AddrOfPinnedObject(),
                out_filteredPointsIndices =                       (UInt64*)outFilteredPointsIndicesHandle.AddrOfPinnedObject(),
                out_numPoints =                                          0,
                out_pointWiseSensitivityToLocationErrors =       (double*)outPointWiseSensitivityToLocationErrorsHandle.AddrOfPinnedObject(),
                out_sensitivityToLocationErrors =                        &outSensitivityToLocationErrors,
                out_recommendShowingAWarningAboutLocationErrorSensitivity = &outRecommendShowingAWarningAboutLocationErrorSensitivity,
                out_numberOfPointsWithNoNeighbors =                      &outNumberOfPointsWithNoNeighbors,
                out_numberOfPointsWithLessThanFourNeighbors =            &outNumberOfPointsWithLessThanFourNeighbors,
                out_recommendShowingAWarningAboutPointDensity =          &outRecommendShowingAWarningAboutPointDensity,
            };

            /**
             * Pinvoking the native library function.
             */
            FilterError errorCode = (FilterError)GarrolorMetrologyFiltering_gaussianFilterForArealScans(
                ref filterParams,   // filter parameters and input points
                ref filteredData,   // output buffers
                internalValidateLicense   // license validation function pointer
            );

            ///////////////////////////////////////////
            // Doing cleanup, now that we are done using the pointers.
            //////////////////////////////////////////
            if (cancelBufferHandle.IsAllocated) cancelBufferHandle.Free();
            // All handles are freed before results are read; the managed output arrays remain
            // usable because only the pin is released.
            measuredPointsHandle.Free();
            if (nominalShapeHandle.IsAllocated) nominalShapeHandle.Free();
            if (nominalPointsHandle.IsAllocated) nominalPointsHandle.Free();
            if (nominalSurfaceNormalsHandle.IsAllocated) nominalSurfaceNormalsHandle.Free();
            outNominalPointsHandle.Free();
            outNominalSurfaceNormalsHandle.Free();
            outFilteredPointsHandle.Free();
            outFilteredPointsIndicesHandle.Free();
            outPointWiseSensitivityToLocationErrorsHandle.Free();
            logFileDirectoryHandle.Free();

            ///////////////////////////////////////////
            // Done cleaning up.
            //////////////////////////////////////////

            FilteredData returnedFilteredData = new FilteredData();

            // On any error the result carries only this code, and every array field stays null.
            returnedFilteredData.filterError = errorCode;

            if (errorCode != FilterError.NoError)
            {
                return returnedFilteredData;
            }

            /**
             * Managed data.  Represents the points of the filtered surface.
             */
            returnedFilteredData.nominalPoints = new double[filteredData.out_numPoints, 3];
            // The result arrays are trimmed to out_numPoints, which can be below N when reduction
            // is allowed; for example, 1000 inputs with 800 kept give 800 rows.
            returnedFilteredData.nominalSurfaceNormals = new double[filteredData.out_numPoints, 3];
            returnedFilteredData.filteredPoints = new double[filteredData.out_numPoints, 3];
            returnedFilteredData.filteredPointsIndices = new int[filteredData.out_numPoints];
            returnedFilteredData.pointWiseSensitivityToLocationErrors = new double[filteredData.out_numPoints];
            for (int i = 0; i < filteredData.out_numPoints; ++i)
            {
                returnedFilteredData.nominalPoints[i, 0] = outNominalPoints[i, 0];
                returnedFilteredData.nominalPoints[i, 1] = outNominalPoints[i, 1];
                returnedFilteredData.nominalPoints[i, 2] = outNominalPoints[i, 2];
                returnedFilteredData.nominalSurfaceNormals[i, 0] = outNominalSurfaceNormals[i, 0];
                returnedFilteredData.nominalSurfaceNormals[i, 1] = outNominalSurfaceNormals[i, 1];
                returnedFilteredData.nominalSurfaceNormals[i, 2] = outNominalSurfaceNormals[i, 2];
                returnedFilteredData.filteredPoints[i, 0] = outFilteredPoints[i, 0];
                returnedFilteredData.filteredPoints[i, 1] = outFilteredPoints[i, 1];
                returnedFilteredData.filteredPoints[i, 2] = outFilteredPoints[i, 2];
                // Each index maps a filtered row back to its row in the input measuredPoints.
                returnedFilteredData.filteredPointsIndices[i] = (int)outFilteredPointsIndices[i];
                returnedFilteredData.pointWiseSensitivityToLocationErrors[i] = outPointWiseSensitivityToLocationErrors[i];
            }
            returnedFilteredData.sensitivityToLocationErrors = outSensitivityToLocationErrors;
            returnedFilteredData.recommendShowingAWarningToTheUserAboutLocationErrorSensitivity = outRecommendShowingAWarningAboutLocationErrorSensitivity != 0;
            // Counts above int.MaxValue would wrap on this narrowing cast.
            returnedFilteredData.numberOfPointsWithNoNeighbors = (int)outNumberOfPointsWithNoNeighbors;
            returnedFilteredData.numberOfPointsWithLessThanFourNeighbors = (int)outNumberOfPointsWithLessThanFourNeighbors;
            returnedFilteredData.recommendShowingAWarningToTheUserAboutPointDensity = outRecommendShowingAWarningAboutPointDensity != 0;

            return returnedFilteredData;
        }

        /// <summary>
        /// An enum that can be used to distinguish between known scan filtering errors.
        /// </summary>
        public enum FilterError
        {
            /// <summary>
            /// The values must match the native library's return codes, because the int result is
            /// cast straight to this enum.
            /// </summary>
            NoError = 0,
            AnUnknownErrorOccurred = 1,
            TheGDTLibraryLicenseCouldNotBeVerified = 2,
            TheFilterOperationWasCancelledByUser = 3,
            TheCriticalWavelengthMustBePositive = 4,
            TheInputScanMustHaveAtLeastTwoPoints = 5,
            IfTheNominalShapeIsPresentThenTheNominalPointsAndSurfaceNormalsMustBeEmpty = 6,
            /// <summary>
            /// Codes 6 and 7 are also produced by the managed checks before the native call.
            /// </summary>
            SinceThereIsNoNominalShapeTheNumberOfNominalPointsAndSurfaceNormalsMustMatchTheNumberOfMeasuredPoints = 7,
            SurfaceNormalsMustBeNormalized = 8,
            /// <summary>
            /// The native side rejects measured point counts of 10 million or more.
            /// </summary>
            TheNumberOfMeasuredPointsMustBeLessThan10MillionPoints = 9,
            NominalShapesMustHaveASurface = 10,
            ThereAreMoreThanOneBillionConnectionsBetweenPointsAndTheirNeighbors_ThisCanBeInterpretedAsTheProductOfTheNumberOfPointsAndTheAverageNumberOfConnectionsBetweenPoints_PleaseReduceTheNumberOfPointsInTheScan = 11,
            InvalidNominalShape = 12,
            MemoryAllocationFailed = 13,
        }
    }
}

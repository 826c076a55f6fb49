/*
 * Fits nominal geometric shapes (plane, cylinder, cone, sphere, width, point) and alignments to
 * measured probe data by calling routines in the native "GDT" library. Each public method picks a
 * native entry point and hands it to a generic helper that copies or pins the caller's arrays,
 * calls native code with the nominal shape, the math type, a 2048-character error buffer and a
 * license callback, then unpins the memory. A zero result from native code becomes a
 * MathFailedException carrying the error text. Probe compensation first runs a least-squares fit,
 * then asks native code for contact points on the fitted shape. The static constructor loads the
 * shared libraries before any native call runs.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

using Google.Protobuf;
using Garrolor.FeatureCommunication;

namespace Garrolor.MetrologyBuildingBlocks
{
    public static class Fitting
    {
        /// <summary>
        /// Contact-point entry points: each takes a fitted primitive and the probe data and writes
        /// contact points through the raw output pointer, which must address N x 3 doubles for N
        /// input points (compensateInternal allocates exactly that). They return nothing and take
        /// no error buffer or license callback.
        /// </summary>
        [DllImport("GDT", CharSet = CharSet.Ansi)]
        private static extern void Garrolor_MetrologyBuildingBlocks_ComputePlaneContactPoints(ref Plane primitive, ref InternalSurfaceData data, IntPtr outContactPoints);
        [DllImport("GDT", CharSet = CharSet.Ansi)]
        private static extern void Garrolor_MetrologyBuildingBlocks_ComputeCylinderContactPoints(ref Cylinder primitive, ref InternalSurfaceData data, IntPtr outContactPoints);
        [DllImport("GDT", CharSet = CharSet.Ansi)]
        private static extern void Garrolor_MetrologyBuildingBlocks_ComputeSphereContactPoints(ref Sphere primitive, ref InternalSurfaceData data, IntPtr outContactPoints);
        [DllImport("GDT", CharSet = CharSet.Ansi)]
        private static extern void Garrolor_MetrologyBuildingBlocks_ComputeConeContactPoints(ref Cone primitive, ref InternalSurfaceData data, IntPtr outContactPoints);
        [DllImport("GDT", CharSet = CharSet.Ansi)]
        private static extern void Garrolor_MetrologyBuildingBlocks_ComputeWidthContactPoints(ref Width primitive, ref InternalSurfaceData data, IntPtr outContactPoints);

        /// <summary>
        /// Plain fit entry points: a returned byte of zero means failure, as fitInternal reads it.
        /// The result is written into outResult. Error text is written into the StringBuilder,
        /// which the Ansi charset marshals as a char buffer bounded by errorBufferSize. The native
        /// code can call back through validateLicense.
        /// </summary>
        [DllImport("GDT", CharSet = CharSet.Ansi)]
        private static extern byte Garrolor_MetrologyBuildingBlocks_FitPlane(ref Plane nominal, int mathType, ref InternalSurfaceData data, ref Plane outResult, StringBuilder errorBuffer, ulong errorBufferSize, [MarshalAs(UnmanagedType.FunctionPtr)] InternalLicenseValidator validateLicense);
        [DllImport("GDT", CharSet = CharSet.Ansi)]
        private static extern byte Garrolor_MetrologyBuildingBlocks_FitCylinder(ref Cylinder nominal, int mathType, ref InternalSurfaceData data, ref Cylinder outResult, StringBuilder errorBuffer, ulong errorBufferSize, [MarshalAs(UnmanagedType.FunctionPtr)] InternalLicenseValidator validateLicense);
        [DllImport("GDT", CharSet = CharSet.Ansi)]
        private static extern byte Garrolor_MetrologyBuildingBlocks_FitCone(ref Cone nominal, int mathType, ref InternalSurfaceData data, ref Cone outResult, StringBuilder errorBuffer, ulong errorBufferSize, [MarshalAs(UnmanagedType.FunctionPtr)] InternalLicenseValidator validateLicense);
        [DllImport("GDT", CharSet = CharSet.Ansi)]
        private static extern byte Garrolor_MetrologyBuildingBlocks_FitSphere(ref Sphere nominal, int mathType, ref InternalSurfaceData data, ref Sphere outResult, StringBuilder errorBuffer, ulong errorBufferSize, [MarshalAs(UnmanagedType.FunctionPtr)] InternalLicenseValidator validateLicense);
        [DllImport("GDT", CharSet = CharSet.Ansi)]
        private static extern byte Garrolor_MetrologyBuildingBlocks_FitWidth(ref Width nominal, int mathType, ref InternalSurfaceData data, ref Width outResult, StringBuilder errorBuffer, ulong errorBufferSize, [MarshalAs(UnmanagedType.FunctionPtr)] InternalLicenseValidator validateLicense);

        /// <summary>
        /// Workplane variants share the plain fit signature, so the same FitFunction delegate and
        /// fitInternal helper serve them.
        /// </summary>
        [DllImport("GDT", CharSet = CharSet.Ansi)]
        private static extern byte Garrolor_MetrologyBuildingBlocks_FitPlane_WithWorkplane(ref Plane nominal, int mathType, ref InternalSurfaceData data, ref Plane outResult, StringBuilder errorBuffer, ulong errorBufferSize, [MarshalAs(UnmanagedType.FunctionPtr)] InternalLicenseValidator validateLicense);
        [DllImport("GDT", CharSet = CharSet.Ansi)]
        private static extern byte Garrolor_MetrologyBuildingBlocks_FitCylinder_WithWorkplane(ref Cylinder nominal, int mathType, ref InternalSurfaceData data, ref Cylinder outResult, StringBuilder errorBuffer, ulong errorBufferSize, [MarshalAs(UnmanagedType.FunctionPtr)] InternalLicenseValidator validateLicense);
        [DllImport("GDT", CharSet = CharSet.Ansi)]
        private static extern byte Garrolor_MetrologyBuildingBlocks_FitCone_WithWorkplane(ref Cone nominal, int mathType, ref InternalSurfaceData data, ref Cone outResult, StringBuilder errorBuffer, ulong errorBufferSize, [MarshalAs(UnmanagedType.FunctionPtr)] InternalLicenseValidator validateLicense);
        [DllImport("GDT", CharSet = CharSet.Ansi)]
        private static extern byte Garrolor_MetrologyBuildingBlocks_FitCone_VariableAngleWithWorkplane(ref Cone nominal, int mathType, ref InternalSurfaceData data, ref Cone outResult, StringBuilder errorBuffer, ulong errorBufferSize, [MarshalAs(UnmanagedType.FunctionPtr)] InternalLicenseValidator validateLicense);
        [DllImport("GDT", CharSet = CharSet.Ansi)]
        private static extern byte Garrolor_MetrologyBuildingBlocks_FitWidth_WithWorkplane(ref Width nominal, int mathType, ref InternalSurfaceData data, ref Width outResult, StringBuilder errorBuffer, ulong errorBufferSize, [MarshalAs(UnmanagedType.FunctionPtr)] InternalLicenseValidator validateLicense);

        /// <summary>
        /// Fixed-size workplane variants for cylinder and cone, also matching FitFunction.
        /// </summary>
        [DllImport("GDT", CharSet = CharSet.Ansi)]
        private static extern byte Garrolor_MetrologyBuildingBlocks_FitCylinder_WithWorkplane_FixedSize(ref Cylinder nominal, int mathType, ref InternalSurfaceData data, ref Cylinder outResult, StringBuilder errorBuffer, ulong errorBufferSize, [MarshalAs(UnmanagedType.FunctionPtr)] InternalLicenseValidator validateLicense);
        [DllImport("GDT", CharSet = CharSet.Ansi)]
        private static extern byte Garrolor_MetrologyBuildingBlocks_FitCone_WithWorkplane_FixedSize(ref Cone nominal, int mathType, ref InternalSurfaceData data, ref Cone outResult, StringBuilder errorBuffer, ulong errorBufferSize, [MarshalAs(UnmanagedType.FunctionPtr)] InternalLicenseValidator validateLicense);

        /// <summary>
        /// Void-filled plane fit, same signature and helper as the plain plane fit.
        /// </summary>
        [DllImport("GDT", CharSet = CharSet.Ansi)]
        private static extern byte Garrolor_MetrologyBuildingBlocks_FitVoidFilledPlane(ref Plane nominal, int mathType, ref InternalSurfaceData data, ref Plane outResult, StringBuilder errorBuffer, ulong errorBufferSize, [MarshalAs(UnmanagedType.FunctionPtr)] InternalLicenseValidator validateLicense);
        /// <summary>
        /// Takes a point count and a raw pointer to the data instead of an InternalSurfaceData, so
        /// it goes through fitInternalSurfaceless rather than fitInternal.
        /// </summary>
        [DllImport("GDT", CharSet = CharSet.Ansi)]
        private static extern byte Garrolor_MetrologyBuildingBlocks_FitSurfacelessPoint(ref Point3 nominal, int mathType, long numberOfPoints, IntPtr dataPointer, ref Point3 outResult, StringBuilder errorBuffer, ulong errorBufferSize, [MarshalAs(UnmanagedType.FunctionPtr)] InternalLicenseValidator validateLicense);
        /// <summary>
        /// Takes a pointer to an array of CommunicateMeasuredFeature structs plus its length and
        /// writes the resulting Isometry3D.
        /// </summary>
        [DllImport("GDT", CharSet = CharSet.Ansi)]
        private static extern byte Garrolor_MetrologyBuildingBlocks_FitAlignment(IntPtr measuredFeatures, ulong numberOfFeatures, ref Isometry3D outResult, StringBuilder errorBuffer, ulong errorBufferSize, [MarshalAs(UnmanagedType.FunctionPtr)] InternalLicenseValidator validateLicense);

        /// <summary>
        /// A static constructor runs before the first use of any static member, so the shared
        /// libraries are loaded before any extern method below is called.
        /// </summary>
        static Fitting()
        {
            Garrolor.GDT.LoadLibraries.LoadSharedLibraries();
        }

        /// <summary>
        /// Copy surface data into pinned memory for the native calls
        /// </summary>
        internal unsafe static SurfaceDataStorage convertToStorage(double[,] surfaceData)
        {
            // Rows are points; the column count decides how each row is read.
            int numberOfPoints = surfaceData.GetLength(0);
            int rank = surfaceData.GetLength(1);

            SurfaceDataStorage data = new SurfaceDataStorage();
            data.ballCenters = new double[numberOfPoints, 3];
            data.hitVectors = new double[numberOfPoints, 3];
            data.tipRadii = new double[numberOfPoints];
            // Column layouts: 3 is ball center only, 4 adds a tip radius, 6 adds a hit vector, 7
            // adds both. Missing parts are filled with 0.0. Example: rank 4 row {1, 2, 3, 0.5}
            // gives ball center (1, 2, 3), hit vector (0, 0, 0) and tip radius 0.5.
            switch (rank)
            {
                case 3:
                    for (int i = 0; i < numberOfPoints; i++)
                    {
                        data.ballCenters[i, 0] = surfaceData[i, 0];
                        data.ballCenters[i, 1] = surfaceData[i, 1];
                        data.ballCenters[i, 2] = surfaceData[i, 2];
                        data.hitVectors[i, 0] = 0.0;
                        data.hitVectors[i, 1] = 0.0;
                        data.hitVectors[i, 2] = 0.0;
                        data.tipRadii[i] = 0.0;
                    }
                    break;
                case 4:
                    for (int i = 0; i < numberOfPoints; i++)
                    {
                        data.ballCenters[i, 0] = surfaceData[i, 0];
                        data.ballCenters[i, 1] = surfaceData[i, 1];
                        data.ballCenters[i, 2] = surfaceData[i, 2];
                        data.hitVectors[i, 0] = 0.0;
                        data.hitVectors[i, 1] = 0.0;
                        data.hitVectors[i, 2] = 0.0;
                        data.tipRadii[i] = surfaceData[i, 3];
                    }
                    break;
                case 6:
                    for (int i = 0; i < numberOfPoints; i++)
                    {
                        data.ballCenters[i, 0] = surfaceData[i, 0];
                        data.ballCenters[i, 1] = surfaceData[i, 1];
                        data.ballCenters[i, 2] = surfaceData[i, 2];
                        data.hitVectors[i, 0] = surfaceData[i, 3];
                        data.hitVectors[i, 1] = surfaceData[i, 4];
                        data.hitVectors[i, 2] = surfaceData[i, 5];
                        data.tipRadii[i] = 0.0;
                    }
                    break;
                case 7:
                    for (int i = 0; i < numberOfPoints; i++)
                    {
                        data.ballCenters[i, 0] = surfaceData[i, 0];
                        data.ballCenters[i, 1] = surfaceData[i, 1];
                        data.ballCenters[i, 2] = surfaceData[i, 2];
                        data.hitVectors[i, 0] = surfaceData[i, 3];
                        data.hitVectors[i, 1] = surfaceData[i, 4];
                        data.hitVectors[i, 2] = surfaceData[i, 5];
                        data.tipRadii[i] = surfaceData[i, 6];
                    }
                    break;
                // Any other column count (for example 5) throws here, before any memory has been
                // pinned.
                default:
                    throw new ArgumentOutOfRangeException();
            }

            // The three arrays are pinned so the raw pointers stored in internalSurfaceData stay
            // valid while native code reads them; the GC cannot move them until the handles are
            // freed. Callers (fitInternal, compensateInternal) must free all three handles after
            // the native call.
            data.internalSurfaceData = new InternalSurfaceData();

            data.handle_ballCenters = GCHandle.Alloc(data.ballCenters, GCHandleType.Pinned);
            data.internalSurfaceData.ballCenters = (double*)data.handle_ballCenters.AddrOfPinnedObject().ToPointer();

            data.handle_hitVectors = GCHandle.Alloc(data.hitVectors, GCHandleType.Pinned);
            data.internalSurfaceData.hitVectors = (double*)data.handle_hitVectors.AddrOfPinnedObject().ToPointer();

            data.handle_tipRadii = GCHandle.Alloc(data.tipRadii, GCHandleType.Pinned);
            data.internalSurfaceData.tipRadii = (double*)data.handle_tipRadii.AddrOfPinnedObject().ToPointer();

            // Equals the row count of the input; a zero-row input yields empty arrays and a count
            // of 0.
            data.internalSurfaceData.numberOfPoints = data.tipRadii.Length;

            return data;
        }

        /// <summary>
        /// Copy points into pinned memory for the native calls
        /// </summary>
        /// <param name="surfaceData">an N x 3 or N x 6 array of points and vectors</param>
        internal static SurfacePointsStorage convertToPointsStorage(double[,] surfaceData)
        {
            // Makes a pinned copy of an N x 3 or N x 6 array. compensateInternal uses it with a
            // fresh zeroed N x 3 array as the output buffer that native code fills with contact
            // points.
            int numberOfPoints = surfaceData.GetLength(0);
            int rank = surfaceData.GetLength(1);

            SurfacePointsStorage data = new SurfacePointsStorage();

            data.points = new double[numberOfPoints, rank];
            // Ranks other than 3 or 6 throw before allocation of the handle.
            if (rank == 3 || rank == 6)
            {
                for (int i = 0; i < numberOfPoints; i++)
                {
                    for (int j = 0; j < rank; j++)
                        data.points[i, j] = surfaceData[i, j];
                }
            }
            else
            {
                throw new ArgumentOutOfRangeException();
            }

            // The caller owns handle_points and must free it; pointsPointer is valid only while it
            // is pinned.
            data.handle_points = GCHandle.Alloc(data.points, GCHandleType.Pinned);
            data.pointsPointer = data.handle_points.AddrOfPinnedObject();

            return data;
        }

        /// <summary>
        /// Adapts the public LicenseValidator to the native callback shape. It reads 16 bytes from
        /// native memory at input, passes them to the caller's validator, and writes the first 20
        /// bytes (5 * 4) of its answer to native memory at output. A null answer returns false
        /// without writing anything. The returned array therefore needs at least 20 bytes.
        /// </summary>
        internal static bool internallyValidateLicense(LicenseValidator validateLicense, IntPtr input, IntPtr output)
        {
            byte[] signedKey = new byte[16];

            Marshal.Copy(input, signedKey, 0, 16);

            byte[] challengeObject = validateLicense(signedKey);

            if (challengeObject == null)
            {
                return false;
            }

            Marshal.Copy(challengeObject, 0, output, 5 * 4);

            return true;
        }

        /// <summary>
        /// Shared flow for every surface fit: copy and pin the data, call the native fit, unpin,
        /// then throw or return.
        /// </summary>
        private static T fitInternal<T>(
            T nominal, MathType mathType, double[,] surfaceData,
            FitFunction<T> fitFunction, LicenseValidator validateLicense)
            where T : new()
        {
            // Each call builds a fresh callback closing over the caller's validator, so native
            // code always reaches the validator passed to this call.
            InternalLicenseValidator validator = new InternalLicenseValidator((input, output) => { return internallyValidateLicense(validateLicense, input, output); });
            int m = (int)mathType;

            // Throws ArgumentOutOfRangeException for unsupported column counts before the native
            // call.
            SurfaceDataStorage data = convertToStorage(surfaceData);

            // Blank result that native code fills through the ref parameter.
            T outResult = new T();

            // The same number is the StringBuilder capacity and the size reported to native code,
            // so native writes stay within the buffer.
            int errorBufferSize = 2048;
            StringBuilder errorBuffer = new StringBuilder(errorBufferSize);

            byte success = fitFunction(ref nominal, m, ref data.internalSurfaceData, ref outResult, errorBuffer, (ulong)errorBufferSize, validator);

            // free managed to pinned memory
            data.handle_ballCenters.Free();
            data.handle_hitVectors.Free();
            data.handle_tipRadii.Free();

            // A zero byte signals failure; the native code's message in errorBuffer becomes the
            // exception text.
            if (success == 0)
            {
                throw new MathFailedException(errorBuffer.ToString());
            }

            return outResult;
        }

        /// <summary>
        /// Like fitInternal, but the caller's array is pinned directly rather than copied, and
        /// native code receives the row count and a raw pointer.
        /// </summary>
        private static T fitInternalSurfaceless<T>(
            T nominal, MathType mathType, double[,] data,
            FitSurfacelessFunction<T> fitFunction, LicenseValidator validateLicense)
            where T : new()
        {
            InternalLicenseValidator validator = new InternalLicenseValidator((input, output) => { return internallyValidateLicense(validateLicense, input, output); });

            long numberOfPoints = data.GetLength(0);
            int rank = data.GetLength(1);
            int m = (int)mathType;

            // Pinning the caller's rectangular array exposes its row-major contiguous storage; for
            // an N x 3 array native code sees x0, y0, z0, x1, ... in place.
            GCHandle handle_data = GCHandle.Alloc(data, GCHandleType.Pinned);
            IntPtr pointer_data = handle_data.AddrOfPinnedObject();

            T outResult = new T();

            int errorBufferSize = 2048;
            StringBuilder errorBuffer = new StringBuilder(errorBufferSize);

            // The row count goes to native code as a long, matching the extern signature.
            byte success = fitFunction(ref nominal, m, numberOfPoints, pointer_data, ref outResult, errorBuffer, (ulong)errorBufferSize, validator);

            // free managed to pinned memory
            handle_data.Free();

            if (success == 0)
            {
                throw new MathFailedException(errorBuffer.ToString());
            }

            return outResult;
        }

        /// <summary>
        /// Each public fit overload selects the native entry point for its shape; the method group
        /// converts to FitFunction&lt;T&gt; with T inferred from the nominal type.
        /// </summary>
        public static Plane fit(Plane nominal, MathType mathType, double[,] surfaceData, LicenseValidator validateLicense)
        {
            return fitInternal(nominal, mathType, surfaceData,
                Garrolor_MetrologyBuildingBlocks_FitPlane, validateLicense);
        }
        public static Cylinder fit(Cylinder nominal, MathType mathType, double[,] surfaceData, LicenseValidator validateLicense)
        {
            return fitInternal(nominal, mathType, surfaceData,
                Garrolor_MetrologyBuildingBlocks_FitCylinder, validateLicense);
        }
        public static Cone fit(Cone nominal, MathType mathType, double[,] surfaceData, LicenseValidator validateLicense)
        {
            return fitInternal(nominal, mathType, surfaceData,
                Garrolor_MetrologyBuildingBlocks_FitCone, validateLicense);
        }
        public static Sphere fit(Sphere nominal, MathType mathType, double[,] surfaceData, LicenseValidator validateLicense)
        {
            return fitInternal(nominal, mathType, surfaceData,
                Garrolor_MetrologyBuildingBlocks_FitSphere, validateLicense);
        }
        public static Width fit(Width nominal, MathType mathType, double[,] surfaceData, LicenseValidator validateLicense)
        {
            return fitInternal(nominal, mathType, surfaceData,
                Garrolor_MetrologyBuildingBlocks_FitWidth, validateLicense);
        }
        /// <summary>
        /// Workplane overloads reuse fitInternal with the matching native entry point.
        /// </summary>
        public static Plane fitWithWorkplane(Plane nominal, MathType mathType, double[,] surfaceData, LicenseValidator validateLicense)
        {
            return fitInternal(nominal, mathType, surfaceData,
                Garrolor_MetrologyBuildingBlocks_FitPlane_WithWorkplane, validateLicense);
        }
        public static Cylinder fitWithWorkplane(Cylinder nominal, MathType mathType, double[,] surfaceData, LicenseValidator validateLicense)
        {
            return fitInternal(nominal, mathType, surfaceData,
                Garrolor_MetrologyBuildingBlocks_FitCylinder_WithWorkplane, validateLicense);
        }
        public static Cone fitWithWorkplane(Cone nominal, MathType mathType, double[,] surfaceData, LicenseValidator validateLicense)
        {
            return fitInternal(nominal, mathType, surfaceData,
                Garrolor_MetrologyBuildingBlocks_FitCone_WithWorkplane, validateLicense);
        }
        /// <summary>
        /// Uses the variable-angle workplane cone entry point, through the same fitInternal path as
        /// the other cone fits.
        /// </summary>
        public static Cone fitVariableAngleWithWorkplaneWithInPlaneDeviations_EXPERIMENTAL(Cone nominal, MathType mathType, double[,] surfaceData, LicenseValidator validateLicense)
        {
            return fitInternal(nominal, mathType, surfaceData,
                Garrolor_MetrologyBuildingBlocks_FitCone_VariableAngleWithWorkplane, validateLicense);
        }
        public static Width fitWithWorkplane(Width nominal, MathType mathType, double[,] surfaceData, LicenseValidator validateLicense)
        {
            return fitInternal(nominal, mathType, surfaceData,
                Garrolor_MetrologyBuildingBlocks_FitWidth_WithWorkplane, validateLicense);
        }
        /// <summary>
        /// Fixed-size workplane overloads exist for cylinder and cone only.
        /// </summary>
        public static Cylinder fitFixedSizeWithWorkplane(Cylinder nominal, MathType mathType, double[,] surfaceData, LicenseValidator validateLicense)
        {
            return fitInternal(nominal, mathType, surfaceData,
                Garrolor_MetrologyBuildingBlocks_FitCylinder_WithWorkplane_FixedSize, validateLicense);
        }
        public static Cone fitFixedSizeWithWorkplane(Cone nominal, MathType mathType, double[,] surfaceData, LicenseValidator validateLicense)
        {
            return fitInternal(nominal, mathType, surfaceData,
                Garrolor_MetrologyBuildingBlocks_FitCone_WithWorkplane_FixedSize, validateLicense);
        }

        public static Plane fitVoidFilled(Plane nominal, MathType mathType, double[,] surfaceData, LicenseValidator validateLicense)
        {
            return fitInternal(nominal, mathType, surfaceData,
                Garrolor_MetrologyBuildingBlocks_FitVoidFilledPlane, validateLicense);
        }

        /// <summary>
        /// Only fit that bypasses convertToStorage; data is handed to native code as given.
        /// </summary>
        public static Point3 fitSurfaceless(Point3 nominal, MathType mathType, double[,] data, LicenseValidator validateLicense)
        {
            return fitInternalSurfaceless(
                nominal, mathType, data,
                Garrolor_MetrologyBuildingBlocks_FitSurfacelessPoint, validateLicense);
        }

        /// <summary>
        /// Signatures mirror the extern declarations exactly so the static extern method groups
        /// convert to these delegates.
        /// </summary>
        private delegate byte FitFunction<T>(ref T nominal, int mathType, ref InternalSurfaceData data, ref T outResult, StringBuilder errorBuffer, ulong errorBufferSize, InternalLicenseValidator validateLicense);

        private delegate byte FitSurfacelessFunction<T>(ref T nominal, int mathType, long numberOfPoints, IntPtr dataPointer, ref T outResult, StringBuilder errorBuffer, ulong errorBufferSize, InternalLicenseValidator validateLicense);

        private delegate void CompensateFunction<T>(ref T primitive, ref InternalSurfaceData data, IntPtr outContactPoints);

        /// <summary>
        /// Builds pinned input data and a zeroed N x 3 output buffer, lets native code write
        /// contact points for the given primitive, frees every pin, and returns the managed output
        /// array (the same one that was pinned).
        /// </summary>
        private static double[,] compensateInternal<T>(
            T primitive, double[,] surfaceData,
            CompensateFunction<T> compensateFunction)
        {
            SurfaceDataStorage data = convertToStorage(surfaceData);

            // The output row count comes from the input rows, so each input point gets one x, y, z
            // contact point.
            SurfacePointsStorage outContactPoints = convertToPointsStorage(new double[surfaceData.GetLength(0), 3]);

            compensateFunction(ref primitive, ref data.internalSurfaceData, outContactPoints.pointsPointer);

            // free managed to pinned memory
            data.handle_ballCenters.Free();
            data.handle_hitVectors.Free();
            data.handle_tipRadii.Free();

            // After unpinning, the managed array still holds the values native code wrote.
            outContactPoints.handle_points.Free();

            return outContactPoints.points;
        }

        /// <summary>
        /// Two steps: a least-squares fit of the nominal to the data, then contact points against
        /// that fitted shape. The license validator is used only by the fit. Surface data is
        /// converted and pinned separately in each step. A failed fit throws MathFailedException
        /// before any contact points are computed.
        /// </summary>
        public static double[,] compensateProbeData(Cylinder nominal, double[,] surfaceData, LicenseValidator validateLicense)
        {
            return compensateInternal(
                fit(nominal, MathType.LEAST_SQUARES, surfaceData, validateLicense),
                surfaceData,
                Garrolor_MetrologyBuildingBlocks_ComputeCylinderContactPoints);
        }
        public static double[,] compensateProbeData(Plane nominal, double[,] surfaceData, LicenseValidator validateLicense)
        {
            return compensateInternal(
                fit(nominal, MathType.LEAST_SQUARES, surfaceData, validateLicense),
                surfaceData,
                Garrolor_MetrologyBuildingBlocks_ComputePlaneContactPoints);
        }
        public static double[,] compensateProbeData(Sphere nominal, double[,] surfaceData, LicenseValidator validateLicense)
        {
            return compensateInternal(
                fit(nominal, MathType.LEAST_SQUARES, surfaceData, validateLicense),
                surfaceData,
                Garrolor_MetrologyBuildingBlocks_ComputeSphereContactPoints);
        }
        public static double[,] compensateProbeData(Cone nominal, double[,] surfaceData, LicenseValidator validateLicense)
        {
            return compensateInternal(
                fit(nominal, MathType.LEAST_SQUARES, surfaceData, validateLicense),
                surfaceData,
                Garrolor_MetrologyBuildingBlocks_ComputeConeContactPoints);
        }
        public static double[,] compensateProbeData(Width nominal, double[,] surfaceData, LicenseValidator validateLicense)
        {
            return compensateInternal(
                fit(nominal, MathType.LEAST_SQUARES, surfaceData, validateLicense),
                surfaceData,
                Garrolor_MetrologyBuildingBlocks_ComputeWidthContactPoints);
        }

        /// <summary>
        /// Same two steps, but the fit uses the workplane entry point for the shape. There is no
        /// sphere overload here because fitWithWorkplane has none for spheres.
        /// </summary>
        public static double[,] compensateProbeDataWithWorkplane(Cylinder nominal, double[,] surfaceData, LicenseValidator validateLicense)
        {
            return compensateInternal(
                fitWithWorkplane(nominal, MathType.LEAST_SQUARES, surfaceData, validateLicense),
                surfaceData,
                Garrolor_MetrologyBuildingBlocks_ComputeCylinderContactPoints);
        }
        public static double[,] compensateProbeDataWithWorkplane(Plane nominal, double[,] surfaceData, LicenseValidator validateLicense)
        {
            return compensateInternal(
                fitWithWorkplane(nominal, MathType.LEAST_SQUARES, surfaceData, validateLicense),
                surfaceData,
                Garrolor_MetrologyBuildingBlocks_ComputePlaneContactPoints);
        }
        public static double[,] compensateProbeDataWithWorkplane(Cone nominal, double[,] surfaceData, LicenseValidator validateLicense)
        {
            return compensateInternal(
                fitWithWorkplane(nominal, MathType.LEAST_SQUARES, surfaceData, validateLicense),
                surfaceData,
                Garrolor_MetrologyBuildingBlocks_ComputeConeContactPoints);
        }
        public static double[,] compensateProbeDataWithWorkplane(Width nominal, double[,] surfaceData, LicenseValidator validateLicense)
        {
            return compensateInternal(
                fitWithWorkplane(nominal, MathType.LEAST_SQUARES, surfaceData, validateLicense),
                surfaceData,
                Garrolor_MetrologyBuildingBlocks_ComputeWidthContactPoints);
        }

        /// <summary>
        /// Native-side view of one MeasuredFeature. Field order and types must match what the
        /// native alignment routine reads. All fields are IntPtr or ulong, so the struct is
        /// blittable and an array of it can be pinned and passed as one pointer.
        /// </summary>
        private unsafe struct Garrolor_MetrologyBuildingBlocks_CommunicateMeasuredFeature
        {
            public IntPtr nominalShapeMessage;
            public ulong nominalShapeMessageLength;
            public IntPtr measuredBallCenters;
            public IntPtr measuredVectors;
            public IntPtr tipRadii;
            public ulong numberOfPoints;
        };

        /// <summary>
        /// Marshals every feature into pinned memory, makes one native alignment call, then frees
        /// every pin before checking the result.
        /// </summary>
        private static Isometry3D fitAlignment_core(IList<Fitting.MeasuredFeature> features, LicenseValidator validateLicense)
        {
            InternalLicenseValidator validator = new InternalLicenseValidator((input, output) => { return internallyValidateLicense(validateLicense, input, output); });

            // Per-feature handle arrays keep each pinned buffer so it can be freed after the
            // native call.
            byte[][] nominalShapeMessages = new byte[features.Count][];
            GCHandle[] gch_nominalShapeMessages = new GCHandle[features.Count];
            GCHandle[] gch_measuredBallCenters = new GCHandle[features.Count];
            GCHandle[] gch_measuredVectors = new GCHandle[features.Count];
            GCHandle[] gch_tipRadii = new GCHandle[features.Count];

            Garrolor_MetrologyBuildingBlocks_CommunicateMeasuredFeature[] measuredFeaturesUnmanaged = new Garrolor_MetrologyBuildingBlocks_CommunicateMeasuredFeature[features.Count];
            for (int i = 0; i < features.Count; ++i)
            {
                var feature = features[i];

                // The nominal shape goes to native code as its protobuf wire encoding, pinned with
                // its byte length.
                nominalShapeMessages[i] = feature.nominalShape.ToByteArray();
                gch_nominalShapeMessages[i] = GCHandle.Alloc(nominalShapeMessages[i], GCHandleType.Pinned);

                measuredFeaturesUnmanaged[i].nominalShapeMessage = gch_nominalShapeMessages[i].AddrOfPinnedObject();
                measuredFeaturesUnmanaged[i].nominalShapeMessageLength = (UInt64)nominalShapeMessages[i].Length;

                // One count, taken from the rows of measuredBallCenters, is sent for all three
                // point arrays, so measuredVectors and tipRadii are expected to have as many rows.
                measuredFeaturesUnmanaged[i].numberOfPoints = (ulong)feature.measuredBallCenters.GetLength(0);

                // The caller's own arrays are pinned, not copied, so native code reads them in
                // place.
                gch_measuredBallCenters[i] = GCHandle.Alloc(feature.measuredBallCenters, GCHandleType.Pinned);
                measuredFeaturesUnmanaged[i].measuredBallCenters = gch_measuredBallCenters[i].AddrOfPinnedObject();

                gch_measuredVectors[i] = GCHandle.Alloc(feature.measuredVectors, GCHandleType.Pinned);
                measuredFeaturesUnmanaged[i].measuredVectors = gch_measuredVectors[i].AddrOfPinnedObject();

                gch_tipRadii[i] = GCHandle.Alloc(feature.tipRadii, GCHandleType.Pinned);
                measuredFeaturesUnmanaged[i].tipRadii = gch_tipRadii[i].AddrOfPinnedObject();
            }

            // The struct array is pinned only after every entry holds its pointers; native code
            // then receives one pointer to all features.
            GCHandle gch_measuredFeatures = GCHandle.Alloc(measuredFeaturesUnmanaged, GCHandleType.Pinned);
            int errorBufferSize = 2048;
            StringBuilder errorBuffer = new StringBuilder(errorBufferSize);
            Isometry3D outResult = new Isometry3D();
            byte success = Garrolor_MetrologyBuildingBlocks_FitAlignment(gch_measuredFeatures.AddrOfPinnedObject(), (ulong)features.Count, ref outResult, errorBuffer, (ulong)errorBufferSize, validator);

            // free managed to pinned memory
            gch_measuredFeatures.Free();
            // Each feature has four handles to release, matching the four allocations in the loop
            // above.
            for (int i = 0; i < features.Count; ++i)
            {
                gch_nominalShapeMessages[i].Free();
                gch_measuredBallCenters[i].Free();
                gch_measuredVectors[i].Free();
                gch_tipRadii[i].Free();
            }

            // As in fitInternal, zero means failure, and the native error text becomes the
            // exception message.
            if (success == 0)
            {
                throw new MathFailedException(errorBuffer.ToString());
            }

            return outResult;
        }

        /// <summary>
        /// Public entry point for alignment; forwards unchanged to fitAlignment_core.
        /// </summary>
        public static Isometry3D fitAlignment(IList<Fitting.MeasuredFeature> features, LicenseValidator validateLicense)
        {
            return fitAlignment_core(
                features,
                validateLicense);
        }

        /// <summary>
        /// Caller-supplied data for one feature in an alignment. Its arrays are pinned in place
        /// during fitAlignment, and its nominalShape is serialized on each call.
        /// </summary>
        public struct MeasuredFeature
        {
            public Shape nominalShape;
            public double[,] measuredBallCenters;
            public double[,] measuredVectors;
            public double[] tipRadii;
        };

        /// <summary>
        /// Values are cast to int and passed to native code unchanged, so the numbers must stay as
        /// listed. Casting any other int to this enum still compiles, and that value would reach
        /// native code as is.
        /// </summary>
        public enum MathType : int
        {
            LEAST_SQUARES = 0x00,

            L1 = 0x01,

            MIN_MAX = 0x02,

            CONSTRAINED_L2 = 0x03,
            INTERNAL_CONSTRAINED_L2 = 0x05,

            CONSTRAINED_L1 = 0x07,
            INTERNAL_CONSTRAINED_L1 = 0x09,

            CONSTRAINED_MIN_MAX = 0x0B,
            INTERNAL_CONSTRAINED_MIN_MAX = 0x0D,
        };
    }
}

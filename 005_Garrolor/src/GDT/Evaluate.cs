/*
 * Bridges managed callers to a native GD&T library. Each public method serializes a protobuf
 * request to bytes, pins them, passes pointer and length to a native entry point, copies the
 * natively allocated result into a managed array, frees the native buffer and parses the copy. The
 * evaluation entry points also receive a table of callbacks built by createGetters from an
 * IDataProvider, so native code can pull surface points, sample planes and resolved shapes while
 * it runs. Point arrays handed out by those callbacks are collected in a per-call list and
 * released by freeStorage only after the native call has returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Google.Protobuf;
using Garrolor.MetrologyBuildingBlocks;
using Garrolor.GDT.ASMEY14P5;
using Garrolor.FeatureCommunication;


namespace Garrolor.GDT
{
    /// <summary>
    /// Stateless facade: every call sets up and tears down its own pinned buffers, callback table
    /// and storage list, so no data is shared between calls.
    /// </summary>
    public static class Evaluate
    {
        /// <summary>
        /// A static constructor runs before the first static member is used, so the shared
        /// libraries are loaded before any "GDT" import is first resolved by a call.
        /// </summary>
        static Evaluate()
        {
            LoadLibraries.LoadSharedLibraries();
        }

        /// <summary>
        /// Every stream parameter is a serialized protobuf message with an explicit byte length.
        /// Returned streams are allocated natively and must be released with
        /// GarrolorGDT_freeReturnedStream.
        /// </summary>
        [DllImport("GDT")]
        private static extern void GarrolorGDT_ASME_Y14p5_determineDependencies(
            IntPtr inputStream,
            ulong inputStreamLength,
            ref IntPtr outputStream,
            ref ulong outputStreamLength);

        /// <summary>
        /// ISO GPS counterpart of the ASME dependency call, with the same stream contract.
        /// </summary>
        [DllImport("GDT")]
        private static extern void GarrolorGDT_ISO_GPS_determineDependencies(
            IntPtr inputStream,
            ulong inputStreamLength,
            ref IntPtr outputStream,
            ref ulong outputStreamLength);

        /// <summary>
        /// The callers here pass IntPtr.Zero as dataProvider; data is supplied through the getters
        /// struct instead. outputStatistics receives a native handle that is wrapped in Statistics
        /// when non-zero, and validateLicense is marshaled as a function pointer.
        /// </summary>
        [DllImport("GDT")]
        private static extern void GarrolorGDT_ASME_Y14p5_evaluate(
            IntPtr inputStream,
            ulong inputStreamLength,
            IntPtr dataProvider,
            ref GarrolorGDT_GetFromAbstractClasses getFromAbstractClasses,
            ref IntPtr outputStream,
            ref ulong outputStreamLength,
            ref IntPtr outputStatistics,
            [MarshalAs(UnmanagedType.FunctionPtr)] InternalLicenseValidator validateLicense);

        /// <summary>
        /// ISO GPS counterpart of the ASME evaluate call, with identical parameters.
        /// </summary>
        [DllImport("GDT")]
        private static extern void GarrolorGDT_ISO_GPS_evaluate(
            IntPtr inputStream,
            ulong inputStreamLength,
            IntPtr dataProvider,
            ref GarrolorGDT_GetFromAbstractClasses getFromAbstractClasses,
            ref IntPtr outputStream,
            ref ulong outputStreamLength,
            ref IntPtr outputStatistics,
            [MarshalAs(UnmanagedType.FunctionPtr)] InternalLicenseValidator validateLicense);

        /// <summary>
        /// Same shape as the evaluate imports but without a statistics output.
        /// </summary>
        [DllImport("GDT")]
        private static extern void GarrolorGDT_evaluatePlusMinus(
            IntPtr inputStream,
            ulong inputStreamLength,
            IntPtr dataProvider,
            ref GarrolorGDT_GetFromAbstractClasses getFromAbstractClasses,
            ref IntPtr outputStream,
            ref ulong outputStreamLength,
            [MarshalAs(UnmanagedType.FunctionPtr)] InternalLicenseValidator validateLicense);

        /// <summary>
        /// Takes the code as an ANSI C string plus an explicit length; booleans cross as bytes and
        /// the three results come back through ref parameters.
        /// </summary>
        [DllImport("GDT")]
        private static extern void GarrolorISO2861ToleranceCode_evaluate(
            [MarshalAs(UnmanagedType.LPStr)] string toleranceCode,
            ulong toleranceCodeLength,
            double nominalSize,
            byte isOuter,
            ref double outLowerBoundary,
            ref double outUpperBoundary,
            ref byte outIsValid,
            [MarshalAs(UnmanagedType.FunctionPtr)] InternalLicenseValidator validateLicense);

        /// <summary>
        /// Returns an int that the wrapper casts to VisualDisplayResult; writes a pointer to scaled
        /// statistics, or leaves it zero.
        /// </summary>
        [DllImport("GDT")]
        private static extern int GarrolorGDT_ASME_Y14p5_scaleAndTransformForVisualDisplay(
            IntPtr inputResultStream,
            ulong inputResultLength,
            IntPtr inputStatistics,
            ulong toleranceID,
            ulong featureID,
            IntPtr inputTransformReportToInputCoordinates,
            ulong inputTransformReportToInputCoordinatesLength,
            double visualScalingFactor,
            ref IntPtr outputScaledFeatureStatistics);

        /// <summary>
        /// ISO GPS counterpart of the ASME visual display call.
        /// </summary>
        [DllImport("GDT")]
        private static extern int GarrolorGDT_ISO_GPS_scaleAndTransformForVisualDisplay(
            IntPtr inputResultStream,
            ulong inputResultLength,
            IntPtr inputStatistics,
            ulong toleranceID,
            ulong featureID,
            IntPtr inputTransformReportToInputCoordinates,
            ulong inputTransformReportToInputCoordinatesLength,
            double visualScalingFactor,
            ref IntPtr outputScaledFeatureStatistics);

        /// <summary>
        /// Used by every wrapper that receives an output stream, immediately after the bytes are
        /// copied into managed memory.
        /// </summary>
        [DllImport("GDT")]
        private static extern void GarrolorGDT_freeReturnedStream(IntPtr stream);

        /// <summary>
        /// Native callbacks report flags as bytes: 1 for true, 0 for false.
        /// </summary>
        private static byte toByte(bool value)
        {
            return value ? (byte)1 : (byte)0;
        }

        /// <summary>
        /// Fills the native callback table. Every lambda closes over dataProvider and storageList:
        /// "has" callbacks return byte flags, and point getters convert the provider's arrays into
        /// SurfacePointsStorage objects whose pointers go to native code. Each storage is appended
        /// to storageList so the caller can release its handle after the native call has finished
        /// reading it.
        /// </summary>
        private static GarrolorGDT_GetFromAbstractClasses createGetters(IDataProvider dataProvider, List<SurfacePointsStorage> storageList)
        {
            var getFromAbstractClasses = new GarrolorGDT_GetFromAbstractClasses();

            getFromAbstractClasses.hasSurfaceData = featureID => toByte(dataProvider.hasSurfaceData(featureID));

            getFromAbstractClasses.getSurfaceData =
                (ulong featureID, ref long out_numberOfPoints, ref IntPtr out_surfacePoints) =>
                {
                    // Surface data must have exactly three columns per row; any other width throws
                    // ArgumentOutOfRangeException from inside the callback.
                    var surfaceData = dataProvider.getSurfaceData(featureID);
                    if (surfaceData.GetLength(1) != 3)
                        throw new ArgumentOutOfRangeException();

                    // Stored in storageList so its handle_points stays held until freeStorage runs
                    // after the native call; native code reads through pointsPointer until then.
                    var storage = Fitting.convertToPointsStorage(surfaceData);
                    storageList.Add(storage);

                    // Point count is the row count, e.g. a 100 x 3 array reports 100 points.
                    out_numberOfPoints = storage.points.GetLength(0);
                    out_surfacePoints = storage.pointsPointer;
                };

            getFromAbstractClasses.hasPreresolvedCentroids = featureID => toByte(dataProvider.hasPreresolvedCentroids(featureID));

            getFromAbstractClasses.getPreresolvedCentroids =
                (ulong featureID, ref long out_numberOfPoints, ref IntPtr out_surfacePoints) =>
                {
                    // Centroids follow the same three-column rule and storage lifetime as surface
                    // data.
                    var surfaceData = dataProvider.getPreresolvedCentroids(featureID);
                    if (surfaceData.GetLength(1) != 3)
                        throw new ArgumentOutOfRangeException();

                    var storage = Fitting.convertToPointsStorage(surfaceData);
                    storageList.Add(storage);

                    out_numberOfPoints = storage.points.GetLength(0);
                    out_surfacePoints = storage.pointsPointer;
                };

            // One flag covers both the nominal and the measured sample plane getters below.
            getFromAbstractClasses.hasSamplePlane = featureID => toByte(dataProvider.hasSamplePlane(featureID));

            getFromAbstractClasses.getNominalSamplePlane =
                (ulong featureID, IntPtr out_nominal) =>
                {
                    // Writes six doubles into the native buffer in the order centroid x, y, z then
                    // vector i, j, k; the buffer must have room for six. Nothing goes into
                    // storageList because the values are copied.
                    var pln = dataProvider.getNominalSamplePlane(featureID);

                    Marshal.Copy(new double[] {
                                                  pln.centroid.x, pln.centroid.y, pln.centroid.z,
                                                  pln.vector.i, pln.vector.j, pln.vector.k
                                              }, 0, out_nominal, 6);
                };

            getFromAbstractClasses.getMeasuredSamplePlane =
                (ulong featureID, IntPtr out_measured) =>
                {
                    // Same six-double layout as the nominal plane.
                    var pln = dataProvider.getMeasuredSamplePlane(featureID);

                    Marshal.Copy(new double[] {
                                                  pln.centroid.x, pln.centroid.y, pln.centroid.z,
                                                  pln.vector.i, pln.vector.j, pln.vector.k
                                              }, 0, out_measured, 6);

                };

            getFromAbstractClasses.hasNominalSurfaceData = featureID => toByte(dataProvider.hasNominalSurfaceData(featureID));

            getFromAbstractClasses.getNominalSurfaceData =
                (ulong featureID, ref long out_numberOfPoints, ref IntPtr out_nominalSurfacePointsAndNormals) =>
                {
                    var nominalSurfaceData = dataProvider.getNominalSurfaceData(featureID);
                    // Nominal surface data must have six columns per row, unlike the three
                    // required for measured points.
                    if (nominalSurfaceData.GetLength(1) != 6)
                        throw new ArgumentOutOfRangeException();

                    var storage = Fitting.convertToPointsStorage(nominalSurfaceData);
                    storageList.Add(storage);

                    out_numberOfPoints = storage.points.GetLength(0);
                    out_nominalSurfacePointsAndNormals = storage.pointsPointer;
                };

            // Converts N flat target points from native memory into an N x 3 managed array, asks
            // the provider for the closest nominal points, checks that it got N x 6, and flattens
            // the answer back into the native output buffer. For N = 2 it reads 6 doubles and
            // writes 12.
            getFromAbstractClasses.findClosestNominalSurfacePointsAndVectors =
                (ulong featureID, long in_numberOfPoints, IntPtr in_targetPoints, IntPtr out_nominalSurfacePointsAndNormals) =>
                {
                    var managedInTargetPoints = new double[in_numberOfPoints * 3];
                    // Marshal.Copy needs an int count, so N * 3 is cast to int.
                    Marshal.Copy(in_targetPoints, managedInTargetPoints, 0, (int)(in_numberOfPoints * 3));

                    var managedInTargetPoints2D = new double[in_numberOfPoints, 3];
                    // Row i, column c comes from flat index i * 3 + c.
                    for (int i = 0; i < in_numberOfPoints; i++)
                    {
                        managedInTargetPoints2D[i, 0] = managedInTargetPoints[i * 3];
                        managedInTargetPoints2D[i, 1] = managedInTargetPoints[i * 3 + 1];
                        managedInTargetPoints2D[i, 2] = managedInTargetPoints[i * 3 + 2];
                    }

                    var nominalPoints = dataProvider.findClosestPointsAndVectors(featureID, managedInTargetPoints2D);
                    // The provider must return exactly one six-column row per target point;
                    // otherwise ArgumentOutOfRangeException is thrown.
                    if (nominalPoints.GetLength(1) != 6 || nominalPoints.GetLength(0) != in_numberOfPoints)
                        throw new ArgumentOutOfRangeException();
                    
                    var managedNominalPoints = new double[in_numberOfPoints * 6];
                    // Row-major flattening: row i, column c goes to flat index i * 6 + c.
                    for (int i = 0; i < in_numberOfPoints; i++)
                    {
                        managedNominalPoints[i * 6] = nominalPoints[i, 0];
                        managedNominalPoints[i * 6 + 1] = nominalPoints[i, 1];
                        managedNominalPoints[i * 6 + 2] = nominalPoints[i, 2];
                        managedNominalPoints[i * 6 + 3] = nominalPoints[i, 3];
                        managedNominalPoints[i * 6 + 4] = nominalPoints[i, 4];
                        managedNominalPoints[i * 6 + 5] = nominalPoints[i, 5];
                    }

                    // Copied into caller-owned native memory, so no storage is kept.
                    Marshal.Copy(managedNominalPoints, 0, out_nominalSurfacePointsAndNormals, (int)(in_numberOfPoints * 6));
                };

            getFromAbstractClasses.hasResolvedShape = featureID => toByte(dataProvider.hasResolvedShape(featureID));

            // Reports the serialized size of the resolved shape. The shape is serialized again in
            // getResolvedShapeMessage, so the provider's getResolvedShape is called once per
            // callback.
            getFromAbstractClasses.getResolvedShapeMessageLength =
                featureID =>
                {
                    return (ulong)dataProvider.getResolvedShape(featureID).ToByteArray().Length;
                };

            getFromAbstractClasses.getResolvedShapeMessage =
                (featureID, out_messageBuffer, bufferLength) =>
                {
                    var managedMessageBuffer = dataProvider.getResolvedShape(featureID).ToByteArray();

                    // The copy is clamped to the smaller of the message and buffer lengths: a
                    // 120-byte message into a 100-byte buffer copies 100 bytes.
                    Marshal.Copy(managedMessageBuffer, 0, out_messageBuffer, Math.Min(managedMessageBuffer.Length, (int)bufferLength));
                };

            // Unlike the other flags, this one is derived from the data itself: true only when the
            // provider returns a non-null, non-empty array.
            getFromAbstractClasses.hasKnownCircularCrossSections =
                featureID =>
                {
                    var data = dataProvider.getKnownCircularCrossSections(featureID);
                    return toByte(data != null && data.Length > 0);
                };

            getFromAbstractClasses.getKnownCircularCrossSections =
                (ulong featureID, ref long out_numberOfPoints, ref IntPtr out_surfacePoints) =>
                {
                    var surfaceData = dataProvider.getKnownCircularCrossSections(featureID);
                    // A null or empty array yields zero points and a null pointer, and nothing is
                    // added to storageList.
                    if (surfaceData == null || surfaceData.Length == 0)
                    {
                        out_numberOfPoints = 0;
                        out_surfacePoints = IntPtr.Zero;
                        return;
                    }

                    // Non-empty cross-section data must have three columns per row.
                    if (surfaceData.GetLength(1) != 3)
                        throw new ArgumentOutOfRangeException();

                    var storage = Fitting.convertToPointsStorage(surfaceData);
                    storageList.Add(storage);

                    out_numberOfPoints = storage.points.GetLength(0);
                    out_surfacePoints = storage.pointsPointer;
                };

            // Same null/empty rule as the circular cross sections.
            getFromAbstractClasses.hasKnown2DLineCrossSections =
                featureID =>
                {
                    var data = dataProvider.getKnown2DLineCrossSections(featureID);
                    return toByte(data != null && data.Length > 0);
                };

            getFromAbstractClasses.getKnown2DLineCrossSections =
                (ulong featureID, ref long out_numberOfPoints, ref IntPtr out_surfacePoints) =>
                {
                    // Mirrors getKnownCircularCrossSections: zero points and a null pointer on
                    // null or empty data, otherwise three columns and tracked storage.
                    var surfaceData = dataProvider.getKnown2DLineCrossSections(featureID);
                    if (surfaceData == null || surfaceData.Length == 0)
                    {
                        out_numberOfPoints = 0;
                        out_surfacePoints = IntPtr.Zero;
                        return;
                    }

                    if (surfaceData.GetLength(1) != 3)
                        throw new ArgumentOutOfRangeException();

                    var storage = Fitting.convertToPointsStorage(surfaceData);
                    storageList.Add(storage);

                    out_numberOfPoints = storage.points.GetLength(0);
                    out_surfacePoints = storage.pointsPointer;
                };

            return getFromAbstractClasses;
        }

        /// <summary>
        /// Releases the handle of every storage produced during one native call. It must only run
        /// after that call returns, since the native side may still read the pointers until then.
        /// </summary>
        private static void freeStorage(List<SurfacePointsStorage> storageList)
        {
            foreach (var storage in storageList)
                storage.handle_points.Free();
        }

        /// <summary>
        /// Dependency queries need neither a data provider nor a license callback; only the
        /// serialized request goes in.
        /// </summary>
        public static DependenciesResult determineDependencies_ASMEY14p5(DependenciesRequest request)
        {
            IMessage message = request;
            var toleranceRequestByteArray = message.ToByteArray();

            // Pinned so the garbage collector cannot move the array while native code reads it
            // through the raw pointer; the handle is freed right after the call.
            var handle_toleranceRequestByteArray = GCHandle.Alloc(toleranceRequestByteArray, GCHandleType.Pinned);
            var ptr_toleranceRequestByteArray = handle_toleranceRequestByteArray.AddrOfPinnedObject();
            ulong toleranceRequestByteArrayLength = (ulong)toleranceRequestByteArray.Length;

            // The native call sets both the buffer pointer and its length through the ref
            // parameters.
            IntPtr returnedBuffer = IntPtr.Zero;
            ulong returnedBufferLength = 0;
            
            GarrolorGDT_ASME_Y14p5_determineDependencies(ptr_toleranceRequestByteArray, toleranceRequestByteArrayLength, ref returnedBuffer, ref returnedBufferLength);

            handle_toleranceRequestByteArray.Free();

            byte[] managedReturnedBuffer = new byte[returnedBufferLength];
            // The bytes are copied before the native buffer is freed; the (int) cast limits the
            // copy to int range.
            Marshal.Copy(returnedBuffer, managedReturnedBuffer, 0, (int)returnedBufferLength);
            GarrolorGDT_freeReturnedStream(returnedBuffer);  //Free returned buffer after copying it
            return DependenciesResult.Parser.ParseFrom(managedReturnedBuffer);
        }

        /// <summary>
        /// Same steps as the ASME version, using the ISO GPS message types and entry point.
        /// </summary>
        public static Garrolor.GDT.ISOGPS.DependenciesResult determineDependencies_ISOGPS(Garrolor.GDT.ISOGPS.DependenciesRequest request)
        {
            IMessage message = request;
            var toleranceRequestByteArray = message.ToByteArray();

            var handle_toleranceRequestByteArray = GCHandle.Alloc(toleranceRequestByteArray, GCHandleType.Pinned);
            var ptr_toleranceRequestByteArray = handle_toleranceRequestByteArray.AddrOfPinnedObject();
            ulong toleranceRequestByteArrayLength = (ulong)toleranceRequestByteArray.Length;

            IntPtr returnedBuffer = IntPtr.Zero;
            ulong returnedBufferLength = 0;

            GarrolorGDT_ISO_GPS_determineDependencies(ptr_toleranceRequestByteArray, toleranceRequestByteArrayLength, ref returnedBuffer, ref returnedBufferLength);

            handle_toleranceRequestByteArray.Free();

            byte[] managedReturnedBuffer = new byte[returnedBufferLength];
            Marshal.Copy(returnedBuffer, managedReturnedBuffer, 0, (int)returnedBufferLength);
            GarrolorGDT_freeReturnedStream(returnedBuffer);  //Free returned buffer after copying it
            return Garrolor.GDT.ISOGPS.DependenciesResult.Parser.ParseFrom(managedReturnedBuffer);
        }

        public static Tuple<ToleranceResult, IStatistics> evaluate_ASMEY14p5(ToleranceRequest request, IDataProvider dataProvider, LicenseValidator validateLicense)
        {
            // Adapts the public LicenseValidator to the delegate the native code calls through a
            // function pointer, forwarding to Fitting.internallyValidateLicense.
            InternalLicenseValidator internalValidateLicense = (IntPtr input, IntPtr output) =>
            {
                return Garrolor.MetrologyBuildingBlocks.Fitting.internallyValidateLicense(validateLicense, input, output);
            };

            IMessage message = request;
            var toleranceRequestByteArray = message.ToByteArray();

            var handle_toleranceRequestByteArray = GCHandle.Alloc(toleranceRequestByteArray, GCHandleType.Pinned);
            var ptr_toleranceRequestByteArray = handle_toleranceRequestByteArray.AddrOfPinnedObject();
            ulong toleranceRequestByteArrayLength = (ulong)toleranceRequestByteArray.Length;
            
            // Shared with every getter in the table so that all storages created during this call
            // can be released together.
            var storageList = new List<SurfacePointsStorage>();
            var getFromAbstractClasses = createGetters(dataProvider, storageList);

            IntPtr returnedBuffer = IntPtr.Zero;
            ulong returnedBufferLength = 0;
            IntPtr statistics = IntPtr.Zero;
            
            // IntPtr.Zero goes in the dataProvider slot; all provider data flows through
            // getFromAbstractClasses.
            GarrolorGDT_ASME_Y14p5_evaluate(ptr_toleranceRequestByteArray, toleranceRequestByteArrayLength, IntPtr.Zero, ref getFromAbstractClasses, ref returnedBuffer, ref returnedBufferLength, ref statistics, internalValidateLicense);

            handle_toleranceRequestByteArray.Free();

            // Runs only after the native call has returned, because the callbacks' point buffers
            // must stay valid for its whole duration.
            freeStorage(storageList);

            byte[] managedReturnedBuffer = new byte[returnedBufferLength];
            Marshal.Copy(returnedBuffer, managedReturnedBuffer, 0, (int)returnedBufferLength);
            GarrolorGDT_freeReturnedStream(returnedBuffer);  //Free returned buffer after copying it
            var toleranceResult = ToleranceResult.Parser.ParseFrom(managedReturnedBuffer);
            // Stays null when native code leaves the statistics pointer at zero, so Item2 of the
            // returned tuple can be null.
            Statistics statisticsObject = null;
            if (statistics != IntPtr.Zero)
            {
                statisticsObject = new Statistics(statistics);
            }
            return Tuple.Create<Garrolor.GDT.ASMEY14P5.ToleranceResult, IStatistics>(toleranceResult, statisticsObject);
        }

        /// <summary>
        /// Same flow as evaluate_ASMEY14p5 with the ISO GPS request, result and entry point.
        /// </summary>
        public static Tuple<Garrolor.GDT.ISOGPS.ToleranceResult, IStatistics> evaluate_ISOGPS(Garrolor.GDT.ISOGPS.ToleranceRequest request, IDataProvider dataProvider, LicenseValidator validateLicense)
        {
            InternalLicenseValidator internalValidateLicense = (IntPtr input, IntPtr output) =>
            {
                return Garrolor.MetrologyBuildingBlocks.Fitting.internallyValidateLicense(validateLicense, input, output);
            };

            IMessage message = request;
            var toleranceRequestByteArray = message.ToByteArray();

            var handle_toleranceRequestByteArray = GCHandle.Alloc(toleranceRequestByteArray, GCHandleType.Pinned);
            var ptr_toleranceRequestByteArray = handle_toleranceRequestByteArray.AddrOfPinnedObject();
            ulong toleranceRequestByteArrayLength = (ulong)toleranceRequestByteArray.Length;

            var storageList = new List<SurfacePointsStorage>();
            var getFromAbstractClasses = createGetters(dataProvider, storageList);

            IntPtr returnedBuffer = IntPtr.Zero;
            ulong returnedBufferLength = 0;
            IntPtr statistics = IntPtr.Zero;

            GarrolorGDT_ISO_GPS_evaluate(ptr_toleranceRequestByteArray, toleranceRequestByteArrayLength, IntPtr.Zero, ref getFromAbstractClasses, ref returnedBuffer, ref returnedBufferLength, ref statistics, internalValidateLicense);

            handle_toleranceRequestByteArray.Free();

            freeStorage(storageList);

            byte[] managedReturnedBuffer = new byte[returnedBufferLength];
            Marshal.Copy(returnedBuffer, managedReturnedBuffer, 0, (int)returnedBufferLength);
            GarrolorGDT_freeReturnedStream(returnedBuffer);  //Free returned buffer after copying it
            var toleranceResult = Garrolor.GDT.ISOGPS.ToleranceResult.Parser.ParseFrom(managedReturnedBuffer);
            Statistics statisticsObject = null;
            if (statistics != IntPtr.Zero)
            {
                statisticsObject = new Statistics(statistics);
            }
            return Tuple.Create<Garrolor.GDT.ISOGPS.ToleranceResult, IStatistics>(toleranceResult, statisticsObject);
        }

        /// <summary>
        /// Same flow as the tolerance evaluations, but there is no statistics output, so only the
        /// parsed result is returned.
        /// </summary>
        public static Basics.PlusMinusResult evaluate_PlusMinusTolerance(Basics.PlusMinusRequest request, IDataProvider dataProvider, LicenseValidator validateLicense)
        {
            InternalLicenseValidator internalValidateLicense = (IntPtr input, IntPtr output) =>
            {
                return Garrolor.MetrologyBuildingBlocks.Fitting.internallyValidateLicense(validateLicense, input, output);
            };

            IMessage message = request;
            var plusMinusRequestByteArray = message.ToByteArray();

            var handle_plusMinusRequestByteArray = GCHandle.Alloc(plusMinusRequestByteArray, GCHandleType.Pinned);
            var ptr_plusMinusRequestByteArray = handle_plusMinusRequestByteArray.AddrOfPinnedObject();
            ulong plusMinusRequestByteArrayLength = (ulong)plusMinusRequestByteArray.Length;

            var storageList = new List<SurfacePointsStorage>();
            var getFromAbstractClasses = createGetters(dataProvider, storageList);

            IntPtr returnedBuffer = IntPtr.Zero;
            ulong returnedBufferLength = 0;

            GarrolorGDT_evaluatePlusMinus(ptr_plusMinusRequestByteArray, plusMinusRequestByteArrayLength, IntPtr.Zero, ref getFromAbstractClasses, ref returnedBuffer, ref returnedBufferLength, internalValidateLicense);
            
            handle_plusMinusRequestByteArray.Free();

            freeStorage(storageList);

            byte[] managedReturnedBuffer = new byte[returnedBufferLength];
            Marshal.Copy(returnedBuffer, managedReturnedBuffer, 0, (int)returnedBufferLength);
            GarrolorGDT_freeReturnedStream(returnedBuffer);  //Free returned buffer after copying it
            return Basics.PlusMinusResult.Parser.ParseFrom(managedReturnedBuffer);
        }

        /// <summary>
        /// No protobuf is involved: the code string is passed directly and the three results come
        /// back as plain values.
        /// </summary>
        public static void evaluate_ISO286toleranceCode(string toleranceCode, double nominalSize, bool isOuter, out double outLowerBoundary, out double outUpperBoundary, out Boolean outIsValid, LicenseValidator validateLicense)
        {
            InternalLicenseValidator internalValidateLicense = (IntPtr input, IntPtr output) =>
            {
                return Garrolor.MetrologyBuildingBlocks.Fitting.internallyValidateLicense(validateLicense, input, output);
            };

            // The length passed is the managed string's character count.
            ulong toleranceCodeLength = (ulong)toleranceCode.Length;
            byte isOuterAsByte = isOuter ? (byte)1 : (byte)0;

            double retOutLowerBoundary = 0.0;
            double retOutUpperBoundary = 0.0;
            byte retIsValidAsByte = 0;

            GarrolorISO2861ToleranceCode_evaluate(toleranceCode, toleranceCodeLength, nominalSize, 
                isOuterAsByte, 
                ref retOutLowerBoundary,
                ref retOutUpperBoundary,
                ref retIsValidAsByte,
                internalValidateLicense);

            outLowerBoundary = retOutLowerBoundary;
            outUpperBoundary = retOutUpperBoundary;
            // Any non-zero byte from native code counts as valid.
            outIsValid = retIsValidAsByte != 0;
        }

        /// <summary>
        /// Serializes and pins both the result and the transform, passes the raw statistics handle
        /// from inputStatistics, and wraps any returned pointer in
        /// ScaledFeatureStatisticsForVisualDisplay. inputStatistics must be non-null, because
        /// getRawStatistics is called on it.
        /// </summary>
        public static VisualDisplayResult scaleAndTransformForVisualDisplay_ASMEY14p5(ToleranceResult result, IStatistics inputStatistics, ulong toleranceID, ulong featureID, Transformation transformReportToInputCoordinates, double visualScalingFactor, out IScaledFeatureStatisticsForVisualDisplay scaledFeatureStatistics)
        {
            var inputResultByteArray = result.ToByteArray();

            var handle_inputResultByteArray = GCHandle.Alloc(inputResultByteArray, GCHandleType.Pinned);
            var ptr_inputResultByteArray = handle_inputResultByteArray.AddrOfPinnedObject();
            ulong inputResultByteArrayLength = (ulong)inputResultByteArray.Length;
            
            var inputTransformReportToInputCoordinatesByteArray = transformReportToInputCoordinates.ToByteArray();

            var handle_inputTransformReportToInputCoordinatesByteArray = GCHandle.Alloc(inputTransformReportToInputCoordinatesByteArray, GCHandleType.Pinned);
            var ptr_inputTransformReportToInputCoordinatesByteArray = handle_inputTransformReportToInputCoordinatesByteArray.AddrOfPinnedObject();
            ulong inputTransformReportToInputCoordinatesByteArrayLength = (ulong)inputTransformReportToInputCoordinatesByteArray.Length;

            IntPtr scaledFeatureStatisticsPointer = IntPtr.Zero;

            // The native status code is kept in ret and returned as VisualDisplayResult after
            // cleanup.
            int ret = GarrolorGDT_ASME_Y14p5_scaleAndTransformForVisualDisplay(ptr_inputResultByteArray, inputResultByteArrayLength, inputStatistics.getRawStatistics(), toleranceID, featureID, ptr_inputTransformReportToInputCoordinatesByteArray, inputTransformReportToInputCoordinatesByteArrayLength, visualScalingFactor, ref scaledFeatureStatisticsPointer);

            handle_inputResultByteArray.Free();
            handle_inputTransformReportToInputCoordinatesByteArray.Free();
            // Null unless native code set a non-zero pointer, so callers must check the out value,
            // for example when the status is not NoError.
            scaledFeatureStatistics = null;
            if (scaledFeatureStatisticsPointer != IntPtr.Zero)
            {
                scaledFeatureStatistics = new Garrolor.GDT.ScaledFeatureStatisticsForVisualDisplay(scaledFeatureStatisticsPointer);
            }
            // The cast is unchecked, so a code outside the listed members still becomes a
            // VisualDisplayResult value.
            return (VisualDisplayResult)ret;
        }

        /// <summary>
        /// Same steps as the ASME version, with the ISO GPS result type and native entry point.
        /// </summary>
        public static VisualDisplayResult scaleAndTransformForVisualDisplay_ISOGPS(Garrolor.GDT.ISOGPS.ToleranceResult result, IStatistics inputStatistics, ulong toleranceID, ulong featureID, Transformation transformReportToInputCoordinates, double visualScalingFactor, out IScaledFeatureStatisticsForVisualDisplay scaledFeatureStatistics)
        {
            var inputResultByteArray = result.ToByteArray();

            var handle_inputResultByteArray = GCHandle.Alloc(inputResultByteArray, GCHandleType.Pinned);
            var ptr_inputResultByteArray = handle_inputResultByteArray.AddrOfPinnedObject();
            ulong inputResultByteArrayLength = (ulong)inputResultByteArray.Length;

            var inputTransformReportToInputCoordinatesByteArray = transformReportToInputCoordinates.ToByteArray();

            var handle_inputTransformReportToInputCoordinatesByteArray = GCHandle.Alloc(inputTransformReportToInputCoordinatesByteArray, GCHandleType.Pinned);
            var ptr_inputTransformReportToInputCoordinatesByteArray = handle_inputTransformReportToInputCoordinatesByteArray.AddrOfPinnedObject();
            ulong inputTransformReportToInputCoordinatesByteArrayLength = (ulong)inputTransformReportToInputCoordinatesByteArray.Length;

            IntPtr scaledFeatureStatisticsPointer = IntPtr.Zero;

            int ret = GarrolorGDT_ISO_GPS_scaleAndTransformForVisualDisplay(ptr_inputResultByteArray, inputResultByteArrayLength, inputStatistics.getRawStatistics(), toleranceID, featureID, ptr_inputTransformReportToInputCoordinatesByteArray, inputTransformReportToInputCoordinatesByteArrayLength, visualScalingFactor, ref scaledFeatureStatisticsPointer);

            handle_inputResultByteArray.Free();
            handle_inputTransformReportToInputCoordinatesByteArray.Free();
            scaledFeatureStatistics = null;
            if (scaledFeatureStatisticsPointer != IntPtr.Zero)
            {
                scaledFeatureStatistics = new Garrolor.GDT.ScaledFeatureStatisticsForVisualDisplay(scaledFeatureStatisticsPointer);
            }
            return (VisualDisplayResult)ret;
        }

        /// <summary>
        /// Backed by Int32 so the values line up with the int status returned by the native visual
        /// display calls.
        /// </summary>
        public enum VisualDisplayResult : Int32
        {
            /// <summary>No error</summary>
            NoError = 0,
            /// <summary>Statistics object is empty or internal cast failed</summary>
            StatisticsObjectIsEmptyOrInternalCastFailed = 1,
            /// <summary>No GD&amp;T feature IDs found</summary>
            NoGeometricToleranceFeatureIDsFound = 2,
            /// <summary>Geometric tolerance feature not found from feature ID</summary>
            NoGeometricToleranceFound = 3,
            /// <summary>Geometric tolerance result not found from feature ID(s)</summary>
            NoGeometricToleranceResultFound = 4,
            /// <summary>Geometric tolerance feature type not implemented</summary>
            GeometricToleranceTypeNotImplemented = 5
        };
    }
}

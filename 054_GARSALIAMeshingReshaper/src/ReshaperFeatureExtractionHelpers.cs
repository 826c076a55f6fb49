/*
 * Fits measured data, either a triangle mesh or a point cloud, to geometric primitives such as
 * circles, round and square slots, planes, spheres and cylinders. Inputs are converted into
 * fitting-library types, passed to its compute routines, and the results are converted back into
 * GeometryExtractionResult. Thin-feature requests from a mesh or a cloud both go through
 * ExtractThinGeometry, which picks the circle, round-slot or square-slot routine by nominal type;
 * each routine can chain compute passes that feed one pass's result in as the next pass's nominal.
 * The cloud-based methods store the caller's token in LocalCancelTokenExtract and hand
 * ExtractProgressCallback to the library, so progress and cancellation state live in instance
 * fields that each stage resets. When the developer flag is on, ExtractThinGeometryFromCloud sets
 * the debug folder and log paths that later debug writes in the thin-geometry chain reuse.
 */
using GARSALIA.Core;
using GARSALIA.Fitting.Geometry;
using GARSALIA.Geometry;
using GARSALIA.Logging;
using GARSALIA.Reshaper.Common;
using valradex;
using valradex.Data.Cloud;
using valradex.Data.Feature;
using valradex.Data.Line;
using valradex.Data.Surface;
using valradex.Math;
using valradex.Point;
using belleLix.AutomotiveFeature.Circle.Hole;
using belleLix.AutomotiveFeature.Data;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;


namespace GARSALIA.Meshing.Reshaper
{
    /// <summary>
    /// An instance keeps progress, cancellation and debug-path state in fields, so each call
    /// overwrites whatever the previous call on the same instance left there.
    /// </summary>
    class ReshaperFeatureExtractionHelpers : IFeatureExtractionProvider
    {
        /// <summary>
        /// Progress value the next trace line waits for; ExtractProgressCallback raises it by
        /// ProgressIncrementExtract each time it logs, and ResetProgressExtract sets it back to 0.
        /// </summary>
        private double ProgressRefExtract = 0;
        /// <summary>
        /// Step between logged progress values: reports of 0, 5, 21, 39 and 40 log at 0 (threshold
        /// becomes 20), at 21 (threshold becomes 40) and at 40 (threshold becomes 60), and skip 5
        /// and 39.
        /// </summary>
        private double ProgressIncrementExtract = 20;
        private static readonly ILogIt logger = LogItFactory.Instance.GetLogger(nameof(ReshaperFeatureExtractionHelpers));
        /// <summary>
        /// Stage label included in every progress trace line; ResetProgressExtract sets it at the
        /// start of each library call that reports progress.
        /// </summary>
        private string ProgressMessage = "";

        // app/dev setting; enable/disable debugging log output and developer intermediate data output - uses developer folder for the debug output

        private bool enableDebugging = DevFlags.Check(DevFlags.Flags.ReshaperFeatureExtractionHelpers);
        /// <summary>
        /// Set from the caller's token by the cloud-based plane, sphere, cylinder, circle and slot
        /// methods and read by ExtractProgressCallback; while it still holds the default token, the
        /// callback never reports cancellation.
        /// </summary>
        public CancellationToken LocalCancelTokenExtract { get; set; }
        /// <summary>
        /// Filled through a ref argument by CreateUniqueDebugOutputFolder in
        /// ExtractThinGeometryFromCloud. ExtractThinGeometry then makes it the library's output
        /// directory, and the thin routines create one subfolder in it per compute pass.
        /// </summary>
        private string debugFolderPath;
        private string debugLogFilePath;

        /// <summary>
        /// Called right before each library call that takes ExtractProgressCallback, so progress
        /// throttling starts again from 0 and the trace lines name the current stage.
        /// </summary>
        private void ResetProgressExtract(string msg)
        {
            ProgressRefExtract = 0;
            ProgressMessage = msg;
        }

        /// <summary>
        /// Progress delegate passed to the fitting library; it takes the reported progress value
        /// and returns true when the stored token has been cancelled, false otherwise.
        /// </summary>
        public bool ExtractProgressCallback(double iCurrentStepi)
        {
            // A report at or above the threshold logs once and raises the threshold by one fixed
            // step, not up to the reported value. A jump from 0 straight to 75 logs once and sets
            // the threshold to 20, so the next reports at 21, 41 and 61 each log as well.
            if (iCurrentStepi >= ProgressRefExtract)
            {
                logger.Trace($"(Mesh)  {ProgressMessage}  ExtractProgressCallback   ProgressValue {iCurrentStepi}");
                ProgressRefExtract += ProgressIncrementExtract;
            }

            // Cancellation is checked on every call, including calls whose trace line was
            // throttled away.
            if (LocalCancelTokenExtract.IsCancellationRequested)
            {
                logger.Info("(Mesh)     ExtractProgressCallback  CANCELLING!!!!!!!");
                return true;
            }

            return false;
        }


        /// <summary>
        /// inputs measured mesh, offset, offset distance, and reference nominal geometry
        /// output: thin geometry
        /// </summary>
        public GeometryExtractionResult ExtractThinGeometryFromMesh(CancellationToken token,
                                                                    GeometryBase nominalGeometry,
                                                                    NMesh measuredMesh,
                                                                    double radialOffset,
                                                                    double radialBandWidth,
                                                                    bool noiseFilter,
                                                                    string featureName)
        {
            // The mesh is converted twice, first into a polyhedron and then into the library mesh
            // wrapper; the finally block disposes both after extraction, whether the extraction
            // returns or throws.
            var referencePoly = Operations.ConvertNMeshToPoly(measuredMesh);
            var referenceMesh = new MMesh(referencePoly);

            // NoisyData takes the caller's noise flag, and OutputOptional is set; the thin
            // routines later read Output.OptionalData for deviation, RMS, ring-band and best-fit
            // points.
            NonMeasurableParameters rshFeatureCalculationParameters = new NonMeasurableParameters()
            {
                NoisyData = noiseFilter,
                OutputOptional = true,
            };



            try
            {
                // The mesh path passes no boundary lists and a false boundary flag, so the
                // boundary-point pass in the thin routines never runs for mesh input.
                return ExtractThinGeometry(token, nominalGeometry,
                                           referenceMesh, rshFeatureCalculationParameters,
                                           null, null,
                                           radialOffset, radialBandWidth,
                                           false,
                                           featureName);
            }
            finally
            {
                // Disposal runs after ExtractThinGeometry has returned its converted result, so
                // the library wrapper is no longer needed; the wrapper goes first, then the
                // polyhedron it was built from.
                referenceMesh.Dispose();
                referencePoly.Dispose();
            }
        }

        /// <summary>
        /// Cloud variant of thin-geometry extraction; it accepts optional per-point directions and
        /// an optional boundary point set that is used only when useBoundaryPoints is true.
        /// </summary>
        public GeometryExtractionResult ExtractThinGeometryFromCloud(CancellationToken token,
                                                                     GeometryBase nominalGeometry,
                                                                     List<NVector3> pointCloud,
                                                                     List<NVector3f> pointDirections,
                                                                     List<NVector3> boundaryPoints,
                                                                     List<NVector3f> boundaryPointDirections,
                                                                     double radialOffset,
                                                                     double radialBandWidth,
                                                                     bool noiseFilter,
                                                                     bool useBoundaryPoints,
                                                                     string featureName)
        {
            // Debug mode creates a unique folder per feature name, starts a log with the input
            // counts and settings, and dumps the input points as comma-separated lines.
            if (enableDebugging)
            {
                // The helper fills debugFolderPath through its ref argument; the log path and
                // every later debug file in this call chain are built from that field.
                DebuggingTools.CreateUniqueDebugOutputFolder("Reshaper Debug Folder", featureName, ref debugFolderPath);
                debugLogFilePath = System.IO.Path.Combine(debugFolderPath, "log.txt");
                System.IO.File.WriteAllLines(debugLogFilePath,
                    new[]
                    {
                        $">> ReshaperFeatureExtractionHelpers.ExtractThinCircle()",
                        $"{pointCloud?.Count ?? 0} points",
                        $"{pointDirections?.Count ?? 0} point directions",
                        $"{boundaryPoints?.Count ?? 0} boundary points",
                        $"{boundaryPointDirections?.Count ?? 0} boundary point directions",
                        $"radialOffset={radialOffset}",
                        $"radialBandWidth={radialBandWidth}",
                        $"noiseFilter={noiseFilter}",
                        $"useBoundaryPoints={useBoundaryPoints}",
                        $"featureName={featureName}"
                    });

                // Writes one "x,y,z" line per input point, in list order.
                System.IO.File.WriteAllLines(System.IO.Path.Combine(debugFolderPath, "input-points.txt"), pointCloud.Select(p => $"{p.x},{p.y},{p.z}"));
                // Points and directions are paired by index, so this file is written only when the
                // counts match; 100 points with 99 directions produce no paired file.
                if (pointDirections.HasElements() && pointDirections.Count == pointCloud.Count)
                {
                    List<string> points = new List<string>();
                    for (int idx = 0; idx < pointCloud.Count; idx++)
                    {
                        NVector3 p = pointCloud[idx];
                        NVector3f d = pointDirections[idx];
                        points.Add($"{p.x},{p.y},{p.z},{d.x},{d.y},{d.z}");
                    }
                    System.IO.File.WriteAllLines(System.IO.Path.Combine(debugFolderPath, "input-points-and-directions.txt"), points);
                }

                // Boundary files are written only when boundary use is requested and the list has
                // elements, the same condition the thin routines use to run their boundary pass.
                if (useBoundaryPoints && boundaryPoints.HasElements())
                {
                    System.IO.File.WriteAllLines(System.IO.Path.Combine(debugFolderPath, "input-boundary-points.txt"), boundaryPoints.Select(p => $"{p.x},{p.y},{p.z}"));
                    if (boundaryPointDirections.HasElements() && boundaryPointDirections.Count == boundaryPoints.Count)
                    {
                        List<string> points = new List<string>();
                        for (int idx = 0; idx < boundaryPoints.Count; idx++)
                        {
                            NVector3 p = boundaryPoints[idx];
                            NVector3f d = boundaryPointDirections[idx];
                            points.Add($"{p.x},{p.y},{p.z},{d.x},{d.y},{d.z}");
                        }
                        System.IO.File.WriteAllLines(System.IO.Path.Combine(debugFolderPath, "input-boundary-points-and-directions.txt"), points);
                    }
                }
            }

            // The converted cloud, built from points and their directions, becomes the Reference
            // that every compute pass fits against.
            var referenceCloud = Operations.ConvertCloudToReshaper(pointCloud, pointDirections);


            // Same parameter setup as the mesh path: the noise flag plus optional outputs, which
            // supply the deviation and point data read from OptionalData.
            NonMeasurableParameters rshFeatureCalculationParameters = new NonMeasurableParameters()
            {
                NoisyData = noiseFilter,
                OutputOptional = true,
            };

            if (enableDebugging)
            {
                // Logs the library's parameter values as the object holds them after construction,
                // only NoisyData and OutputOptional having been set here.
                File.AppendAllLines(debugLogFilePath, new[] {
                    $">> belleLix.AutomotiveFeature.Data.NonMeasurableParameters {{",
                    $"    MaxAverageDistance = {rshFeatureCalculationParameters.MaxAverageDistance}",
                    $"    MaxDeviationBetweenNominalAndComputedFeature = {rshFeatureCalculationParameters.MaxDeviationBetweenNominalAndComputedFeature}",
                    $"    CheckBestPlaneStability = {rshFeatureCalculationParameters.CheckBestPlaneStability}",
                    $"    FilterCloud = {rshFeatureCalculationParameters.FilterCloud}",
                    $"    FilterCloudWithDistance = {rshFeatureCalculationParameters.FilterCloudWithDistance}",
                    $"    CleaningDistance = {rshFeatureCalculationParameters.CleaningDistance}",
                    $"    MinPercentageOfPointRepartition = {rshFeatureCalculationParameters.MinPercentageOfPointRepartition}",
                    $"    FilterAdditionalData = {rshFeatureCalculationParameters.FilterAdditionalData}",
                    $"    PcOfRemovableWorstPoints = {rshFeatureCalculationParameters.PcOfRemovableWorstPoints}",
                    $"    ToleranceInAdditionalData = {rshFeatureCalculationParameters.ToleranceInAdditionalData}",
                    "}"
                });
            }


            // Forwards the boundary points, their directions and the boundary flag, which only the
            // thin routines act on.
            return ExtractThinGeometry(token, nominalGeometry,
                                       referenceCloud, rshFeatureCalculationParameters,
                                       boundaryPoints, boundaryPointDirections,
                                       radialOffset, radialBandWidth,
                                       useBoundaryPoints,
                                       featureName);
        }

        /// <summary>
        /// Dispatches by nominal type: a Circle goes to the circle routine, and a Slot goes to the
        /// round- or square-slot routine depending on what the slot converts to. Any other type, or
        /// a failed conversion, yields Successful = false without calling the library. The
        /// measuring band runs from Offset1 = radialOffset to Offset2 = radialOffset +
        /// radialBandWidth; for example, an offset of 1.5 with a width of 2 gives 1.5 and 3.5.
        /// </summary>
        private GeometryExtractionResult ExtractThinGeometry(CancellationToken token,
                                                             GeometryBase nominalGeometry,
                                                             IWrapper rshReference,
                                                             NonMeasurableParameters rshParams,
                                                             List<NVector3> boundaryPoints,
                                                             List<NVector3f> boundaryPointDirections,
                                                             double radialOffset,
                                                             double radialBandWidth,
                                                             bool useBoundaryPoints,
                                                             string featureName)
        {
            // In debug mode the library params are switched to debug and file logging, with output
            // going to the debug folder; each later compute pass redirects OutputDirectory to its
            // own subfolder.
            if (enableDebugging)
            {
                DebugLogHelper(true, debugLogFilePath, $"usingBoundaryPoints={useBoundaryPoints}");
                rshParams.DebugMode = true;
                rshParams.LogInFile = true;
                rshParams.CreateSpecificFolders = false;
                rshParams.OutputDirectory = debugFolderPath;
                File.AppendAllLines(debugLogFilePath, new[] {
                    ">> belleLix.AutomotiveFeature.*.*.*.Input {",
                    $"    Offset1 = {radialOffset}",
                    $"    Offset2 = {radialOffset + radialBandWidth}",
                    "}"
                });
            }



            if (nominalGeometry is Circle nominalCircle)
            {
                if (enableDebugging)
                {
                    // The nominal circle is recorded as center, frame Z axis and radius in one
                    // "name,x,y,z,i,j,k,r" line.
                    var ct = nominalCircle.Frame.GetTranslation();
                    var zax = nominalCircle.Frame.GetZAxis();
                    File.WriteAllLines(System.IO.Path.Combine(debugFolderPath, $"input-nominal-circle.txt"),
                        new[] {
                       "// name,x,y,z,i,j,k,r",
                       $"input-nominal-circle,{ct.x},{ct.y},{ct.z},{zax.x},{zax.y},{zax.z},{nominalCircle.Radius}"
                        });
                }

                // A null conversion stops here with Successful = false, before any compute runs.
                var rshFeatureNominal = Operations.ConvertCircleToReshaper(nominalCircle);
                if (rshFeatureNominal is null)
                {
                    return new GeometryExtractionResult { Successful = false };
                }

                // This input object is mutated by ExtractThinCircle, which replaces NominalCircle
                // with each successful pass's result before the next pass.
                var rshInputCircle = new belleLix.AutomotiveFeature.Circle.Hole.CAnm.Input()
                {
                    Reference = rshReference,
                    NominalCircle = rshFeatureNominal,
                    Offset1 = radialOffset,
                    Offset2 = radialOffset + radialBandWidth,
                };

                return ExtractThinCircle(token, rshInputCircle, rshParams, boundaryPoints, boundaryPointDirections, useBoundaryPoints, featureName);
            }

            if (nominalGeometry is Slot nominalSlot)
            {
                if (enableDebugging)
                {
                    // The nominal slot is recorded as center, frame rotation, width, length and
                    // slot type.
                    var ct = nominalSlot.Frame.GetTranslation();
                    var rot = nominalSlot.Frame.GetRotation();
                    File.WriteAllLines(System.IO.Path.Combine(debugFolderPath, $"input-nominal-slot.txt"),
                        new[] {
                       "// name,x,y,z,rx,ry,rz,width,length,type",
                       $"input-nominal-slot,{ct.x},{ct.y},{ct.z},{rot.rX},{rot.rY},{rot.rZ},{nominalSlot.Width},{nominalSlot.Length},{nominalSlot.SlotType}"
                        });
                }

                // The converted nominal is tested against the round-slot and square-slot
                // interfaces in turn; a non-null result matching neither falls through to
                // Successful = false.
                var rshNominalSlot = Operations.ConvertSlotToReshaper(nominalSlot);
                if (rshNominalSlot is null)
                {
                    return new GeometryExtractionResult { Successful = false };
                }

                if (rshNominalSlot is IMFRoundSlot roundSlot)
                {
                    // Round-slot input uses the same reference and band offsets as the circle
                    // case; ExtractThinRoundSlot replaces NominalRoundSlot if its boundary pass
                    // runs.
                    var rshInputRoundSlot = new belleLix.AutomotiveFeature.RoundSlot.Hole.DGnm.Input()
                    {
                        Reference = rshReference,
                        NominalRoundSlot = roundSlot,
                        Offset1 = radialOffset,
                        Offset2 = radialOffset + radialBandWidth,
                    };

                    return ExtractThinRoundSlot(token, rshInputRoundSlot, rshParams, boundaryPoints, boundaryPointDirections, useBoundaryPoints, featureName);
                }

                if (rshNominalSlot is IMFSquareSlot squareSlot)
                {
                    // Square-slot input mirrors the round-slot case with the square nominal and
                    // its own input type.
                    var rshInputSquareSlot = new belleLix.AutomotiveFeature.SquareSlot.EGnm.Input()
                    {
                        Reference = rshReference,
                        NominalSquareSlot = squareSlot,
                        Offset1 = radialOffset,
                        Offset2 = radialOffset + radialBandWidth
                    };

                    return ExtractThinSquareSlot(token, rshInputSquareSlot, rshParams, boundaryPoints, boundaryPointDirections, useBoundaryPoints, featureName);
                }

                return new GeometryExtractionResult { Successful = false };
            }

            return new GeometryExtractionResult { Successful = false };
        }

        #region Helpers
        /// <summary>
        /// The flag and path arrive as parameters that hide the fields of the same name; when the
        /// flag is true, one line is appended to the log file, and Yield wraps that single string
        /// as a sequence.
        /// </summary>
        private void DebugLogHelper(bool enableDebugging, string debugLogFilePath, string s)
        {
            if (!enableDebugging)
            {
                return;
            }
            File.AppendAllLines(debugLogFilePath, s.Yield());
        }

        /// <summary>
        /// Gives each compute pass its own output subfolder by creating it under the debug folder
        /// and pointing rshParams.OutputDirectory at it; with debugging off, OutputDirectory is
        /// left as it was.
        /// </summary>
        private void SetupReshaperDebugSubFolderHelper(NonMeasurableParameters rshParams, bool enableDebugging, string debugFolderPath, string name)
        {
            if (!enableDebugging)
            {
                return;
            }
            var subfolder = Path.Combine(debugFolderPath, name);
            // CreateDirectory does nothing if the folder already exists, so reusing a pass name
            // within one debug folder does not throw.
            Directory.CreateDirectory(subfolder);
            rshParams.OutputDirectory = subfolder;
        }
        #endregion Helpers

        /// <summary>
        /// Runs up to three circle computes. Pass 1 fits against the given nominal, pass 2 uses
        /// pass 1's circle as the nominal, and pass 3 (boundary points present) adds them as
        /// AdditionalData with pass 2's circle as nominal. Each later pass starts only after the
        /// previous one succeeded, and a failing later pass leaves the last successful result in
        /// place.
        /// </summary>
        private GeometryExtractionResult ExtractThinCircle(CancellationToken token,
                                                            belleLix.AutomotiveFeature.Circle.Hole.CAnm.Input rshInput,
                                                            NonMeasurableParameters rshParams,
                                                            List<NVector3> boundaryPoints,
                                                            List<NVector3f> boundaryPointDirections,
                                                            bool useBoundaryPoints,
                                                            string featureName)
        {
            // The result starts out holding the nominal circle with Successful = false, so a
            // failed or thrown extraction hands the nominal geometry back to the caller.
            var result = new GeometryExtractionResult
            {
                GeometryResult = new Circle(Operations.ConvertCircleFromReshaper(rshInput.NominalCircle)),
                Successful = false
            };

            // The boundary pass needs both the flag and a non-empty list; for example,
            // useBoundaryPoints true with an empty list skips it.
            var doBoundary = useBoundaryPoints && boundaryPoints.HasElements();
            // Starting from UnknownError keeps the exit check below failing unless a compute
            // actually succeeded; the finally block reads Output through null-conditional access
            // because it may be null.
            var rshResult = new belleLix.AutomotiveFeature.Circle.Hole.CAnm.Result { ExitCode = ExitCode.UnknownError };
            // Assigned only after a successful compute; the debug writer below reads it and is
            // called only after such an assignment.
            MFCircle winningReshaperCircle;
            try
            {
                // Writes the current winning circle as center, normal and radius to an
                // "output-ComputeN" file; GetValueOrDefault turns a missing normal into a zero
                // vector.
                void WriteReshaperDebugOutputForIteration(int iteration)
                {
                    var center = winningReshaperCircle.GetCenter();
                    var normal = winningReshaperCircle.GetNormalDir().GetValueOrDefault();
                    var radius = winningReshaperCircle.GetRadius();
                    File.WriteAllLines(System.IO.Path.Combine(debugFolderPath, $"output-Compute{iteration}-actual-circle.txt"),
                        new string[] {
                       "// name,x,y,z,i,j,k,r",
                       $"output-Compute{iteration}-actual-circle,{center.X},{center.Y},{center.Z},{normal.X},{normal.Y},{normal.Z},{radius}"
                        });
                }

                // Pass 1 writes its library debug output to the "Compute1" subfolder.
                SetupReshaperDebugSubFolderHelper(rshParams, enableDebugging, debugFolderPath, "Compute1");
                // per customer request, improve accuracy by running extraction more than once
                rshResult = MCAnm.Compute(rshInput, rshParams);
                DebugLogHelper(enableDebugging, debugLogFilePath, $"Compute1: belleLix.AutomotiveFeature.Circle.Hole.MCAnm.Compute returned {rshResult.ExitCode}");

                // Only a successful first pass leads to the refinement passes and to copying
                // MaxError and Rms; otherwise control goes straight to the failure check after the
                // finally block.
                if (rshResult.ExitCode == ExitCode.Success)
                {
                    winningReshaperCircle = new MFCircle(rshResult.Output.ComputedCircle);
                    if (enableDebugging) WriteReshaperDebugOutputForIteration(1);

                    // Feeds the measured fit back in as the nominal, so pass 2 searches around the
                    // pass 1 circle rather than the original design circle.
                    rshInput.NominalCircle = winningReshaperCircle;
                    SetupReshaperDebugSubFolderHelper(rshParams, enableDebugging, debugFolderPath, "Compute2-Compute1 result as Nominal");
                    var secondResult = MCAnm.Compute(rshInput, rshParams);
                    DebugLogHelper(enableDebugging, debugLogFilePath, $"Compute2: belleLix.AutomotiveFeature.Circle.Hole.MCAnm.Compute returned {secondResult.ExitCode}");


                    // On failure of pass 2, rshResult still holds pass 1's result, which is what
                    // gets reported.
                    if (secondResult.ExitCode == ExitCode.Success)
                    {
                        rshResult = secondResult;

                        winningReshaperCircle = new MFCircle(secondResult.Output.ComputedCircle);

                        if (enableDebugging) WriteReshaperDebugOutputForIteration(2);

                        if (doBoundary)
                        {
                            rshInput.NominalCircle = winningReshaperCircle;
                            // Converts the boundary points with their directions; this cloud goes
                            // only into the boundary pass.
                            var boundaryCloud = Operations.ConvertCloudToReshaper(boundaryPoints, boundaryPointDirections);
                            // Stores the boundary cloud on the shared parameter object, so
                            // rshParams still carries it as AdditionalData after this method
                            // returns.
                            rshParams.AdditionalData = boundaryCloud;
                            SetupReshaperDebugSubFolderHelper(rshParams, enableDebugging, debugFolderPath, "Compute3-Compute2 result as Nominal and boundary points");
                            secondResult = MCAnm.Compute(rshInput, rshParams);
                            if (enableDebugging)
                            {
                                File.AppendAllLines(debugLogFilePath, new[] { $"Compute3: belleLix.AutomotiveFeature.Circle.Hole.MCAnm.Compute returned {secondResult.ExitCode}" });
                            }

                            if (secondResult.ExitCode == ExitCode.Success)
                            {
                                rshResult = secondResult;
                                winningReshaperCircle = new MFCircle(secondResult.Output.ComputedCircle);
                                if (enableDebugging) WriteReshaperDebugOutputForIteration(3);
                            }
                        }
                    }
                    // Deviation and RMS come from whichever pass won, the last successful one.
                    result.MaxError = rshResult.Output.OptionalData.BestFitMaxDeviation;
                    result.Rms = rshResult.Output.OptionalData.BestFitRMS;
                }
            }
            catch (Exception e)
            {
                // The error is logged and the result holding the nominal circle is returned; the
                // finally block runs before that return and copies whatever ring-band and best-fit
                // points rshResult holds at that moment.
                logger.Error($"exception caught: {e.Message}, {e.StackTrace}", e);
                DebugLogHelper(enableDebugging, debugLogFilePath, $"exception caught: {e.Message}, {e.StackTrace}");
                return result;
            }
            finally
            {
                (result.RingBandPoints, result.RingBandDirections) = Operations.ConvertCloudFromReshaper(rshResult.Output?.OptionalData?.RingBand);
                (result.BestFitPoints, result.BestFitDirections) = Operations.ConvertCloudFromReshaper(rshResult.Output?.OptionalData?.BestFitPoint);
            }

#pragma warning disable CA1508 // result-ignoring can become non-null due to interop call
            // Reached only without an exception; a failed first pass logs its exit code and
            // returns the nominal circle with Successful = false and no MaxError or Rms set.
            if (rshResult.ExitCode != ExitCode.Success)
#pragma warning restore CA1508
            {
                logger.Error($"extraction failed, {rshResult.ExitCode}");
                return result;
            }

            // Success replaces the nominal geometry with the converted circle from the winning
            // pass.
            result.GeometryResult = Operations.ConvertCircleFromReshaper(rshResult.Output.ComputedCircle);
            result.Successful = true;
            return result;
        }

        /// <summary>
        /// Runs one round-slot compute against the given nominal and, if that succeeds and boundary
        /// points are present, one more with its result as nominal and the boundary cloud as
        /// AdditionalData. Unlike the circle routine, there is no refinement pass without boundary
        /// points.
        /// </summary>
        private GeometryExtractionResult ExtractThinRoundSlot(CancellationToken token,
                                                            belleLix.AutomotiveFeature.RoundSlot.Hole.DGnm.Input rshInput,
                                                            NonMeasurableParameters rshParams,
                                                            List<NVector3> boundaryPoints,
                                                            List<NVector3f> boundaryPointDirections,
                                                            bool useBoundaryPoints,
                                                            string featureName)
        {
            // Starts with the nominal slot and Successful = false, so every failure path returns
            // the nominal slot.
            var result = new GeometryExtractionResult
            {
                GeometryResult = new Slot(Operations.ConvertSlotFromReshaper(rshInput.NominalRoundSlot)),
                Successful = false
            };

            var doBoundary = useBoundaryPoints && boundaryPoints.HasElements();
            var rshResult = new belleLix.AutomotiveFeature.RoundSlot.Hole.DGnm.Result { ExitCode = ExitCode.UnknownError };
            // Holds the latest successful slot, read by the debug writer to record center,
            // rotation, width and length.
            MFRoundSlot winningSlot;
            try
            {
                void WriteReshaperDebugOutputForIteration(int iteration)
                {
                    // The slot's matrix is converted into a transform so that its translation and
                    // rotation can be written in the same column layout as the nominal slot file.
                    var transform = Operations.ConvertMatrixFromReshaper(winningSlot.GetMatrix());
                    var center = transform.GetTranslation();
                    var rotation = transform.GetRotation();
                    File.WriteAllLines(System.IO.Path.Combine(debugFolderPath, $"output-Compute{iteration}-actual-slot.txt"),
                        new string[] {
                        "// name,x,y,z,rx,ry,rz,width,length,type",
                        $"output-Compute{iteration}-actual-slot,{center.x},{center.y},{center.z},{rotation.rX},{rotation.rY},{rotation.rZ},{winningSlot.GetWidth()},{winningSlot.GetLength()},Round"
                        });
                }

                SetupReshaperDebugSubFolderHelper(rshParams, enableDebugging, debugFolderPath, "Compute1");
                rshResult = belleLix.AutomotiveFeature.RoundSlot.Hole.MDGnm.Compute(rshInput, rshParams);
                DebugLogHelper(enableDebugging, debugLogFilePath, $"Compute1: belleLix.AutomotiveFeature.RoundSlot.Hole.MDGnm.Compute returned {rshResult.ExitCode}");
                // Without a successful first compute, the boundary pass and the MaxError and Rms
                // copy are all skipped.
                if (rshResult.ExitCode == ExitCode.Success)
                {
                    winningSlot = new MFRoundSlot(rshResult.Output.ComputedRoundSlot);
                    if (enableDebugging) WriteReshaperDebugOutputForIteration(1);

                    if (doBoundary)
                    {
                        // Swaps the first result in as the nominal, so the boundary pass refines
                        // it rather than the original design slot.
                        rshInput.NominalRoundSlot = winningSlot;
                        var boundaryCloud = Operations.ConvertCloudToReshaper(boundaryPoints, boundaryPointDirections);
                        // The boundary cloud stays on rshParams after this call, as in the circle
                        // routine.
                        rshParams.AdditionalData = boundaryCloud;
                        SetupReshaperDebugSubFolderHelper(rshParams, enableDebugging, debugFolderPath, "Compute2 - Compute1 result as Nominal and boundary points");
                        var rshFinalResult = belleLix.AutomotiveFeature.RoundSlot.Hole.MDGnm.Compute(rshInput, rshParams);
                        DebugLogHelper(enableDebugging, debugLogFilePath, $"Compute2: belleLix.AutomotiveFeature.RoundSlot.Hole.MDGnm.Compute returned {rshFinalResult.ExitCode}");

                        // A failed boundary pass keeps the first pass's result as the reported
                        // one.
                        if (rshFinalResult.ExitCode == ExitCode.Success)
                        {
                            rshResult = rshFinalResult;
                            winningSlot = new MFRoundSlot(rshFinalResult.Output.ComputedRoundSlot);
                            if (enableDebugging) WriteReshaperDebugOutputForIteration(2);
                        }
                    }

                    // Deviation and RMS come from the last successful pass.
                    result.MaxError = rshResult.Output.OptionalData.BestFitMaxDeviation;
                    result.Rms = rshResult.Output.OptionalData.BestFitRMS;
                }
            }
            catch (Exception e)
            {
                // On an exception, the nominal slot is returned unsuccessful; the finally block
                // still copies ring-band and best-fit points from rshResult.
                logger.Error($"exception caught: {e.Message}, {e.StackTrace}", e);
                DebugLogHelper(enableDebugging, debugLogFilePath, $"exception caught: {e.Message}, {e.StackTrace}");
                return result;
            }
            finally
            {
                (result.RingBandPoints, result.RingBandDirections) = Operations.ConvertCloudFromReshaper(rshResult.Output?.OptionalData?.RingBand);
                (result.BestFitPoints, result.BestFitDirections) = Operations.ConvertCloudFromReshaper(rshResult.Output?.OptionalData?.BestFitPoint);
            }

#pragma warning disable CA1508 // result-ignoring can become non-null due to interop call
            // A non-successful exit code at this point means the first compute failed, since a
            // later failure never overwrites rshResult.
            if (rshResult.ExitCode != ExitCode.Success)
#pragma warning restore CA1508
            {
                logger.Error($"extraction failed, {rshResult.ExitCode}");
                return result;
            }

            // Success replaces the nominal with the converted round slot from the winning pass.
            var extractedSlot = Operations.ConvertSlotFromReshaper(rshResult.Output.ComputedRoundSlot);
            result.GeometryResult = extractedSlot;
            result.Successful = true;
            return result;
        }

        /// <summary>
        /// Same two-pass flow as the round-slot routine, using the square-slot input, compute and
        /// result types; its debug files record the type as Square.
        /// </summary>
        private GeometryExtractionResult ExtractThinSquareSlot(CancellationToken token,
                                                            belleLix.AutomotiveFeature.SquareSlot.EGnm.Input rshInput,
                                                            NonMeasurableParameters rshParams,
                                                            List<NVector3> boundaryPoints,
                                                            List<NVector3f> boundaryPointDirections,
                                                            bool useBoundaryPoints,
                                                            string featureName)
        {
            // Starts with the nominal square slot and Successful = false, so failures return the
            // nominal geometry.
            var result = new GeometryExtractionResult
            {
                GeometryResult = new Slot(Operations.ConvertSlotFromReshaper(rshInput.NominalSquareSlot)),
                Successful = false
            };

            var doBoundary = useBoundaryPoints && boundaryPoints.HasElements();
            var rshResult = new belleLix.AutomotiveFeature.SquareSlot.EGnm.Result { ExitCode = ExitCode.UnknownError };
            MFSquareSlot winningSlot;
            try
            {
                void WriteReshaperSquareSlotDebugOutput(int iteration)
                {
                    var transform = Operations.ConvertMatrixFromReshaper(winningSlot.GetMatrix());
                    var center = transform.GetTranslation();
                    var rotation = transform.GetRotation();
                    File.WriteAllLines(System.IO.Path.Combine(debugFolderPath, $"output-Compute{iteration}-actual-slot.txt"),
                        new string[] {
                                "// name,x,y,z,rx,ry,rz,width,length,type",
                                $"output-Compute{iteration}-actual-slot,{center.x},{center.y},{center.z},{rotation.rX},{rotation.rY},{rotation.rZ},{winningSlot.GetWidth()},{winningSlot.GetLength()},Square"
                        });
                }

                SetupReshaperDebugSubFolderHelper(rshParams, enableDebugging, debugFolderPath, "Compute1");
                rshResult = belleLix.AutomotiveFeature.SquareSlot.MEGnm.Compute(rshInput, rshParams);
                DebugLogHelper(enableDebugging, debugLogFilePath, $"Compute1: belleLix.AutomotiveFeature.SquareSlot.MEGnm.Compute returned {rshResult.ExitCode}");
                // Only a successful first compute enables the boundary pass and the copy of
                // deviation and RMS.
                if (rshResult.ExitCode == ExitCode.Success)
                {
                    winningSlot = new MFSquareSlot(rshResult.Output.ComputedSquareSlot);
                    if (enableDebugging) WriteReshaperSquareSlotDebugOutput(1);

                    if (doBoundary)
                    {
                        // The first result becomes the nominal for the boundary pass, and the
                        // boundary cloud is stored on the shared params.
                        rshInput.NominalSquareSlot = winningSlot;
                        var boundaryCloud = Operations.ConvertCloudToReshaper(boundaryPoints, boundaryPointDirections);
                        rshParams.AdditionalData = boundaryCloud;
                        SetupReshaperDebugSubFolderHelper(rshParams, enableDebugging, debugFolderPath, "Compute2 - Compute1 result as Nominal and boundary points");
                        var rshFinalResult = belleLix.AutomotiveFeature.SquareSlot.MEGnm.Compute(rshInput, rshParams);
                        DebugLogHelper(enableDebugging, debugLogFilePath, $"Compute2: belleLix.AutomotiveFeature.SquareSlot.MEGnm.Compute returned {rshFinalResult.ExitCode}");

                        // A failed boundary pass leaves the first result as the reported one.
                        if (rshFinalResult.ExitCode == ExitCode.Success)
                        {
                            rshResult = rshFinalResult;
                            winningSlot = new MFSquareSlot(rshFinalResult.Output.ComputedSquareSlot);
                            if (enableDebugging) WriteReshaperSquareSlotDebugOutput(2);
                        }
                    }

                    result.MaxError = rshResult.Output.OptionalData.BestFitMaxDeviation;
                    result.Rms = rshResult.Output.OptionalData.BestFitRMS;
                }
            }
            catch (Exception e)
            {
                // The exception path returns the nominal slot unsuccessful, after the finally
                // block copies ring-band and best-fit points.
                logger.Error($"exception caught: {e.Message}, {e.StackTrace}", e);
                DebugLogHelper(enableDebugging, debugLogFilePath, $"exception caught: {e.Message}, {e.StackTrace}");
                return result;
            }
            finally
            {
                (result.RingBandPoints, result.RingBandDirections) = Operations.ConvertCloudFromReshaper(rshResult.Output?.OptionalData?.RingBand);
                (result.BestFitPoints, result.BestFitDirections) = Operations.ConvertCloudFromReshaper(rshResult.Output?.OptionalData?.BestFitPoint);
            }

#pragma warning disable CA1508 // result-ignoring can become non-null due to interop call
            if (rshResult.ExitCode != ExitCode.Success)
#pragma warning restore CA1508
            {
                logger.Error($"extraction failed, {rshResult.ExitCode}");
                return result;
            }

            // Success replaces the nominal with the converted square slot from the winning pass.
            var extractedSlot = Operations.ConvertSlotFromReshaper(rshResult.Output.ComputedSquareSlot);
            result.GeometryResult = extractedSlot;
            result.Successful = true;
            return result;
        }


        /// <summary>
        /// Extracts a plane around a seed point from a mesh within the given tolerance and returns
        /// it as a BoundedPlane bounded by the close points that the library returns. A failure or
        /// an empty mesh yields an empty BoundedPlane with Successful = false.
        /// </summary>
        public GeometryExtractionResult ExtractPlaneFromMesh(NMesh measuredMesh, NVector3 seedPoint, double tolerance)
        {
            var validationResult = new GeometryExtractionResult
            {
                GeometryResult = new BoundedPlane(),
                Successful = false
            };

            var poly = Operations.ConvertNMeshToPoly(measuredMesh);
            var mesh = new MMesh(poly);

            try
            {
                // An empty mesh returns before the library call; the finally block still disposes
                // the converted mesh objects.
                if (measuredMesh.Vertices.Count == 0)
                {
                    return validationResult;
                }

                var seed = new MGPointT<double>(seedPoint.x, seedPoint.y, seedPoint.z);

                // FillCloseCloud is set so that Output.CloseCloud is filled, and its points become
                // the plane's bounding points below.
                var reshaperExtractionResult = belleLix.Algo.Extraction.MExtractPlaneFromMesh.Compute(new belleLix.Algo.Extraction.ExtractPlaneFromMesh.Input
                {
                    Mesh = mesh,
                    SeedPoint = seed,
                    ExtractionTolerance = tolerance,
                    FillCloseCloud = true
                });

                if (reshaperExtractionResult.ExitCode == belleLix.Algo.Extraction.ExtractPlaneFromMesh.ExitCode.Success)
                {
                    var extractedPlane = Operations.ConvertPlaneFromReshaper(reshaperExtractionResult.Output.Plane);
                    var planePoints = new List<NVector3>();
                    var closeCloud = reshaperExtractionResult.Output.CloseCloud;
                    // Each close-cloud point is copied into a managed list before the close cloud
                    // is disposed.
                    for (uint i = 0; i < (uint)closeCloud.GetPointCount(); ++i)
                    {
                        MGPointT<double> pt = closeCloud.GetPoint(i);
                        planePoints.Add(new NVector3(pt.X, pt.Y, pt.Z));
                    }
                    closeCloud.Dispose();

                    var boundedPlane = new BoundedPlane(extractedPlane);
                    boundedPlane.SetBoundingPoints(planePoints, true);
                    validationResult.GeometryResult = boundedPlane;
                    validationResult.Successful = true;
                    // MaxError takes the worst point distance and Rms takes the library's standard
                    // deviation.
                    validationResult.MaxError = reshaperExtractionResult.Output.WorstPointDistance;
                    validationResult.Rms = reshaperExtractionResult.Output.StandardDeviation;
                }
            }
            finally
            {
                mesh.Dispose();
                poly.Dispose();
            }

            return validationResult;
        }

        /// <summary>
        /// Fits a sphere to the mesh starting from one or more seed points; the token feeds the
        /// library's progress object. A failure returns an empty Sphere with Successful = false.
        /// </summary>
        public GeometryExtractionResult ExtractSphereFromMesh(NMesh measuredMesh, IList<NVector3> seedPoints, double tolerance, CancellationToken cancel = default)
        {
            var validationResult = new GeometryExtractionResult
            {
                GeometryResult = new Sphere(),
                Successful = false
            };

            var poly = Operations.ConvertNMeshToPoly(measuredMesh);
            var mesh = new MMesh(poly);

            try
            {
                // Seed points are copied into a library point array of the same length and order.
                var reshaperSeeds = new MGPointT<double>[seedPoints.Count];
                for (int i = 0; i < seedPoints.Count; ++i)
                {
                    var seed = seedPoints[i];
                    reshaperSeeds[i] = new MGPointT<double>(seed.x, seed.y, seed.z);
                }

                var reshaperExtractionResult = belleLix.Algo.Extraction.MExtractSphereFromMesh.Compute(new belleLix.Algo.Extraction.ExtractSphereFromMesh.Input
                {
                    Mesh = mesh,
                    SeedPoints = reshaperSeeds,
                    Tolerance = tolerance,
                    ProgressBar = new RSProgressCancelHandler(cancel).GetThermometer()
                });

                if (reshaperExtractionResult.ExitCode == belleLix.Algo.Extraction.ExtractSphereFromMesh.ExitCode.Success)
                {
                    validationResult.GeometryResult = Operations.ConvertSphereFromReshaper(reshaperExtractionResult.Output.Sphere);
                    // The library sphere is disposed only after the conversion has produced the
                    // result geometry from it.
                    reshaperExtractionResult.Output.Sphere.Dispose();

                    validationResult.Successful = true;
                    validationResult.MaxError = reshaperExtractionResult.Output.DistanceWorstPoint;
                    validationResult.Rms = reshaperExtractionResult.Output.StandardDeviation;
                }
                // The extracted cloud is disposed on both the success and the failure path, since
                // this line is outside the success branch.
                reshaperExtractionResult.Output.ExtractedCloud.Dispose();
            }
            finally
            {
                poly.Dispose();
                mesh.Dispose();
            }

            return validationResult;
        }

        /// <summary>
        /// Cylinder counterpart of the sphere method; the token is also passed to the mesh
        /// conversion.
        /// </summary>
        public GeometryExtractionResult ExtractCylinderFromMesh(NMesh measuredMesh, IList<NVector3> seedPoints, double tolerance, CancellationToken cancel = default)
        {
            var validationResult = new GeometryExtractionResult
            {
                GeometryResult = new Cylinder(),
                Successful = false
            };

            var poly = Operations.ConvertNMeshToPoly(measuredMesh, cancel);
            var mesh = new MMesh(poly);

            try
            {
                var reshaperSeeds = new MGPointT<double>[seedPoints.Count];
                for (int i = 0; i < seedPoints.Count; ++i)
                {
                    var seed = seedPoints[i];
                    reshaperSeeds[i] = new MGPointT<double>(seed.x, seed.y, seed.z);
                }

                var reshaperExtractionResult = belleLix.Algo.Extraction.MExtractCylinderFromMesh.Compute(
                    new belleLix.Algo.Extraction.ExtractCylinderFromMesh.Input
                    {
                        Mesh = mesh,
                        SeedPoints = reshaperSeeds,
                        Tolerance = tolerance,
                        ProgressBar = new RSProgressCancelHandler(cancel).GetThermometer()
                    });

                if (reshaperExtractionResult.ExitCode == belleLix.Algo.Extraction.ExtractCylinderFromMesh.ExitCode.Success)
                {
                    // On success, the library cylinder is converted and then disposed; MaxError
                    // takes the worst point distance and Rms the standard deviation.
                    validationResult.Successful = true;
                    validationResult.GeometryResult = Operations.ConvertCylinderFromReshaper(reshaperExtractionResult.Output.ExtractedCylinder);
                    reshaperExtractionResult.Output.ExtractedCylinder.Dispose();
                    validationResult.MaxError = reshaperExtractionResult.Output.DistWorstPoint;
                    validationResult.Rms = reshaperExtractionResult.Output.StandardDeviation;
                }
                // The extracted cloud and CylinderMulti outputs are disposed whether or not the
                // fit succeeded.
                reshaperExtractionResult.Output.ExtractedCloud.Dispose();
                reshaperExtractionResult.Output.CylinderMulti.Dispose();
            }
            finally
            {
                poly.Dispose();
                mesh.Dispose();
            }

            return validationResult;
        }

        /// <summary>
        /// Fits a plane from a single seed point within planeTolerance, reduces the library's
        /// close-point cloud to numPointsToRepresent points, and uses those points as the plane's
        /// bounds. Fewer than 3 points, an exception, a non-zero return or a failed reduction each
        /// return an empty BoundedPlane with Successful = false.
        /// </summary>
        public GeometryExtractionResult ExtractPlaneFromCloud(CancellationToken token, List<NVector3> pointCloud, NVector3 seedPoint, double planeTolerance, int numPointsToRepresent, Plane guess)
        {


            LocalCancelTokenExtract = token;
            logger.Trace("(RSH) ExtractPlaneFromCloud()  BEGIN");
            var swatch = Stopwatch.StartNew();

            var plane = new BoundedPlane();
            var validationResult = new GeometryExtractionResult
            {
                GeometryResult = plane,
                Successful = false
            };


            // Three points is the least that can define a plane, so smaller or null input returns
            // immediately.
            if (pointCloud == null || (pointCloud.Count < 3))
            {
                return validationResult;
            }

            // Converts the managed points into the library's cloud type, which provides
            // ExtractPlane.
            var cloud = Operations.ConvertCloudToReshaper(pointCloud).Convert();

            logger.Trace($"(RSH) ExtractPlaneFromCloud() Sample Cloud Constructed  duration = {swatch.Elapsed}");
            swatch.Restart();

            var seed = new MGPointT<double>(seedPoint.x, seedPoint.y, seedPoint.z);

            var arrayOfPoints = new MGPointT<double>[] { seed };
            MGPointT<double> planeOrigin = default;
            MGVectorT<double> planeNormal = default;
            var closeCloud = new MPointCloud();
            double WorstPointDistanceToPlane1 = 0;
            double StandardDeviation1 = 0;
            string filenameDebug = null;

            // Starts non-zero so that only an actual zero return from ExtractPlane counts as
            // success.
            long ret = 99;

            IMGCloud planeCloud;

            try
            {
                ResetProgressExtract("Plane Extract");

                // Origin, normal, worst distance and standard deviation come back through ref
                // arguments, and the points close to the plane are written into closeCloud; the
                // progress delegate can abort the call through LocalCancelTokenExtract.
                ret = cloud.ExtractPlane(planeTolerance, arrayOfPoints, 0, ref planeOrigin, ref planeNormal, ref WorstPointDistanceToPlane1, ref StandardDeviation1, closeCloud, null, ExtractProgressCallback, out filenameDebug, null);
            }
            catch (Exception ex)
            {
                logger.Error($"CAUGHT: ExtractPlaneFromCloud: {ex} ");
                return validationResult;
            }

            // A non-zero return code is treated as failure.
            if (ret != 0)
            {
                return validationResult;
            }

            swatch.Restart();
            // The close cloud is converted to the type that supports Reduce, and the original is
            // disposed right after; the finally block disposes the converted cloud on every exit.
            planeCloud = closeCloud.Convert();
            try
            {
                closeCloud.Dispose();
                try
                {
                    // Thins the close cloud to the requested count so the bounding outline does
                    // not carry every close point.
                    planeCloud.Reduce((uint)numPointsToRepresent, null);
                }
                catch (Exception ex)
                {
                    logger.Error($"planeCloud.Reduce - exception caught: {ex}");
                    return validationResult;
                }

                swatch.Restart();

                validationResult.MaxError = WorstPointDistanceToPlane1;
                // The normal is normalized before it is set as the frame's Z axis; the origin is
                // used as returned.
                var pnormal = new NVector3(planeNormal.X, planeNormal.Y, planeNormal.Z).Normalize();
                var porigin = new NVector3(planeOrigin.X, planeOrigin.Y, planeOrigin.Z);
                plane.Frame.SetOriginAndZAxis(porigin, pnormal);

                var planePoints = new List<NVector3>();
                IMGCloudExt cloudExt = new MGCloudExt((MGCloud)planeCloud);
                // Points are read through the extended-cloud wrapper, which provides GetPoint by
                // index, and copied into the bounding list.
                for (uint i = 0; i < planeCloud.GetNumber(); ++i)
                {
                    MGPointT<double> pt = cloudExt.GetPoint(i);
                    planePoints.Add(new NVector3(pt.X, pt.Y, pt.Z));
                }

                plane.SetBoundingPoints(planePoints);
                swatch.Restart();
                validationResult.Successful = true;
                logger.Trace($"(RSH) ExtractPlaneFromCloud() Fit duration = {swatch.Elapsed}");

                return validationResult;
            }
            finally
            {
                planeCloud?.Dispose();
            }
        }

        /// <summary>
        /// Fits a sphere from a single seed point within sphereTolerance, starting from the guess
        /// when one is given. Fewer than 3 points, an exception or a non-zero return give an empty
        /// Sphere with Successful = false.
        /// </summary>
        public GeometryExtractionResult ExtractSphereFromCloud(CancellationToken token, List<NVector3> pointCloud, NVector3 seedPoint, double sphereTolerance, Sphere guess)
        {


            LocalCancelTokenExtract = token;
            logger.Trace("(RSH) ExtractSphereFromCloud()  BEGIN");
            var swatch = Stopwatch.StartNew();

            var sphere = new Sphere();
            var validationResult = new GeometryExtractionResult
            {
                GeometryResult = sphere,
                Successful = false
            };


            if (pointCloud == null || (pointCloud.Count < 3))
            {
                return validationResult;
            }

            var cloud = Operations.ConvertCloudToReshaper(pointCloud).Convert();

            logger.Trace($"(RSH) ExtractSphereFromCloud() Sample Cloud Constructed  duration = {swatch.Elapsed}");
            swatch.Restart();

            var seed = new MGPointT<double>(seedPoint.x, seedPoint.y, seedPoint.z);

            var arrayOfPoints = new MGPointT<double>[] { seed };
            // The initial center and radius travel into ExtractSphere by ref; without a guess they
            // start as a default point and radius 1.
            MGPointT<double> sphereCenter = default;
            double sphereRadius = 1;
            if (guess != null)
            {
                // With a guess, its frame translation and radius replace those starting values
                // before the fit.
                var spherecenter = guess.Frame.GetTranslation();
                float guessRadius = (float)guess.Radius;
                sphereCenter = new MGPointT<double>(spherecenter.x, spherecenter.y, spherecenter.z);
                sphereRadius = guessRadius;
            }


            var closeCloud = new MPointCloud();
            double WorstPointDistanceToPlane1 = 0;
            double StandardDeviation1 = 0;

            long ret = 99;


            try
            {
                ResetProgressExtract("Sphere Extract");

                // The library takes the tolerance as a float and fills closeCloud, which is not
                // used and is disposed right after a call that does not throw.
                ret = cloud.ExtractSphere((float)sphereTolerance, arrayOfPoints, 0, ref sphereCenter, ref sphereRadius, ref WorstPointDistanceToPlane1, ref StandardDeviation1, closeCloud, null, ExtractProgressCallback, null);
                closeCloud.Dispose();
            }
            catch (Exception ex)
            {
                logger.Error($"CAUGHT: ExtractSphereFromCloud: {ex} ");
                return validationResult;
            }

            if (ret != 0)
            {
                return validationResult;
            }

            swatch.Restart();


            // The fitted center and radius come from the ref outputs; MaxError takes the worst
            // point distance.
            validationResult.MaxError = WorstPointDistanceToPlane1;
            var spherecent = new NVector3(sphereCenter.X, sphereCenter.Y, sphereCenter.Z);
            sphere.SetOrigin(spherecent);
            sphere.Radius = sphereRadius;
            validationResult.Successful = true;
            logger.Trace($"(RSH) ExtractSphereFromCloud() Fit duration = {swatch.Elapsed}");

            return validationResult;
        }



        /// <summary>
        /// Fits a cylinder from a single seed point; null input, fewer than 4 points, a non-success
        /// exit code or an exception each return an empty Cylinder with Successful = false.
        /// </summary>
        public GeometryExtractionResult ExtractCylinderFromCloud(CancellationToken token, List<NVector3> pointCloud, NVector3 seedPoint, double cylinderTolerance, Cylinder guess)
        {


            LocalCancelTokenExtract = token;
            logger.Trace("(RSH) ExtractCylinderFromCloud()  BEGIN");
            var swatch = Stopwatch.StartNew();

            var cylinder = new Cylinder();
            var validationResult = new GeometryExtractionResult
            {
                GeometryResult = cylinder,
                Successful = false
            };


            if (pointCloud == null)
            {
                return validationResult;
            }

            if ((pointCloud.Count < 4))
            {
                return validationResult;
            }

            var cloud = Operations.ConvertCloudToReshaper(pointCloud).Convert();

            logger.Trace($"(RSH) ExtractCylinderFromCloud() Sample Cloud Constructed  duration = {swatch.Elapsed}");
            swatch.Restart();

            var seed = new MGPointT<double>(seedPoint.x, seedPoint.y, seedPoint.z);

            var arrayOfPoints = new MGPointT<double>[] { seed };


            belleLix.Algo.Extraction.ExtractCylinderFromCloud.Result reshaperExtractionResult = default;

            try
            {
                ResetProgressExtract("Cylinder Extract");
                // No radius, center or direction is forced, so the fit is driven by the seed and
                // the tolerance alone; progress and cancellation go through
                // ExtractProgressCallback.
                var input = new belleLix.Algo.Extraction.ExtractCylinderFromCloud.Input
                {
                    Cloud = new MPointCloud(cloud),
                    SeedPoints = arrayOfPoints,
                    ExtractionTolerance = cylinderTolerance,
                    FillCloseCloud = true,
                    FillFarCloud = true,
                    ProgressBar = ExtractProgressCallback,
                    GenerateProfile = false,
                    ForcedRadius = null,
                    ForcedCenter = null,
                    ForcedDirection = null,
                    ForcedRadiusForInitializationOnly = false,
                    ForcedCenterForInitializationOnly = false,
                    ForcedDirectionForInitializationOnly = false,
                };
                reshaperExtractionResult = belleLix.Algo.Extraction.MExtractCylinderFromCloud.Compute(input);
                if (reshaperExtractionResult.ExitCode != belleLix.Algo.Extraction.ExtractCylinderFromCloud.ExitCode.Success)
                {

                    return validationResult;
                }
            }
            catch (Exception ex)
            {
                logger.Error($"CAUGHT: ExtractSphereFromCloud: {ex} ");
                return validationResult;
            }

            swatch.Restart();


            // MaxError takes the worst point distance; the axis ends and radius are read from the
            // library cylinder.
            validationResult.MaxError = reshaperExtractionResult.Output.WorstPointDistance;
            var baseCenter = reshaperExtractionResult.Output.Cylinder.GetBaseCenter();
            var topCenter = reshaperExtractionResult.Output.Cylinder.GetTopCenter();
            var radius = reshaperExtractionResult.Output.Cylinder.GetRadius();

            var basecenter = new NVector3(baseCenter.X, baseCenter.Y, baseCenter.Z);
            // Squared distances are enough here because only the comparison between the two ends
            // matters.
            var deltabottom = basecenter.SquaredDistance(ref seedPoint);

            var topcenter = new NVector3(topCenter.X, topCenter.Y, topCenter.Z);
            var deltatop = topcenter.SquaredDistance(ref seedPoint);

            // The end farther from the seed is passed first: a base at squared distance 25 and a
            // top at 4 give SetEndPoints(base, top); on a tie the top goes first.
            if (deltabottom > deltatop)
            {
                cylinder.SetEndPoints(basecenter, topcenter);
            }
            else
            {
                cylinder.SetEndPoints(topcenter, basecenter);
            }

            cylinder.Radius = radius;
            validationResult.Successful = true;
            logger.Trace($"(RSH) ExtractSphereFromCloud() Fit duration = {swatch.Elapsed}");

            return validationResult;
        }


        /// <summary>
        /// Fits a plane around the seed, meshes its close points in 2D along the plane normal,
        /// takes every free contour of that mesh, and fits and qualifies a circle per contour. The
        /// list holds the plane entry at index 0 followed by passing circles; null signals too few
        /// points or a failure in the plane, mesh or contour stage.
        /// </summary>
        public List<GeometryExtractionResult> ExtractCirclesFromCloudPlane(CancellationToken token, List<NVector3> pointCloud, NVector3 seedPoint, double PlaneTolerance)
        {


            LocalCancelTokenExtract = token;
            logger.Trace("(RSH) ExtractFeaturesFromCloud()  BEGIN");

            var swatch = Stopwatch.StartNew();

            var validationList = new List<GeometryExtractionResult>();

            var plane = new BoundedPlane();
            var validationResult = new GeometryExtractionResult
            {
                GeometryResult = plane,
                Successful = false
            };


            if (pointCloud == null || (pointCloud.Count < 3))
            {
                // Unlike the single-feature methods, failures here return null rather than an
                // unsuccessful result.
                return null;
            }

            var cloud = Operations.ConvertCloudToReshaper(pointCloud).Convert();

            swatch.Restart();

            var seed = new MGPointT<double>(seedPoint.x, seedPoint.y, seedPoint.z);

            var arrayOfPoints = new MGPointT<double>[] { seed };
            MGPointT<double> planeOrigin = default;
            MGVectorT<double> planeNormal = default;
            var closeCloud = new MPointCloud();
            double WorstPointDistanceToPlane1 = 0;
            double StandardDeviation1 = 0;

            long ret;
            string filenameDebug = null;
            try
            {
                ResetProgressExtract("Plane Extract for Circles");

                ret = cloud.ExtractPlane(PlaneTolerance, arrayOfPoints, 0, ref planeOrigin, ref planeNormal, ref WorstPointDistanceToPlane1, ref StandardDeviation1, closeCloud, null, ExtractProgressCallback, out filenameDebug, null);
            }
            catch (Exception ex)
            {
                logger.Error($"CAUGHT: ExtractFeaturesFromCloud: {ex} ");
                return null;
            }

            if (ret != 0)
            {
                return null;
            }

            // Index 0 is an empty BoundedPlane marked successful; the fitted origin and normal are
            // used only for meshing and projection, not stored in it.
            validationResult.Successful = true;
            validationList.Add(validationResult);



            List<IMGMultiLine> contours;
            var planeCloud = closeCloud.Convert();
            try
            {
                closeCloud.Dispose();
                try
                {
                    ResetProgressExtract("Mesh Formation for Circles");

                    // The meshing tolerance is 1% of the plane tolerance; a tolerance of 0.5 gives
                    // 0.005.
                    IMGPolyhedron meshPoly = new MGPolyhedronStatic().MeshIn2DWithDirection(planeCloud, planeNormal, (float)PlaneTolerance * 0.01f, ExtractProgressCallback);

                    // Free contours are the open boundary edges of the 2D mesh; each one becomes a
                    // circle candidate.
                    IList<IMMultiline> contourLines = belleLix.Algo.Extraction.MExtractMeshAllFreeContour.Compute(new belleLix.Algo.Extraction.ExtractMeshAllFreeContour.Input
                    {
                        Mesh = new MMesh(meshPoly)
                    }).Output.Multilines;

                    // Contours are converted into the multiline type that
                    // GetAndQualifyCircleFromContour takes.
                    contours = contourLines.Select(ml => ml.Convert()).ToList();
                }
                catch (Exception ex)
                {
                    logger.Error($"CAUGHT: ExtractFeaturesFromCloud: {ex} ");
                    return null;
                }

                int max = contours.Count;
                for (int i = 0; i < max; ++i)
                {
                    // A null result (fit threw) and an unsuccessful one (failed thresholds) are
                    // both skipped.
                    var contourResult = GetAndQualifyCircleFromContour(contours[i], planeOrigin, planeNormal);

                    if (contourResult != null && contourResult.Successful)
                    {
                        // The first passing circle goes to index 1. A later one is compared only
                        // with the current index-1 entry, using center-to-seed distance minus its
                        // GetSize value: a current entry 10 from the seed with size 3 scores 7,
                        // and a new one 5 away with size 2 scores 3, so the new one is inserted at
                        // index 1.
                        if (validationList.Count == 1)
                        {
                            validationList.Add(contourResult);
                        }
                        else if (validationList.Count > 1)
                        {
                            var cCenter = contourResult.GeometryResult.GetOrigin();
                            var cDist = contourResult.GeometryResult.GetSize();
                            var tCenter = validationList[1].GeometryResult.GetOrigin();
                            var tDist = validationList[1].GeometryResult.GetSize();

                            var cDistToSeed = seedPoint.Distance(ref cCenter);
                            var tDistToSeed = seedPoint.Distance(ref tCenter);
                            var cLenght2seed = cDistToSeed - cDist;
                            var tLenght2seed = tDistToSeed - tDist;

                            if (cLenght2seed < tLenght2seed && cLenght2seed != null && tLenght2seed != null)
                            {
                                validationList.Insert(1, contourResult);
                            }
                            else
                            {
                                validationList.Add(contourResult);
                            }
                        }
                    }
                }

                return validationList;
            }
            finally
            {
                planeCloud?.Dispose();
            }
        }

        /// <summary>
        /// Projects the contour onto the plane given by the point and normal, collects its points
        /// into a cloud, fits a best circle and checks its quality. Returns null if the fit throws,
        /// otherwise a circle result whose Successful flag reports the quality check.
        /// </summary>
        public GeometryExtractionResult GetAndQualifyCircleFromContour(IMGMultiLine ContourLine, MGPointT<double> ProjectionPoint, MGVectorT<double> ProjectionPlaneNormal)
        {

            IMMultiline multiline = new MMultiline(ContourLine);
            var Input = new belleLix.Algo.Projection.ProjectMultilineOnPlane.Input();
            var InOut = new belleLix.Algo.Projection.ProjectMultilineOnPlane.InOut();
            Input.Plane = new MFPlane(ProjectionPoint, ProjectionPlaneNormal);
            InOut.MultilineToProject = multiline;

            // The projection works on the multiline object passed as MultilineToProject, and the
            // loop below reads its points from that same object.
            belleLix.Algo.Projection.MProjectMultilineOnPlane.Compute(Input, InOut);

            MGCloud cloudTemp = new MGCloud();
            for (uint j = 0; j < multiline.GetPointCount(); j++)
            {


                cloudTemp.AddPointInMemory(multiline.GetPoint(j));
            }

            {
                // Zero and default values are passed in as the starting state for the by-ref
                // circle fit.
                uint ioMinArchLength = 0;
                MGPointT<double> ioCircleCenter = default;
                MGVectorT<double> ioCircleNormal = default;
                double ioRadius = 0;
                uint iMethodToBalanceWeight = 0;
                double oWorstPointDistanceToCircle = 0.0;
                double oStandardDeviation = 0.0;

                try
                {
                    ResetProgressExtract("Circle From Extracted Points");

                    // The best circle fit returns center, normal and radius together with the
                    // worst point distance and standard deviation; progress goes through the
                    // shared callback.
                    cloudTemp.BestCircle(ioMinArchLength, ref ioCircleCenter, ref ioCircleNormal, ref ioRadius, iMethodToBalanceWeight, false, ref oWorstPointDistanceToCircle, ref oStandardDeviation, null, null, null, ExtractProgressCallback);
                }
                catch (Exception ex)
                {
                    logger.Error($"CAUGHT: ExtractFeaturesFromCloud: {ex} ");
                    return null;
                }

                logger.Trace($"(RSH) ExtractFeaturesFromCloud()  Circle Stats = #pts {cloudTemp.GetNumber()}   StdDev = {oStandardDeviation}   MaxErr = {oWorstPointDistanceToCircle} SizeRatio = {ioRadius / cloudTemp.GetMaxDimension()}");

                var circle = new Circle();
                circle.Radius = ioRadius;
                circle.Frame.SetOriginAndZAxis(new NVector3(ioCircleCenter.X, ioCircleCenter.Y, ioCircleCenter.Z), new NVector3(ioCircleNormal.X, ioCircleNormal.Y, ioCircleNormal.Z).Normalize());
                // The circle is built and returned with MaxError even when it fails the
                // thresholds, so callers can inspect rejected fits.
                var result = new GeometryExtractionResult
                {
                    GeometryResult = circle,
                    MaxError = oWorstPointDistanceToCircle,
                    Successful = false
                };

                // To pass, the standard deviation must be at most 10% and the worst distance at
                // most 20% of the radius, with at least 10 points and a radius no more than 4
                // times the cloud's max dimension. Radius 5, deviation 0.4 and worst distance 1.2
                // fail, because 1.2 exceeds 1.0.
                if (oStandardDeviation > 0.1 * ioRadius || oWorstPointDistanceToCircle > 0.2 * ioRadius || cloudTemp.GetNumber() < 10 || ioRadius / cloudTemp.GetMaxDimension() > 4)
                {
                    logger.Trace("(RSH) ExtractFeaturesFromCloud() Failed Quality Thresholds");
                    return result;
                }
                logger.Trace("(RSH) ExtractFeaturesFromCloud() Passed");
                result.Successful = true;
                return result;
            }
        }

        /// <summary>
        /// Same plane, mesh and contour pipeline as the circle scan, but each contour is fitted as
        /// a round slot or a rectangle depending on Roundslot, then filtered by distance from the
        /// seed, shape and quality. The list holds the plane entry at index 0 followed by accepted
        /// slots; null signals a failure in the plane, mesh, contour or fit stage.
        /// </summary>
        public List<GeometryExtractionResult> ExtractSlotsFromCloudPlane(CancellationToken token, List<NVector3> pointCloud, NVector3 seedPoint, double Tolerance, bool Roundslot)
        {


            LocalCancelTokenExtract = token;
            string filenameDebug = null;
            var swatch = Stopwatch.StartNew();

            logger.Trace("(RSH) ExtractFeaturesFromCloud()  BEGIN");

            swatch = Stopwatch.StartNew();

            var validationList = new List<GeometryExtractionResult>();

            var plane = new BoundedPlane();
            var validationResult = new GeometryExtractionResult
            {
                GeometryResult = plane,
                Successful = false
            };

            var cloudpoints = pointCloud;

            if (cloudpoints == null || (cloudpoints.Count < 3))
            {
                return null;
            }

            var cloud = Operations.ConvertCloudToReshaper(cloudpoints).Convert();

            var seed = new MGPointT<double>(seedPoint.x, seedPoint.y, seedPoint.z);

            var arrayOfPoints = new MGPointT<double>[] { seed };
            MGPointT<double> planeOrigin = default;
            MGVectorT<double> planeNormal = default;
            var closeCloud = new MPointCloud();
            double WorstPointDistanceToPlane1 = 0;
            double StandardDeviation1 = 0;

            long ret = 99;

            try
            {
                ResetProgressExtract("Plane Extract for Slots");

                ret = cloud.ExtractPlane(Tolerance, arrayOfPoints, 0, ref planeOrigin, ref planeNormal, ref WorstPointDistanceToPlane1, ref StandardDeviation1, closeCloud, null, ExtractProgressCallback, out filenameDebug, null);
            }
            catch (Exception ex)
            {
                logger.Error($"CAUGHT: ExtractFeaturesFromCloud: {ex} ");
                return null;
            }

            if (ret != 0)
            {
                return null;
            }

            // Index 0 is an empty BoundedPlane marked successful, as in the circle scan.
            validationResult.Successful = true;
            validationList.Add(validationResult);

            var contourLines = new List<IMMultiline>();
            var planeCloud = closeCloud.Convert();

            try
            {
                closeCloud.Dispose();
                try
                {
                    ResetProgressExtract("Mesh Formation for Slots");

                    // The meshing tolerance is 1% of Tolerance, matching the circle scan.
                    IMGPolyhedron meshPoly = new MGPolyhedronStatic().MeshIn2DWithDirection(planeCloud, planeNormal, (float)Tolerance * 0.01f, ExtractProgressCallback);

                    IList<IMMultiline> contourLinesT = belleLix.Algo.Extraction.MExtractMeshAllFreeContour.Compute(new belleLix.Algo.Extraction.ExtractMeshAllFreeContour.Input
                    {
                        Mesh = new MMesh(meshPoly)
                    }).Output.Multilines;

                    // Contours are converted and wrapped back into multiline objects so that they
                    // can be projected onto the plane below.
                    var contours = contourLinesT.Select(ml => ml.Convert()).ToList();

                    for (int i = 0; i < contours.Count; ++i)
                    {
                        contourLines.Add(new MMultiline(contours[i]));
                    }
                }
                catch (Exception ex)
                {
                    logger.Error($"CAUGHT: ExtractFeaturesFromCloud: {ex} ");
                    return null;
                }

                int max = contourLines.Count;
                for (int i = 0; i < max; ++i)
                {
                    // The contour at index 0 is never fitted.
                    if (i == 0)
                    {
                        continue;
                    }

                    IMMultiline multiline = contourLines[i];
                    var Input = new belleLix.Algo.Projection.ProjectMultilineOnPlane.Input();
                    var InOut = new belleLix.Algo.Projection.ProjectMultilineOnPlane.InOut();
                    // Each contour is projected onto the fitted plane before its points are
                    // gathered into the cloud for fitting.
                    Input.Plane = new MFPlane(planeOrigin, planeNormal);
                    InOut.MultilineToProject = multiline;

                    belleLix.Algo.Projection.MProjectMultilineOnPlane.Compute(Input, InOut);

                    MGCloud cloudTemp = new MGCloud();
                    for (uint j = 0; j < multiline.GetPointCount(); j++)
                    {
                        cloudTemp.AddPointInMemory(multiline.GetPoint(j));
                    }


                    uint ioMinArchLength = 0;
                    MGPointT<double> ioSlotCenter = default;
                    MGVectorT<double> ioSlotLengthDir = default;
                    MGVectorT<double> ioSlotWidthDir = default;
                    // Starting length 2 and width 0.5 are passed by ref as the fit's initial
                    // values and are overwritten with the result.
                    double ioSlotLength = 2;
                    double ioSlotWidth = 0.5;
                    MGCloudBestRectangleForce ioRectFlagToRoundSlot = 0;
                    MGCloudBestRoundSlotForce ioRoundSlotMethod = 0;
                    double ioRectWorstPointDistance = 0;
                    double ioRectStandardDeviation = 0;

                    if (Roundslot)
                    {
                        try
                        {
                            ResetProgressExtract("Slot Extract");

                            // An exception in any single slot fit ends the whole scan with null
                            // rather than skipping that contour.
                            cloudTemp.BestRoundSlot(ioMinArchLength, ioRoundSlotMethod, ref ioSlotCenter, ref ioSlotLengthDir, ref ioSlotWidthDir, ref ioSlotLength, ref ioSlotWidth, ref ioRectWorstPointDistance, ref ioRectStandardDeviation, null, null, null);
                        }
                        catch (Exception ex)
                        {
                            logger.Error($"CAUGHT: ExtractFeaturesFromCloud3: {ex} ");
                            return null;
                        }
                    }
                    else
                    {
                        try
                        {
                            ResetProgressExtract("Rect Slot Extract");

                            cloudTemp.BestRectangle(ioMinArchLength, ioRectFlagToRoundSlot, ref ioSlotCenter, ref ioSlotLengthDir, ref ioSlotWidthDir, ref ioSlotLength, ref ioSlotWidth, ref ioRectWorstPointDistance, ref ioRectStandardDeviation, null, null, null);
                        }
                        catch (Exception ex)
                        {
                            logger.Error($"CAUGHT: ExtractFeaturesFromCloud: {ex} ");
                            return null;
                        }
                    }

                    var slotCenter = new NVector3(ioSlotCenter.X, ioSlotCenter.Y, ioSlotCenter.Z);
                    var slotDistToSeed = slotCenter.Distance(ref seedPoint);

                    // A slot whose center lies more than 1.5 times its length from the seed is
                    // skipped; with length 8 the limit is 12, so a center 13 away is dropped.
                    if (slotDistToSeed > ioSlotLength * 1.50)
                    {
                        logger.Trace($"(RSH) ExtractFeaturesFromCloud() {i} Skipped   dist = {slotDistToSeed}  ioSlotLength = {ioSlotLength}");
                        continue;
                    }

                    // Round slots whose width plus 5% reaches past the length are treated as near
                    // circles and skipped: width 7.8 and length 8 give 8.19 > 8.
                    if (Roundslot && (ioSlotWidth * 1.05) > ioSlotLength)
                    {
                        logger.Trace($"(RSH) ExtractFeaturesFromCloud() {i} Skipped   - RoundSlot too close to a circle in size , ioSlotLength = {ioSlotWidth}  ioSlotLength = {ioSlotLength}");
                        continue;
                    }

                    logger.Trace($"(RSH) ExtractFeaturesFromCloud() {i} Slot Stats = #pts {cloudTemp.GetNumber()}   StdDev = {ioRectStandardDeviation}   MaxErr = {ioRectWorstPointDistance} SizeRatio = {ioSlotWidth / cloudTemp.GetMaxDimension()}");

                    // Round slots need at least 25 contour points and rectangles at least 10;
                    // standard deviation and worst distance must each stay within 20% of the
                    // width.
                    var ptCountMin = Roundslot ? 25 : 10;
                    var nPts = cloudTemp.GetNumber();
                    if (ioRectStandardDeviation > 0.2 * ioSlotWidth
                        || ioRectWorstPointDistance > ioSlotWidth * 0.2
                        || (nPts < ptCountMin))
                    {
                        logger.Trace($"(RSH) ExtractFeaturesFromCloud() {i} Skipped  width = {ioSlotWidth}  length = {ioSlotLength}  StdDev = {ioRectStandardDeviation}  MaxError = {ioRectWorstPointDistance}");
                        continue;
                    }

                    logger.Trace($"(RSH) ExtractFeaturesFromCloud() {i} Passed");


                    var slot = new Slot();
                    slot.Length = ioSlotLength;
                    slot.Width = ioSlotWidth;
                    slot.SlotType = Roundslot ? Slot.TypeOfSlot.Round : Slot.TypeOfSlot.Square;
                    var inputTransform = new NTransform();
                    var translation = new NVector3(ioSlotCenter.X, ioSlotCenter.Y, ioSlotCenter.Z);
                    inputTransform.SetTranslation(ref translation);
                    // The length direction becomes the Y axis and the width direction the X axis,
                    // both normalized; Z is their normalized cross product, and SetAxes receives
                    // them in X, Z, Y order.
                    var yAxis = new NVector3(ioSlotLengthDir.X, ioSlotLengthDir.Y, ioSlotLengthDir.Z).Normalize();
                    var xAxis = new NVector3(ioSlotWidthDir.X, ioSlotWidthDir.Y, ioSlotWidthDir.Z).Normalize();
                    var zAxis = yAxis.Cross(ref xAxis).Normalize();
                    inputTransform.SetAxes(xAxis, zAxis, yAxis);
                    slot.Frame.Set(inputTransform);
                    var slotResult = new GeometryExtractionResult
                    {
                        GeometryResult = slot,
                        MaxError = ioRectWorstPointDistance,
                        Successful = true
                    };

                    // The first accepted slot goes to index 1; later ones are compared only with
                    // the current index-1 entry by plain center-to-seed distance, so a closer slot
                    // is inserted at index 1 and any other is appended.
                    if (validationList.Count == 1)
                    {
                        validationList.Add(slotResult);
                    }
                    else if (validationList.Count > 1)
                    {
                        var testSlotCenter = slot.Frame.GetTranslation();
                        var keptSlotCenter = validationList[1].GeometryResult.Frame.GetTranslation();

                        var testCenter = new NVector3(testSlotCenter.x, testSlotCenter.y, testSlotCenter.z);
                        var dist2expected = seedPoint.Distance(ref testCenter);

                        var kCenter = new NVector3(keptSlotCenter.x, keptSlotCenter.y, keptSlotCenter.z);
                        if (dist2expected < seedPoint.Distance(ref kCenter))
                        {
                            validationList.Insert(1, slotResult);
                        }
                        else
                        {
                            validationList.Add(slotResult);
                        }
                    }
                }

                return validationList;
            }
            finally
            {
                planeCloud?.Dispose();
            }
        }
    }
}

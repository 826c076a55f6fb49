/*
 * Fits a cone to the fit points by passing a nominal cone to the geometry fit provider. It then
 * projects every point onto the result to get probe-compensated signed errors and statistics.
 * NominalCone is the seed RunFit starts from; Guess can replace it through an optional grid search
 * over axis directions. coneGeom holds the fitted cone between calls. A change of measured side
 * triggers a second provider fit, because FlipMeasuredOutside does nothing here.
 */
using GARSALIA.Core;
using GARSALIA.Core.ExtensionMethods;
using GARSALIA.Geometry;
using System;
using System.Linq;
using System.Threading;

namespace GARSALIA.Fitting.Geometry
{
    public partial class ConeFit : GeometryFit
    {
        /// <summary>
        /// Current fitted cone; GetGeometryFromParams copies it and IsDirectionInward projects onto
        /// it.
        /// </summary>
        public Cone coneGeom = new Cone();

        protected override bool ValidateGeometry()
        {
            return coneGeom.ValidateGeometry();
        }

        public bool UseExhaustiveSearch { get; set; }
        public Cone NominalCone { get; set; }

        /// <summary>
        /// This exhaustive search is extremely slow and may not be ideal for all use cases. Probably
        /// a combination of 6pt search (for IncludedAngle) and a cylinder fit to guess the axis (as close-to-optimal as possible for input data points) 
        /// would be faster and more robust.
        /// </summary>
        public override bool Guess(CancellationToken cancelTokenIn = default(CancellationToken))
        {
            if (points.Count < GetRequiredPointCount())
                return false;

            var evalAllPts = GetPoints().ToList();
            DataCentroid = evalAllPts.Avg();
            // Without the exhaustive search the guess only sets the centroid. NominalCone keeps
            // whatever value it already had, possibly null.
            if (!UseExhaustiveSearch)
                return true;

            // Each of the 1296 trial fits uses at most 15 far-apart points.
            var evalPts = evalAllPts.FindFarthestPointsOrAll(15);
            var fitPts = evalPts.Select(evalPt => new FitPoint(evalPt)).ToList(); // need a different data structure for the fit process
            var evalPtsAvg = evalPts.Avg();

            // There is one slot per direction, 36 theta values times 36 phi values. MaxValue marks
            // directions whose fit failed or never ran.
            var rmsResults = ListExtensions.CreateListWithSize<double>(1296);
            for (int i = 0; i < 1296; i++)
                rmsResults[i] = double.MaxValue;
            var coneList = ListExtensions.CreateListWithSize<Cone>(1296);

            for (var i = 0; i < 36; i++)
            {
                if (cancelTokenIn.IsCancellationRequested)
                    break;

                var theta = 5.0 * i;

                for (var j = 0; j < 36; j++)
                {
                    // theta covers 0 to 175 and phi covers -90 to 85, both in steps of 5, so slot
                    // 36*i+j is unique. For i=2, j=3 the axis is theta 10, phi -75, at slot 75.
                    var phi = -90 + j * 5.0;
                    var cf = new ConeFit
                    {
                        points = fitPts
                    };

                    var cone = new Cone();
                    var zAxis = new NVectorSpheric(1, theta, phi).GetCartesian().Normalize();
                    cone.Frame.SetOriginAndZAxis(evalPtsAvg, zAxis);

                    bool needFlip;
                    double zOffset;
                    // Each seed sits on the trial axis, with its included angle, an axial shift
                    // and a possible axis flip estimated from the points.
                    cone.IncludedAngle = EstimateConeAngleUsingAxis(evalPts, zAxis, evalPtsAvg, out zOffset, out needFlip);
                    cone.Frame.ShiftTranslationAlongZAxis(zOffset);
                    if (needFlip)
                        cone.Frame.FlipZAxisWhilePreservingXAxis();

                    cf.NominalCone = cone;

                    try
                    {
                        if (!cf.RunFit(cancelTokenIn))
                            continue;
                    }
                    catch (Exception ex)
                    {
                        // An exception ends the remaining phi values for this theta only; the
                        // outer loop goes on with the next theta.
                        Console.WriteLine(ex);
                        break;
                    }

                    var index = 36 * i + j;
                    rmsResults[index] = cf.GetFitResults().Rms.Value;
                    coneList[index] = cone;
                }
            }

            // Cancellation inside the loops only breaks out of them; this throw reports it to the
            // caller.
            cancelTokenIn.ThrowIfCancellationRequested();

            // find smallest rms result
            var smallest = rmsResults[0];
            var smallestIndex = 0;
            for (var i = 1; i < rmsResults.Count; i++)
            {
                if (rmsResults[i] < smallest)
                {
                    smallest = rmsResults[i];
                    smallestIndex = i;
                }
            }

            // If no trial fit succeeded, NominalCone is left unchanged and the guess still returns
            // true.
            if (smallest < double.MaxValue)
            {
                NominalCone = coneList[smallestIndex];
            }

            return true;
        }

        public override bool RunFit(CancellationToken cancelTokenIn = default(CancellationToken))
        {
            FitSuccessful = false;

            if (points.Count < GetRequiredPointCount())
                return false;

            var fit = GeomFitProviderInstance.geomFitProvider;

            Cone conePassedIn;
            var units = new UnitsProfile();

            // Offsets are zeroed on the shared fit points themselves, so they stay zero after this
            // call.
            if (IgnoreOffset)
            {
                foreach (var p in points)
                {
                    p.offset = 0;
                }
            }

            FitSuccessful = fit.DoConeFit(NominalCone, !MeasuredOutside, points, ConeFitMethod.LeastSquares, units,
                                          out conePassedIn);

            if (!FitSuccessful)
                return FitSuccessful;

            coneGeom.Set(conePassedIn);

            // rerun maintaining measured outside setting
            if (AutoSetMeasuredOutsideIfNeeded())
            {
                // The second fit starts from the first result, with its normal sense set to match
                // the new side.
                coneGeom.InwardPositiveNormals = !MeasuredOutside;

                FitSuccessful = fit.DoConeFit(coneGeom, !MeasuredOutside, points, ConeFitMethod.LeastSquares, units,
                                          out conePassedIn);

                if (FitSuccessful)
                    coneGeom.Set(conePassedIn);
            }

            if (FitSuccessful)
            {
                if (!ValidateGeometry())
                {
                    FitSuccessful = false;
                    return false;
                }
                coneGeom.InwardPositiveNormals = !MeasuredOutside;
                // calc residuals
                var flipErrorSign = ProbeCompDirectionDiffersFromInwardPositiveOverride();

                // Each error is the probe-compensated signed distance to the cone. It is
                // sign-reversed when the probe compensation direction differs from the
                // inward-positive override.
                foreach (var p in points)
                {
                    p.probeCompInput = new ProbeOffsetCompensationInput()
                    {
                        probeCenter = p.pt
                    };
                    p.probeCompInput.projectionResults = coneGeom.ProjectPoint(p.pt, NVector3f.Invalid);
                    p.probeCompInput.probeOffset = IgnoreOffset ? 0 : p.offset;
                    p.probeCompResult = ProbeOffsetHelper.CompensateForProbe(p.probeCompInput);
                    if (flipErrorSign)
                        p.probeCompResult.ReverseSignedDistance();
                    p.error = p.probeCompResult.signedDistance;
                }
                // The override is applied only after the residuals, so the errors above use the
                // !MeasuredOutside sense.
                if (InwardPositiveNormalOverride.HasValue)
                    coneGeom.InwardPositiveNormals = InwardPositiveNormalOverride.Value;
                ComputeStatistics();
            }

            return FitSuccessful;
        }

        public override void SetParamsFromGeometry(GeometryBase geomIn)
        {
            ComputeDataCentroidIfNeeded();

            var cone = geomIn as Cone;
            // Input that is not a cone is ignored.
            if (cone != null)
            {
                coneGeom.Set(cone);
                // RunFit starts from NominalCone, so the given cone seeds it.
                NominalCone = (Cone)cone.MakeCopy();
            }
        }

        protected override void GetGeometryFromParams(out GeometryBase geomOut)
        {
            geomOut = MakeProperGeometryType();

            var cone = geomOut as Cone;
            if (cone != null)
            {
                cone.Set(coneGeom);
                // The length is adjusted to the spread of the points; with no points the copied
                // length stands.
                if (points.Count > 0)
                    cone.AdjustLengthUsingPoints(points.Select(p=>p.pt));
            }
        }

        protected override GeometryBase MakeProperGeometryType()
        {
            return new Cone();
        }

        public override int GetRequiredPointCount()
        {
            return 6;
        }

        /// <summary>
        /// Returns the dot of unitDirection with the projected normal, negated when normals are
        /// outward-positive, so a positive value means inward. Returns null if the projection
        /// fails.
        /// </summary>
        protected override double? IsDirectionInward(NVector3 point, NVector3 unitDirection)
        {
            var projResults = coneGeom.ProjectPoint(point, NVector3f.Invalid);
            if (null == projResults)
                return null;

            var dot = projResults.normal.Dot(ref unitDirection);
            if (coneGeom.InwardPositiveNormals)
                return dot;
             else
                return -dot;
        }

        /// <summary>
        /// Does nothing; RunFit handles a change of measured side with a second provider fit
        /// instead.
        /// </summary>
        protected override void FlipMeasuredOutside(bool fromMOState, bool toMOState) { }
        
    }
}

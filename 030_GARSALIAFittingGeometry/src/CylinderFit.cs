/*
 * Fits a cylinder, described by a start point on the axis, an axis direction and a radius, through
 * the geometry fit provider. It then projects every point onto the result for probe-compensated
 * signed errors and statistics. Guess either falls back to GuessTaubin or runs a grid search over
 * 1296 axis directions, where each trial gets its radius from a small helper fit and is scored by
 * RMS. For least-squares fits, RunFit first runs a copy of itself flagged by
 * _isCopyForAlternativeFitTest and keeps the result with the lower RMS.
 */
using GARSALIA.Core;
using GARSALIA.Core.ExtensionMethods;
using GARSALIA.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace GARSALIA.Fitting.Geometry
{
    public partial class CylinderFit : GeometryFit
    {
        /// <summary>
        /// Minimum and Maximum are aliases with the same values as MinCircumscribe and MaxInscribe.
        /// NoPreference has no case of its own in the provider mapping and falls to least squares.
        /// </summary>
        public enum FitType
        {
            LeastSquares,
            MinCircumscribe,
            MaxInscribe,
            NoPreference,
            Minimum = MinCircumscribe,
            Maximum = MaxInscribe
        }

        private NVector3 localBegin;

        /// <summary>
        /// Axis direction, +Z by default; localBegin is a point on this axis.
        /// </summary>
        private NVector3 direction = new NVector3(0, 0, 1);

        /// <summary>
        /// Starts at 1, so a fresh fit passes ValidateGeometry before any radius is set.
        /// </summary>
        private double radius = 1;

        public FitType desiredFitType;

        /// <summary>
        /// Marks the alternative copy made by RunFit; when set, RunFit runs only the base solver.
        /// </summary>
        private bool _isCopyForAlternativeFitTest;

        public double? LockRadius { get; set; }

        /// <summary>
        /// This exhaustive search is extremely slow and may not be ideal for all use cases. Probably
        /// a combination of 6pt search (for radius) and a plane fit to guess the axis (as close-to-optimal as possible for input data points) 
        /// would be faster and more robust.
        /// </summary>
        public bool UseExhaustiveSearch { get; set; }

        public CylinderFit()
        {
            LockRadius = null;
        }

        /// <summary>
        /// Copies parameters, the radius lock and the fit type from another CylinderFit. Any other
        /// fit type throws InvalidOperationException.
        /// </summary>
        protected override void MatchOtherFit(GeometryFit other)
        {
            var otherCylFit = other as CylinderFit;
            if (null == otherCylFit)
                throw new InvalidOperationException();
            base.MatchOtherFit(other);
            this.localBegin = otherCylFit.localBegin;
            this.direction = otherCylFit.direction;
            this.radius = otherCylFit.radius;
            this.LockRadius = otherCylFit.LockRadius;
            this.desiredFitType = otherCylFit.desiredFitType;
            // The copy flag is copied too; RunFit clears it after taking over the alternative fit.
            this._isCopyForAlternativeFitTest = otherCylFit._isCopyForAlternativeFitTest;
        }

        protected override bool ValidateGeometry()
        {
            return radius > 0;
        }

        public override bool Guess(CancellationToken cancelTokenIn = default(CancellationToken))
        {
            //If User does not wish for the exhaustive seach, default to Taubin method.
            ComputeDataCentroidIfNeeded();
            if (!UseExhaustiveSearch)
                return GuessTaubin(cancelTokenIn);

            // The five-point minimum is checked here only on the exhaustive path.
            if (points.Count < GetRequiredPointCount())
                return false;

            //Convert the Points passed into a pure NVector3 list
            var inputPoints = ListExtensions.CreateListWithSize<NVector3>(points.Count);
            // Each index writes only its own slot of the presized list.
            Parallel.For(0, inputPoints.Count, i =>
            {
                inputPoints[i] = points[i].pt;
            });

            List<NVector3> farthest6Points;
            // With six or fewer points, all of them form the radius sample, and their mean becomes
            // pt0.
            if (points.Count <= 6)
            {
                farthest6Points = inputPoints;
            }
            else if (!inputPoints.FindFarthestPoints(6, out farthest6Points))
            {
                return false;
            }

            // Find an initial point on a cylinder centerline:

            var pt0 = farthest6Points.Avg();

            // Find overall points that are farthest from each other on the plane (should be spanning distance):

            List<NVector3> wideSpanning4Points;
            // Candidates are scored on at most 50 far-apart points, or on every point when there
            // are 50 or fewer.
            if (points.Count <= 50)
            {
                wideSpanning4Points = inputPoints;
            }
            else
            {
                if (!inputPoints.FindFarthestPoints(50, out wideSpanning4Points))
                {
                    return false;
                }
            }

            // search based on 'direction', averaging 'all points'

            var guessFitList = new List<CylinderFit>();
            try
            {
                // theta runs 0 to 175 and phi -90 to 85 in steps of 5, giving 36 by 36 = 1296
                // candidate axes. Each candidate passes through pt0 and has its own copy of the
                // scoring points.
                for (var theta = 0.0; theta < 180; theta += 5)
                {
                    for (var phi = -90.0; phi < 90; phi += 5)
                    {
                        //Create a supporting fit object
                        var fit = new CylinderFit();
                        fit.ComputeDataCentroidIfNeeded();
                        var dirAngles = new NVectorSpheric(1, theta, phi);
                        fit.direction = dirAngles.GetCartesian();
                        fit.localBegin = pt0;
                        foreach (var p in wideSpanning4Points)
                        {
                            fit.points.Add(new FitPoint(p));
                        }

                        guessFitList.Add(fit);

                        // Cancellation while the grid is being built throws, and the catch below
                        // turns it into a false result.
                        cancelTokenIn.ThrowIfCancellationRequested();
                    }
                }

                var parallelOptions = new ParallelOptions()
                {
                    MaxDegreeOfParallelism = GarsaliaParallelProcessing.GetNumComputationThreads()
                };

                // Candidates run in parallel, and each writes only to its own fit object and its
                // own helper fit.
                Parallel.ForEach(guessFitList, parallelOptions, fit =>
                {
                    if (cancelTokenIn.IsCancellationRequested)
                        return;

                    // Force estimate of radius from farthest 6 points
                    var fitRadius = new CylinderFit();
                    fitRadius.localBegin = fit.localBegin;
                    fitRadius.direction = fit.direction;
                    foreach (var p in farthest6Points)
                    {
                        fitRadius.points.Add(new FitPoint(p));
                    }
                    // The helper's radius starts at the mean distance of the six points from the
                    // trial axis. For example, distances 2.0, 2.2, 1.8, 2.0, 2.1 and 1.9 give 2.0.
                    fitRadius.radius = fitRadius.EstimateRadiusUsingCurrentAxis();
                    // Force radius into existing fit
                    var fitRadiusSuccess = fitRadius.RunFit(cancelTokenIn);
                    if (cancelTokenIn.IsCancellationRequested)
                        return;
                    if (!fitRadiusSuccess)
                        return;

                    // The helper's fitted cylinder, not the trial direction, becomes the
                    // candidate, which is then scored against the wider point set.
                    var orientedCylinder = fitRadius.GetGeometryFromParams() as Cylinder;
                    fit.SetParamsFromGeometry(orientedCylinder);

                    // Evaluate residuals and stats
                    fit.EvaluateWithoutSolving(cancelTokenIn);
                });
            }
            catch (OperationCanceledException)
            {
                return false;
            }

            // find smallest rms result
            double guessRms = double.MaxValue;
            Cylinder bestCylinder = new Cylinder();
            bool foundOne = false;
            // Only candidates with valid statistics and an RMS value compete; if none qualifies,
            // the guess fails.
            foreach (var cylFit in guessFitList)
            {
                if (cylFit.StatisticsValid)
                {
                    if (cylFit.ErrorStatistics.Rms.HasValue)
                    {
                        var rms = cylFit.ErrorStatistics.Rms.Value;
                        if (rms < guessRms)
                        {
                            guessRms = rms;
                            bestCylinder = cylFit.GetGeometryFromParams() as Cylinder;
                            foundOne = true;
                        }
                    }
                }
            }

            if (!foundOne)
                return false;  // no good guess available

            SetParamsFromGeometry(bestCylinder);

            // Re-anchors the start point at pt0 projected onto the chosen axis.
            localBegin = new Ray(localBegin, direction).ProjectPointToRay(pt0);
            if (LockRadius.HasValue)
                radius = LockRadius.Value;

            AutoSetMeasuredOutsideIfNeeded();
            // If the radius is not positive after the measured-outside check, the opposite side is
            // tried once by shifting the radius through FlipMeasuredOutside.
            if (!ValidateGeometry() && SetMeasuredOutsideAutomatically)
            {
                FlipMeasuredOutside(MeasuredOutside, !MeasuredOutside);
                MeasuredOutside = !MeasuredOutside;
            }

            return ValidateGeometry();
        }

        public override int GetRequiredPointCount()
        {
            return 5;
        }

        public override bool RunFit(CancellationToken cancelTokenIn = default(CancellationToken))
        {
            // The alternative copy reports success only through FitSuccessful; its return value is
            // always true.
            if (_isCopyForAlternativeFitTest)
            {
                FitSuccessful = base.RunFit(cancelTokenIn);
                return true;
            }

            ComputeDataCentroidIfNeeded();

            CylinderFit altFit = null;
            if (desiredFitType == FitType.LeastSquares)
            {
                // For least-squares fits, also try Maximum Inscribe, and choose whichever has a lower RMS value
                altFit = new CylinderFit();
                // The copy takes this fit's parameters and fit type, then runs through the flag
                // branch above before this fit's own provider call.
                altFit.MatchOtherFit(this);
                altFit._isCopyForAlternativeFitTest = true;

                altFit.RunFit(cancelTokenIn);
            }

            var fit = GeomFitProviderInstance.geomFitProvider;
            // The current parameters seed the provider. A locked radius overrides the seed radius
            // and is also passed as the lock flag.
            var startingCylinder = GetGeometryFromParams() as Cylinder;
            if (LockRadius.HasValue)
                startingCylinder.Radius = LockRadius.Value;
            var units = new UnitsProfile();

            // Zeroing modifies the shared fit points, so later fits also see zero offsets.
            if (IgnoreOffset)
            {
                foreach (var p in points)
                {
                    p.offset = 0;
                }
            }

            Cylinder resultingCylinder;
            FitSuccessful = fit.DoCylinderFit(startingCylinder, !MeasuredOutside, points,
                            MapFitTypeToCylinderFitMethod(desiredFitType),
                            units,
                            LockRadius.HasValue,
                            false,
                            out resultingCylinder);

            if (FitSuccessful)
            {
                // A result is rejected here only when it exists and fails its own validation.
                if(resultingCylinder?.ValidateGeometry() == false)
                {
                    FitSuccessful = false;
                }
            }

            SetParamsFromGeometry(resultingCylinder);

            // rerun maintaining measured outside setting
            if (AutoSetMeasuredOutsideIfNeeded())
            {
                // The rerun starts again from the original seed, not from the first result, now
                // with the updated side.
                FitSuccessful = fit.DoCylinderFit(startingCylinder, !MeasuredOutside, points,
                                                  MapFitTypeToCylinderFitMethod(desiredFitType),
                                                   units,
                                                   LockRadius.HasValue,
                                                   false,
                                                   out resultingCylinder);

                if (FitSuccessful)
                {
                    SetParamsFromGeometry(resultingCylinder);
                }
            }

            if (FitSuccessful)
            {
                resultingCylinder.InwardPositiveNormals = !MeasuredOutside;
                if(!ValidateGeometry())
                {
                    FitSuccessful = false;
                }
                else
                {
                    // calc residuals
                    var flipErrorSign = ProbeCompDirectionDiffersFromInwardPositiveOverride();
                    // Each parallel iteration touches only its own point. The error is the
                    // probe-compensated signed distance to the cylinder, reversed when the probe
                    // compensation direction differs from the inward-positive override.
                    Parallel.For(0, points.Count, i =>
                    {
                        var p = points[i];
                        p.probeCompInput = new ProbeOffsetCompensationInput()
                        {
                            probeCenter = p.pt
                        };
                        p.probeCompInput.projectionResults = resultingCylinder.ProjectPoint(p.pt, NVector3f.Invalid);
                        p.probeCompInput.probeOffset = IgnoreOffset ? 0 : p.offset;
                        p.probeCompResult = ProbeOffsetHelper.CompensateForProbe(p.probeCompInput);
                        if (flipErrorSign)
                            p.probeCompResult.ReverseSignedDistance();
                        p.error = p.probeCompResult.signedDistance;
                    });

                    ComputeStatistics();

                    // Statistics above use the !MeasuredOutside normal sense; the override only
                    // changes the cylinder's setting afterwards.
                    if (InwardPositiveNormalOverride.HasValue)
                        resultingCylinder.InwardPositiveNormals = InwardPositiveNormalOverride.Value;
                }
            }

            // The copy wins if this fit failed or the copy's RMS is lower, for example 0.02
            // against 0.03. A null RMS on either side makes the comparison false, so this fit is
            // kept.
            if (altFit != null && altFit.FitSuccessful)
            {
                // use whichever has smaller residual
                if (!FitSuccessful || (altFit.ErrorStatistics.Rms < ErrorStatistics.Rms))
                {
                    MatchOtherFit(altFit);
                    // MatchOtherFit brought over the copy's flag, which must be cleared or later
                    // RunFit calls would take the base-only path.
                    _isCopyForAlternativeFitTest = false;
                }
            }

            return FitSuccessful;
        }

        /// <summary>
        /// NoPreference and any unmapped value fall to least squares.
        /// </summary>
        private static CylinderFitMethod MapFitTypeToCylinderFitMethod(FitType type)
        {
            switch(type)
            {
                case FitType.LeastSquares:
                    return CylinderFitMethod.LeastSquares;
                case FitType.MinCircumscribe:
                    return CylinderFitMethod.MinimumCircumscribe;
                case FitType.MaxInscribe:
                    return CylinderFitMethod.MaximumInscribe;
                default:
                    return CylinderFitMethod.LeastSquares;
            }
        }

        protected override GeometryBase MakeProperGeometryType()
        {
            return new Cylinder();
        }

        /// <summary>
        /// Entries follow the x layout. With a locked radius, dx[5] stays untouched and radius is
        /// reset to the locked value as a side effect.
        /// </summary>
        public override void GetPerturbationValues(double[] dx)
        {
            dx[0] = PerturbLength;
            dx[1] = PerturbLength;
            dx[2] = PerturbLength;
            dx[3] = PerturbAngle;
            dx[4] = PerturbAngle;
            if (!LockRadius.HasValue)
            {
                dx[5] = PerturbLength;
            }
            else
            {
                radius = LockRadius.Value;
            }
        }

        /// <summary>
        /// x holds the start point x, y, z, then direction theta and phi, then the radius only when
        /// it is not locked.
        /// </summary>
        public override void GetXFromObject(double[] x)
        {
            var vSpher = new NVectorSpheric(direction);
            x[0] = localBegin.x;
            x[1] = localBegin.y;
            x[2] = localBegin.z;
            x[3] = vSpher.theta;
            x[4] = vSpher.phi;
            if (!LockRadius.HasValue)
            {
                x[5] = radius;
            }
        }

        public override void SetObjectFromX(double[] x)
        {
            localBegin = new NVector3(x[0], x[1], x[2]);
            var vSpher = new NVectorSpheric(1, x[3], x[4]);
            direction = vSpher.GetCartesian().Normalize();
            if (!LockRadius.HasValue)
            {
                radius = x[5];
            }
        }

        /// <summary>
        /// There is one equation per point, where the circle fit uses two; the unknowns are 6, or 5
        /// with a locked radius.
        /// </summary>
        public override void GetSystemSize(out int variablesX, out int numberOfEquations)
        {
            variablesX = ((!LockRadius.HasValue) ? 6 : 5);
            numberOfEquations = points.Count;
        }

        private double EstimateRadiusUsingCurrentAxis()
        {
            // Mean distance of each point from the line through localBegin along direction.
            return points.Select(fitPoint => fitPoint.pt.DistanceFromAxisToPointGivenStartAndDirection(ref this.localBegin, ref this.direction)).ToList().Avg();
        }

        /// <summary>
        /// Shifts the radius by twice the offset consensus. A consensus of 0.25 gives +0.5 when
        /// switching to measured inside and -0.5 when switching to outside; no consensus, or zero,
        /// leaves the radius unchanged.
        /// </summary>
        protected override void FlipMeasuredOutside(bool fromMOState, bool toMOState)
        {
            if (fromMOState == toMOState)
                return;

            double? diff = GetOffsetConcensus();
            if (diff == null || diff == 0.0)
                return;

            double change = diff.Value * 2;
            if (toMOState)
                change = -change;
            radius += change;
        }

        /// <summary>
        /// Only the first coverage factor, measured with the axis as Z, is reported; the Z factor
        /// is discarded.
        /// </summary>
        public override double? GetCoverageFactor()
        {
            (double? covFactorX, _) = CheckCoverage.CheckCylinder(GetPoints(), direction);
            return covFactorX;
        }

    }
}

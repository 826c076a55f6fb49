/*
 * Tries several geometry types against one point set and returns the fits that pass, sorted by
 * maximum absolute error. A plane fit runs first. If the points lie within planarTestTolerance of
 * that plane, only planar fit types and lines are attempted. The plane itself is added only when
 * no other planar shape qualified. Candidate fits are guessed and run in parallel, each on its own
 * FitPoint list, and then filtered one after another for success, error bound and per-type size
 * rules. The public tolerance and size fields must be set before RunFits is called.
 */
namespace GARSALIA.Fitting.Geometry
{
    using GARSALIA.Core;
    using GARSALIA.Geometry;
    using GARSALIA.Logging;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;

    public class MultiFit
    {
        private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("MultiFit");
        private readonly List<NVector3> points;
        private readonly List<GeometryBase> typesToFit;

        /// <summary>
        /// Upper bound on a fit's maximum absolute error; zero or a negative value disables this
        /// check.
        /// </summary>
        public double maxTolerance = 0.01;
        /// <summary>
        /// Used with maxSize in CheckExclusions to bound slot length and width, circle, cylinder
        /// and sphere radius, and both ellipse axes.
        /// </summary>
        public double minSize = 0.05;
        public double maxSize = 1000;

        /// <summary>
        /// Maximum error allowed for the first plane fit, which decides whether the point set
        /// counts as planar.
        /// </summary>
        public double planarTestTolerance = 0.01;

        public MultiFit(List<NVector3> pts)
        {
            // Stores the caller's list reference; the default candidate set holds eight types.
            points = pts;
            typesToFit =
            [
                new Circle(),
                new Ellipse(),
                new Plane(),
                new Line(),
                new Cylinder(),
                new Slot(),
                new Sphere(),
                new Cone(),
            ];
        }

        public MultiFit(List<NVector3> pts, IEnumerable<GeometryBase> types)
        {
            points = pts;
            // Copies the types into a new list, so the Slot that RunFits appends does not touch
            // the caller's collection.
            typesToFit = [.. types];
        }

        public List<MultiFitResult> RunFits(CancellationToken cancelToken = default)
        {
            MultiFitResult? planeFit = FitPlane();

            bool firstSlot = true;

            // ensure we run a Slot test
            if (typesToFit.Any(p => p is Slot))
            {
                // Adds a second Slot, so two slot fits are made; the first one built below is set
                // to Round and the other keeps the type SlotFit starts with.
                typesToFit.Add(new Slot());
            }

            List<GeometryFit> fitObjects = [];
            foreach (var geom in typesToFit)
            {
                GeometryFit? fit = GeometryFit.MakeProperFitType(geom);

                // Skips types that have no matching fit class and fits that need more points than
                // are available.
                if (fit == null || points.Count < fit.GetRequiredPointCount())
                {
                    continue;
                }

                // When the points are planar, skips the plane fit, which is already done, and
                // every non-planar type except lines, such as a cylinder or sphere.
                if (planeFit != null && (fit is PlaneFit || !(fit is PlanarGeometryFit || fit is LineFit)))
                {
                    continue;
                }

                if (fit is SlotFit sFit)
                {
                    if (firstSlot)
                    {
                        sFit.ResultingSlot.SlotType = Slot.TypeOfSlot.Round;
                        firstSlot = false;
                    }
                }
                // Each fit gets a fresh FitPoint list, so the parallel runs below do not share
                // point objects.
                fit.points = GetFitPoints();
                fitObjects.Add(fit);
            }

            // Guess and fit in parallel
            var options = new ParallelOptions { MaxDegreeOfParallelism = GarsaliaParallelProcessing.GetNumComputationThreads() };
            // A fit whose Guess returns false is not run; the cancel token is passed to both
            // calls.
            Parallel.ForEach(fitObjects, options, fit =>
            {
                if (fit.Guess(cancelToken))
                {
                    fit.RunFit(cancelToken);
                }
            });

            // sequentially process results (sync with shared datastructures)
            List<MultiFitResult> potentialResults = [];
            foreach (var fit in fitObjects)
            {
                if (!fit.FitSuccessful)
                {
                    continue;
                }

                // Drops fits that have no max error value, because they cannot be ranked.
                if (!fit.ErrorStatistics.MaxAbs.HasValue)
                {
                    continue;
                }

                var maxError = fit.ErrorStatistics.MaxAbs.Value;

                // For example, with maxTolerance 0.01, a fit whose max error is 0.02 is dropped,
                // while a maxTolerance of 0 keeps it.
                if (maxTolerance > 0 && maxError > maxTolerance)
                {
                    continue;
                }

                if (CheckExclusions(fit))
                {
                    continue;
                }

                MultiFitResult result = new()
                {
                    fittedGeometry = fit.GetGeometryFromParams(),
                    maxError = maxError
                };
                if (result.fittedGeometry is Ellipse lEllipse)
                {
                    // An ellipse whose axes agree within 1E-3 is nearly a circle and is dropped.
                    if (lEllipse.MajorAxis.IsEqualWithinTolerance(lEllipse.MinorAxis, 1E-3))
                    {
                        continue;
                    }
                }
                potentialResults.Add(result);
            }

            // Reports the plane only if a Plane was requested and no result is IPlanar without
            // being a Plane itself.
            if (planeFit != null && typesToFit.Any(t => t is Plane))
            {
                if (!potentialResults.Any(p => p.fittedGeometry is IPlanar && p.fittedGeometry is not Plane))
                {
                    potentialResults.Add(planeFit);
                }
            }

            // sort the results on error
            potentialResults.Sort();

            logger.Debug("Multi-Fit results:");
            foreach (var r in potentialResults)
            {
                logger.Debug($"  Type: {r.fittedGeometry.GetType()}, Max Err: {r.maxError}");
            }

            return potentialResults;
        }

        /// <summary>
        /// Builds new FitPoint wrappers on every call, so each fit gets separate objects for the
        /// same coordinates.
        /// </summary>
        private List<FitPoint> GetFitPoints()
        {
            List<FitPoint> fitPoints = [];
            foreach (var pt in points)
            {
                fitPoints.Add(new FitPoint(pt));
            }
            return fitPoints;
        }

        /// <summary>
        /// Returns true to reject a fit that passed the error checks but has an implausible shape;
        /// fit types with no case here are never rejected.
        /// </summary>
        private bool CheckExclusions(GeometryFit fit)
        {
            switch (fit)
            {
                case SlotFit sFit:
                    // Rejects a slot whose length is within 0.1 of its width, since such a slot is
                    // close to round.
                    if (sFit.ResultingSlot.Length.IsEqualWithinTolerance(sFit.ResultingSlot.Width, 0.1))
                    {
                        return true;
                    }
                    if (sFit.ResultingSlot.Length < minSize || sFit.ResultingSlot.Width < minSize)
                    {
                        return true;
                    }
                    if (sFit.ResultingSlot.Length > maxSize || sFit.ResultingSlot.Width > maxSize)
                    {
                        return true;
                    }
                    break;

                case ConeFit cFit:
                    // Rejects a cone whose included angle is below 1.0, since it is nearly a
                    // cylinder.
                    if (cFit.coneGeom.IncludedAngle < 1.0)
                    {
                        return true;
                    }
                    break;

                case CircleFit cirFit:
                    if (cirFit.GetGeometryFromParams() is not Circle cir)
                    {
                        return true;
                    }
                    var cirRad = cir.Radius;
                    if (cirRad < minSize || cirRad > maxSize)
                    {
                        return true;
                    }
                    break;

                case EllipseFit eFit:
                    if (eFit.GetGeometryFromParams() is not Ellipse ellipse)
                    {
                        return true;
                    }
                    if (ellipse.MajorAxis < minSize || ellipse.MajorAxis > maxSize || ellipse.MinorAxis < minSize || ellipse.MinorAxis > maxSize)
                    {
                        return true;
                    }
                    break;

                case CylinderFit cFit:
                    if (cFit.GetGeometryFromParams() is not Cylinder cyl)
                    {
                        return true;
                    }
                    var cylRad = cyl.Radius;
                    if (cylRad < minSize || cylRad > maxSize)
                    {
                        return true;
                    }
                    // Rejects a coverage factor below 0.2; a missing value counts as 0 and is
                    // rejected as well.
                    if (cFit.GetCoverageFactor().GetValueOrDefault() < 0.2)
                    {
                        return true;
                    }
                    break;

                case SphereFit sphFit:
                    if (sphFit.GetGeometryFromParams() is not Sphere sph)
                    {
                        return true;
                    }
                    var sphRad = sph.Radius;
                    if (sphRad < minSize || sphRad > maxSize)
                    {
                        return true;
                    }
                    break;

                default:
                    break;
            }

            return false;
        }

        /// <summary>
        /// Returns null when the guess or the fit fails, when no max error exists, or when the max
        /// error exceeds planarTestTolerance, for example 0.015 against the default 0.01; no cancel
        /// token is passed.
        /// </summary>
        private MultiFitResult? FitPlane()
        {
            PlaneFit planeFit = new();
            planeFit.points = GetFitPoints();

            if (!planeFit.Guess())
            {
                return null;
            }

            if (!planeFit.RunFit() || !planeFit.ErrorStatistics.MaxAbs.HasValue)
            {
                return null;
            }

            var maxErr = planeFit.ErrorStatistics.MaxAbs.Value;

            if (maxErr > planarTestTolerance)
            {
                return null;
            }

            return new MultiFitResult
            {
                fittedGeometry = planeFit.GetGeometryFromParams(),
                maxError = maxErr
            };
        }
    }
}

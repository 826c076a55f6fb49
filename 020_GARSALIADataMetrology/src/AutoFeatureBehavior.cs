using GARSALIA.Data.Metrology.Physical_Toys;
using GARSALIA.Data.Metrology.Projection;
using GARSALIA.Fitting.Geometry;
using GARSALIA.Geometry;
using GARSALIA.Logging;
using GARSALIA.Optimization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using GARSALIA.CADAlignment;
using GARSALIA.Core;
using GARSALIA.Core.Interfaces;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Framework.Interfaces;
using System.Runtime.CompilerServices;

namespace GARSALIA.Data.Metrology
{
	/// <summary>
	/// Behavior that calculates a single feature by attempting various fit possibilities
	/// to determine the best fit
	/// </summary>
    [Blur("AutoFeatureBehavior", 2)]
    public class AutoFeatureBehavior : GeometryBehavior,
	                                   ISingleInputPlanable
	{
        private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("AutoFeatureBehavior");

        private const double AbsoluteTolerance = 0.0d;

        /// <summary>
        /// Applied to the distance between the two farthest input points.
        /// </summary>
        private const double SizeRatioTolerance = 0.008; // 0.8% of part maximum radius
        private const double MinTolerance = 3e-3;
        private const double MaxTolerance = 75e-3;

        private const double RequiredRatioForSphereToBeatCylinder = 0.5;
        private const double MaxPercentToleranceConsumedBySphereToWinAt5Points = 0.15;

        private const int MaxPointsForAutoSense = 30;
        private const double SameFeatureTypeToleranceForHighPointCount = 0.25; //in mm max rms error to not reattempt

        private GeometryBehavior selectedBehavior = new UnknownBehavior();

        bool behaviorChangedDuringLastComputation = false;

        GeometryBehavior lastSuccessfulBehavior = null;
        int lastPointCount = 0;

        /// <summary>
        /// Class constructor
        /// </summary>
		public AutoFeatureBehavior() : base()
		{
            SelectedBehavior = new UnknownBehavior();
		}

        /// <summary>
        /// A copy starts with no sensing history, so its first build senses the shape from scratch
        /// instead of reusing the source's result.
        /// </summary>
        public AutoFeatureBehavior(AutoFeatureBehavior other) : base(other)
        {
            lastPointCount = 0;
            lastSuccessfulBehavior = null;
            selectedBehavior = other.SelectedBehavior.MakeCopy();
        }

        protected AutoFeatureBehavior(BlurSerializer s):base(s)
        {
            var ver = s.GetSavedSchema<AutoFeatureBehavior>(this);

            // Schema 0 stored four legacy doubles, schema 1 three, and schema 2 and later none.
            // They are read and dropped only to move the stream past them, so these checks must
            // stay in this order.
            if (ver < 2)
            {
                s.ReadDouble();
                s.ReadDouble();
            }

            if (ver < 1)
            {
                s.ReadDouble();
            }

            if (ver < 2)
            {
                s.ReadDouble();
            }

            // The fields are read in the same order Serialize writes them: point count, last
            // successful behavior, then selected behavior.
            lastPointCount = s.ReadInt();
            lastSuccessfulBehavior = (GeometryBehavior)s.ReadObject();
            selectedBehavior = (GeometryBehavior)s.ReadObject();

        }

        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);

            // The write order must match the read order in the serializer constructor, or older
            // saved files will load into the wrong fields.
            s.Write(lastPointCount);
            s.Write(lastSuccessfulBehavior);
            s.Write(selectedBehavior);
        }

        /// <summary>
        /// This and the following overrides forward to the selected behavior, so they change
        /// whenever sensing picks a new shape.
        /// </summary>
        public override bool IsSticky
        {
            get
            {
                return SelectedBehavior.IsSticky;
            }
        }

        public override HashSet<ConstructionMethod> SelectableConstructionMethods
        {
            get
            {
                return SelectedBehavior.SelectableConstructionMethods;
            }
        }

        public override ConstructionMethod DesiredConstructionMethod
        {
            get
            {
                return SelectedBehavior.DesiredConstructionMethod;
            }
            set
            {
                SelectedBehavior.DesiredConstructionMethod = value;
            }
        }

        public override ConstructionMethod LastConstructionMethod
        {
            get
            {
                return SelectedBehavior.LastConstructionMethod;
            }
            set
            {
                SelectedBehavior.LastConstructionMethod = value;
            }
        }

        public override ConstructionBehaviorSettings Settings
        {
            get
            {
                return SelectedBehavior.Settings;
            }
            set
            {
                SelectedBehavior.Settings = value;
            }
        }

        public override string DescriptiveName
        {
            get
            {
                return Strings.SmartFeature;
            }
        }

		#region Feature Construciton
		/// <summary>
		/// Takes the input Actual Toys, figures out which toys are inputs,
		/// puts their points in the Fit
		/// And then executes fit.
		/// </summary>
		/// <param name="bld">The building we're making our toys in</param>
		/// <param name="inputBucket">The Thing that contains our input toys in its toy box</param>
        public override string BuildIt(MetrologyBuilding bld, InputBucket inputBucket, IRemoveFromBuilding toyRemover, CancellationToken cancellationToken, ref HashSet<INTransform> nomContributors, ref HashSet<INTransform> actContributors)
		{
            LastConstructionMethod = ConstructionMethod.Unknown;

            var physicalToys = inputBucket.GetChildToysAndDrillContainers().OfType<PhysicalToy>().ToList();

            GeometryBehavior behavior = null;

            List<PlaneToy> planes;
            List<IPointReducible> ptReducibles;

            // Invalid inputs also produce UnknownBehavior instead of a sensed shape.
            if (CheckForExtraneousInputs(physicalToys, out planes, out ptReducibles) || physicalToys.Any(physToy => !physToy.Valid))
            {
                behavior = new UnknownBehavior();
            }

            if (behavior == null)
            {
                var cancelTask = new CancellationTokenSource();

                behavior = AutoSenseBehavior(planes, ptReducibles, cancelTask.Token).Result;

                cancelTask.Cancel();
            }

            //temporary fix for disaster where FeatureBehavior is somehow getting into metrology building
            behavior.parentConstruction = parentConstruction;

            //if the new behavior is different than the current behavior get all the necessary info from the current behavior so we maintain any settings that were previously there
            //this also ensures that that info is passed along when we resolve
            if (behavior.GetType() != SelectedBehavior.GetType())
            {
                // Settings are copied before the swap so the user's earlier settings carry over.
                // The tolerance set is then built for the new behavior, because SetupToleranceSet
                // reads SelectedBehavior.
                behavior.Settings.SetFromOther(SelectedBehavior.Settings);
                SelectedBehavior = behavior;

                SetupToleranceSet(bld);
            }

            // Reset on every build so AutoExtractNearbyNominal only reacts to a change made by
            // this build.
            behaviorChangedDuringLastComputation = false;

            var errString = SelectedBehavior.BuildIt(bld, inputBucket, toyRemover, cancellationToken, ref nomContributors, ref actContributors);

            if (errString == null)
            {
                // A null lastSuccessfulBehavior also counts as a change, so the first successful
                // build applies the cloud profile and flags the nominal.
                if (lastSuccessfulBehavior?.GetType() != SelectedBehavior.GetType())
                {
                    behaviorChangedDuringLastComputation = true;

                //if the behavior has changed we need to apply the active cloud profile from the settings bucket to whatever the behavior is now
                //because only the builds of the feature behaviors deal with cloud extraction
                selectedBehavior.TypedSettings.CloudExtractionSettings.ApplyActiveProfileFromRepository(bld.SettingsBucket);
            }

                // Only successful builds update this, so a failed build does not count as a type
                // change.
                lastSuccessfulBehavior = SelectedBehavior;
            }

            return errString;
		}

        private void SetupToleranceSet(MetrologyBuilding bld)
        {
            SelectedBehavior.InitializeToleranceSet(bld.SettingsBucket.DefaultTolerances);
        }

		/// <summary>
		/// Will select the correct behavior based on the input toys
		/// </summary>
		/// <returns>An instance of the correct behavior to match input toys</returns>
		private async Task<GeometryBehavior> AutoSenseBehavior(List<PlaneToy> planes, List<IPointReducible> ptReducibles, CancellationToken cancelToken)
		{
			var pointToys = new List<PointToy>(ptReducibles.Count);

			foreach (var ptReducible in ptReducibles)
			{
				if (ptReducible is PointToy pt)
				{
					pointToys.Add(pt);
					continue;
				}

				pointToys.Add(new PointToy
				{
					Name = ((Toy)ptReducible).Name,
					Point = ptReducible.GetReduciblePoint()
				});
			}

            //Check for the condition where to many points have been pushed into a smart feature
            //If we have more than 30 points, the projections of those points onto part features
            //vary too much to trust the last selected behavior
            if (lastPointCount >= MaxPointsForAutoSense && lastSuccessfulBehavior != null)
            {
                //run projections of the current points against our actual geometry
                //if (make sure) there is at least one point projection with an RMS distance greater than 250um
                //it is highly unlikely that we meant to combine points that projected on the same feature for a cylinder
                var actGeom = parentConstruction.GetActualPhysicalToy()?.GetGeometry();

                // With no actual geometry to project onto, the earlier choice is kept.
                if(actGeom == null)
                {
                    return lastSuccessfulBehavior;
                }

                var pt = new ProjectionTask(actGeom.Yield());

                pt.DoProjection(null, null, pointToys, null, null, new CancellationToken());

                // A single point farther than 0.25 from the actual geometry, on either side, is
                // enough to run the full sensing again.
                if (!pt.Results.Any(res => Math.Abs(res.SignedDistance) > SameFeatureTypeToleranceForHighPointCount))
                {
                    //return the previously selected behavior as this type most likely works for these points
                    return lastSuccessfulBehavior;
                }

                logger.Debug("Measurements don't match previously selected feature, reattempting guess with subset of pts.");
            }

            //Limit to a random subset, to make sure we can compute an AutoFeature Points behavior in a reasonable time
            //Use 60 to return 30 - both of which are much higher than our threshold for avoiding the issue this solves
            pointToys.GetLimitedSubset(MaxPointsForAutoSense * 2);

            // This count decides whether the next build may skip sensing, through the check
            // against MaxPointsForAutoSense above.
            lastPointCount = pointToys.Count;

            logger.Trace($"AutoFeature Compute - pts: {pointToys.Count}");

            // Too few points for any fit: 0 points give no shape, 1 a point and 2 a line.
            switch (pointToys.Count)
                {
                    case 0:
                        return new UnknownBehavior();
                    case 1:
                        return new PointBehavior();
                    case 2:
                        return new LineBehavior();
                    default:
                        break;
                }

                double tolerance = 0;

            //for non-FV fitting this happens in FirstPass
            if (tolerance == 0)
            {
                var points = pointToys
                    .Select(p => p.GetReduciblePoint()).ToList();
                var fps = points.Find2FarthestPoints();
                // With fewer than two farthest points the tolerance stays 0 and the clamp raises
                // it to MinTolerance.
                if (fps.Count == 2)
                {
                    var p1 = fps.First();
                    var p2 = fps[1];
                    var dist = p1.Distance(ref p2);
                    tolerance = dist * SizeRatioTolerance;
                }
            }
            // The tolerance is clamped to the range 0.003 to 0.075. A 100 mm span gives 0.8, which
            // is clamped to 0.075. A 2 mm span gives 0.016, which is kept. A 0.2 mm span gives
            // 0.0016, which is raised to 0.003.
            tolerance = Math.Min(MaxTolerance, Math.Max(tolerance, MinTolerance));

            var boundedPlane = planes.Count == 1 ? planes.First().BoundedPlaneGeom : null;

            var line1Error = await TestFit(new LineFit(), pointToys, cancelToken, boundedPlane);

            if (line1Error >= 0 && line1Error <= tolerance)
            {
                return new LineBehavior();
            }

            // Three points always lie on a plane, and a circle would need a projection plane to be
            // worth testing.
            if(pointToys.Count == 3 && boundedPlane == null)
            {
                //don't waste effort checking a circle here on 3 points without a defined projection plane
                return new PlaneBehavior();
            }

            double plane1Error = await TestFit(new PlaneFit(), pointToys, cancelToken);

            // && binds tighter than ||, so this is true either when the plane fit is within
            // tolerance or when a projection plane was given.
            bool checkPlaneFirstWillMakePlane = plane1Error >= 0 && plane1Error < tolerance || boundedPlane != null;

            var circleTask = TestFit(new CircleFit(), pointToys, cancelToken, boundedPlane);
            // A sphere fit needs at least 4 points and a cylinder fit at least 5. Both are skipped
            // when the points already pass as planar.
            var sphereTask = pointToys.Count >= 4 && !checkPlaneFirstWillMakePlane ? TestFit(new SphereFit(), pointToys, cancelToken) : null;
            var cylinderTask = pointToys.Count >= 5 && !checkPlaneFirstWillMakePlane ? TestFit(new CylinderFit(), pointToys, cancelToken) : null;

            // Every started fit finishes here, so the cylinderTask awaits further down return a
            // completed result.
            await Task.WhenAll(new List<Task> { circleTask, sphereTask, cylinderTask }.Where(task => task != null).ToArray());

            var circleError = await circleTask;
            var sphereError = sphereTask == null ? -1 : await sphereTask;

            var fitTests = new List<FitTest>
            {
                new FitTest {error = circleError, behavior = new CircleBehavior()},
                new FitTest {error = sphereError, behavior = new SphereBehavior()}
            };

            // With a projection plane given, the points are already treated as planar, so a plane
            // does not compete here.
            if (boundedPlane == null)
            {
                fitTests.Add(new FitTest { error = plane1Error, behavior = new PlaneBehavior() });
            }

            var minError = double.MaxValue;
            GeometryBehavior resultBehavior = null;

            foreach (var fitTest in fitTests)
            {
                // A negative error means the fit failed and is skipped. An equal error still
                // replaces the earlier one, so a tie goes to the later entry in the order circle,
                // sphere, plane.
                if (fitTest.error < 0 || fitTest.error > minError) continue;

                minError = fitTest.error;
                resultBehavior = fitTest.behavior;
            }

            // loosen the tolerance here, since often when we see six points
            // and flip from a sphere to a cylinder,
            // the points actually pretty much sit on a cylinder
            // but a sphere's projection of the could still match well
            if (resultBehavior != null && minError <= tolerance)
            {
                // A plane that also passes as a circle within tolerance is reported as a circle.
                if (resultBehavior is PlaneBehavior)
                {
                    if (circleError >= 0 && circleError < tolerance)
                    {
                        return new CircleBehavior();
                    }

                    return new PlaneBehavior();
                }

                if (resultBehavior is SphereBehavior)
                {
                    // This branch runs only when a projection plane exists, since otherwise no
                    // sphere fit was started.
                    if (checkPlaneFirstWillMakePlane)
                    {
                        if (circleError >= 0 && circleError < tolerance)
                        {
                            return new CircleBehavior();
                        }

                        if (plane1Error >= 0 && plane1Error < tolerance)
                        {
                            return new PlaneBehavior();
                        }
                    }

                    // With exactly 5 points a sphere wins only if it uses less than 15% of the
                    // tolerance. For example, with a tolerance of 0.05 the sphere RMS must be
                    // below 0.0075, otherwise a cylinder is chosen.
                    if (pointToys.Count == 5 && sphereError >= tolerance * MaxPercentToleranceConsumedBySphereToWinAt5Points)
                    {
                        return new CylinderBehavior();
                    }

                    if (pointToys.Count > 5)
                    {
                        var cylinderError2 = cylinderTask == null ? -1 : await cylinderTask;

                        logger.Trace($"AutoFeature Cylinder result RMS = {cylinderError2}");

                        if (cylinderError2 >= 0 && cylinderError2 < tolerance)
                        {
                            // A sphere beats a cylinder only at half the cylinder's RMS or less.
                            // The zero check keeps the ratio from dividing by zero when the
                            // cylinder fits exactly.
                            if (sphereError < cylinderError2 && !cylinderError2.IsZeroWithinTolerance(1e-14) && sphereError / cylinderError2 <= RequiredRatioForSphereToBeatCylinder)
                            {
                                return new SphereBehavior();
                            }

                            return new CylinderBehavior();
                        }
                    }
                }

                return resultBehavior;
            }
            else
            {
                //if none of the iterators resolved it, then if there are more than 5 input toys
                //we should check if maybe it's a cylinder.
                var cylinderError2 = cylinderTask == null ? -1 : await cylinderTask;

                logger.Trace($"AutoFeature2 Cylinder result RMS = {cylinderError2}");

                if (cylinderError2 >= 0 && cylinderError2 < tolerance)
                {
                    return new CylinderBehavior();
                }
            }

            // None of the guesses resulted in a reasonable match, so just check as points (to attempt at a trial best fit if other criteria fail)
            return new PointBehavior
            {
                DesiredConstructionMethod = ConstructionMethod.FitToPoints
            };
		}

        private static Task<double> TestFit(GeometryFit fit, List<PointToy> points, CancellationToken token, GARSALIA.Geometry.Plane projectionPlane = null)
		{
            return Task.Run(() =>
            {
                var intPoints = points.Cast<IPointReducible>().ToList();

                GeometryFitHelper.PushDataIntoFit(intPoints, fit, projectionPlane);

                // The fit is told to ignore the points' offset from the plane.
                if (projectionPlane != null)
                {
                    if (fit is PlanarGeometryFit planeFit)
	                {
                        planeFit.IgnorePlanarOffset = true;
	                }
                }

                // -1 marks a failed guess or fit, and every caller treats a negative error as "no
                // result".
                if (!fit.Guess(token))
                    return -1;

                if (!fit.RunFit(token))
                    return -1;

                return fit.ErrorStatistics.Rms.Value;
            });
		}

        private static bool CheckForExtraneousInputs(List<PhysicalToy> physicalToys, out List<PlaneToy> planes, out List<IPointReducible> ptReducibles)
        {
            planes = physicalToys.OfType<PlaneToy>().ToList();
            ptReducibles = physicalToys.OfType<IPointReducible>().ToList();

            // Anything that is neither a plane nor point-reducible counts as extra, and any extra
            // input blocks sensing.
            var extraToys = physicalToys.Count - planes.Count - ptReducibles.Count;

            var hadExtraToys = extraToys > 0;

            if (hadExtraToys)
            {
                logger.Warn("feature polluted - auto feature blocked");
            }

            return hadExtraToys;
        }

        /// <summary>
        /// Adds the construction method specific geometry toys
        /// </summary>
        public override MetrologyBuildingToy MakeToy()
		{
            return SelectedBehavior.MakeToy();
		}

		/// <summary>
		/// Get a criteria set for this feature in some frame of reference
		/// </summary>
		/// <param name="frameOfReference">The transform describing the coordinates of the frame of reference</param>
		/// <returns>A new criteria set for this feature</returns>
		public override List<ICriteriaDouble> GetCriteriaSetInFrame(NTransform frameOfReference)
		{
		    return SelectedBehavior.GetCriteriaSetInFrame(frameOfReference);
		}

        public override bool AutoExtractNearbyNominal(GeometryBase actualGeom, MetrologyBuilding bld, IRemoveFromBuilding toyRemover)
        {
            // After a type change the old nominal belongs to a different shape, so it is removed
            // before the new behavior extracts its own.
            if (behaviorChangedDuringLastComputation)
            {
                var oldNom = parentConstruction.GetNominal();

                if(oldNom != null)
                {
                    toyRemover.RemoveToys(oldNom.Yield());
                }
            }

            return SelectedBehavior.AutoExtractNearbyNominal(actualGeom, bld, toyRemover);
        }

        class FitTest
        {
            public double error;
            public GeometryBehavior behavior;
        }

        public override void MakeInputContainers(Construction construction)
        {
            base.MakeInputContainers(construction);

            // Keeps the inner behavior pointed at the construction that owns the input containers.
            selectedBehavior.parentConstruction = construction;
        }

        public GeometryBehavior SelectedBehavior
        {
            get
            {
                return selectedBehavior;
            }
            private set
            {
                selectedBehavior = value;

                // Every assigned behavior is tied to the same construction as this wrapper.
                selectedBehavior.parentConstruction = parentConstruction;
            }
        }

        public override GarsaliaThreadSafeDictionary<CriteriaId, ISetHighTolerance> CriteriaTolerances
        {
            get
            {
                return SelectedBehavior.CriteriaTolerances;
            }
            set
            {
                SelectedBehavior.CriteriaTolerances = value;
            }
        }

        public override Dictionary<CriteriaId, double> CriteriaNominalOverrides
        {
            get
            {
                return SelectedBehavior.CriteriaNominalOverrides;
            }
            set
            {
                SelectedBehavior.CriteriaNominalOverrides = value;
            }
        }

        #endregion
    }
}

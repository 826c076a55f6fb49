/*
 * Builds and evaluates circle features for metrology constructions. DoConstructionMethod turns the
 * chosen construction method and its input bucket into a CircleToy in one of several ways: fitting
 * or extracting through base-class helpers, intersecting two input surfaces, using one probed
 * point on a plane, placing a circle at a radius on a cone or between two lines, or copying
 * measured geometry. SetOutputToy then moves the computed geometry into the existing toy, and
 * SetBehaviorSpecificFitInfo configures the CircleFit used for fitting. GetCriteriaSetInFrame and
 * GetLinearAndAngularErrors compare the parent construction's nominal with its actual toy to
 * report position, direction and size deviations.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Metrology.Constructions;
using GARSALIA.Geometry;
using GARSALIA.Fitting.Geometry;
using static GARSALIA.Geometry.CircleFactory;
using GARSALIA.Logging;
using GARSALIA.Data.Framework.Interfaces;
using GARSALIA.Data.Framework;
using GARSALIA.Optimization;
using GARSALIA.CloudOperations;
using System.Threading;

namespace GARSALIA.Data.Metrology
{
    /// <summary>
    /// Declares schema 1 for this type; the deserializing constructor migrates data saved under an
    /// earlier schema.
    /// </summary>
    [Blur("CircleBehavior", 1)]
    public class CircleBehavior : GeometryBehavior, ISingleInputPlanable
    {
        /// <summary>
        /// Maps the generic Origin* criteria ids to the Center* ids a circle reports. It is applied
        /// only when loading data saved with a schema below 1.
        /// </summary>
        private static readonly Dictionary<Criteria, Criteria> CriteriaToBeConverted = new Dictionary<Criteria, Criteria>()
        {
            {Criteria.OriginX, Criteria.CenterX },
            {Criteria.OriginY, Criteria.CenterY },
            {Criteria.OriginZ, Criteria.CenterZ },
            {Criteria.OriginMag, Criteria.CenterMag },
            {Criteria.OriginR, Criteria.CenterR },
            {Criteria.OriginTheta, Criteria.CenterTheta }
        };
        /// <summary>
        /// Lists every method the switch in DoConstructionMethod builds, plus Auto. The switch has
        /// no Auto case, so Auto reaching it would fall to the default branch and throw.
        /// </summary>
        private static readonly HashSet<ConstructionMethod> _availableConstructionMethods = new System.Collections.Generic.HashSet<ConstructionMethod>()
        {
            ConstructionMethod.Auto,
            ConstructionMethod.FitToPoints,
            ConstructionMethod.FitToCloud,
            ConstructionMethod.ExtractFromCloud,
            ConstructionMethod.ExtractFromMesh,
            ConstructionMethod.SinglePointCircle,
            ConstructionMethod.CylinderPlaneIntersection,
            ConstructionMethod.ConePlaneIntersection,
            ConstructionMethod.ConeCylinderIntersection,
            ConstructionMethod.ConeConeIntersection,
            ConstructionMethod.PlaneSphereIntersection,
            ConstructionMethod.AtRadiusOnCone,
            ConstructionMethod.FromTangentLinesAtRadius,
            ConstructionMethod.MeasuredGeometry
        };
        private static readonly ILogIt logger = LogItFactory.Instance.GetLogger(nameof(CircleBehavior));

        /// <summary>
        /// Only this constructor assigns _settings; the copy and deserializing constructors do not
        /// assign it themselves.
        /// </summary>
        public CircleBehavior()
        {
            _settings = new CircleBehaviorSettings();
        }

        public CircleBehavior(CircleBehavior other) : base(other)
        {
        }

        protected CircleBehavior(BlurSerializer s) : base(s)
        {
            // Older saves used Origin* ids for the center criteria, so those ids are renamed in
            // place using the map above.
            if (s.GetSavedSchema<CircleBehavior>(this) < 1)
            {
                ConvertCriteriaIds(CriteriaToBeConverted);
            }
        }

        /// <summary>
        /// Casts the base Settings, so it throws InvalidCastException if a settings object of
        /// another type was assigned.
        /// </summary>
        public CircleBehaviorSettings CircleBehaviorSettings => (CircleBehaviorSettings)Settings;

        public override string DescriptiveName => Strings.Circle;

        /// <summary>
        /// True only when the desired method is SinglePointCircle, which builds the circle from one
        /// probed point.
        /// </summary>
        public override bool SinglePointMeasurement => this.DesiredConstructionMethod == ConstructionMethod.SinglePointCircle;

        public override bool AllowOutputType(PrescribedChild type)
        {
            // Adds Outside and Inside to whatever output types the base class allows.
            return type == PrescribedChild.Outside || type == PrescribedChild.Inside || base.AllowOutputType(type);
        }

        public override HashSet<ConstructionMethod> AvailableConstructionMethods => _availableConstructionMethods;

        public override HashSet<ConstructionMethod> SelectableConstructionMethods => AvailableConstructionMethods;

        public override MetrologyBuildingToy MakeToy() => new CircleToy();

        /// <summary>
        /// The extraction is seeded with the circle taken from physToy, so GetGeometry must return
        /// a Circle; the projection plane is passed along even when it is null.
        /// </summary>
        protected override GeometryExtraction GetGeometryExtraction(PhysicalToy physToy, BoundedPlane? projectionPlane) =>
            new CircleExtraction((Circle) physToy.GetGeometry()) {projectionPlaneInWorld = projectionPlane, FeatureName = this.parentConstruction.Name};

        protected override bool FilterCloudToFaces => false;

        /// <summary>
        /// Builds a new circle toy for one construction method. On success it returns a CircleToy
        /// and fills contributors with the contributors of the inputs used; on failure it returns
        /// null, with reasonInvalid set in every branch of this method. The ref contributors
        /// argument is replaced by a fresh set, not appended to. Input lists are indexed directly,
        /// so the bucket must already hold the planes, cones, cylinders, spheres, lines, point toys
        /// or physical toys each method reads.
        /// </summary>
        protected override PhysicalToy DoConstructionMethod(ConstructionMethod method, InputBucketContents ib, bool isNominal, IRemoveFromBuilding toyRemover, CancellationToken cancellationToken,
            ref HashSet<INTransform> contributors, out string reasonInvalid)
        {
            string msg = default;
            // Captured before the switch; the fit branch clears it, so only non-fit results can be
            // flipped at the end.
            var reverseNormal = CircleBehaviorSettings.Planar.ReverseDirection;
            reasonInvalid = null;
            contributors = new HashSet<INTransform>();
            Circle circle = null;
            switch (method)
            {
                case ConstructionMethod.FitToPoints:
                case ConstructionMethod.FitToCloud:
                    // The fit receives the Planar settings directly, so the final reversal is
                    // skipped for fitted circles.
                    reverseNormal = false;
                    circle = (Circle) DoGeomFit(isNominal, ib, method, CircleBehaviorSettings.Planar, CircleBehaviorSettings.Radial, contributors, toyRemover, cancellationToken, out reasonInvalid);
                    break;
                case ConstructionMethod.ExtractFromCloud:
                    circle = (Circle)ExtractFromCloud(ib, typeof(Circle), toyRemover, cancellationToken, contributors, out reasonInvalid);
                    break;
                case ConstructionMethod.ExtractFromMesh:
                    circle = (Circle)ExtractFromMesh(ib, typeof(Circle), toyRemover, cancellationToken, contributors, out reasonInvalid);
                    break;
                case ConstructionMethod.CylinderPlaneIntersection:
                {
                    var plane = ib.Planes[0];
                    var cyl = ib.Cylinders[0];
                    // MakeCircle's message is not used here or in the other intersection branches;
                    // every failure reports the generic intersection-not-found text.
                    if (MakeCircle(plane.GetPlane(), cyl.CylinderGeom, out circle, out msg))
                    {
                        contributors.UnionWith(plane.GetContributors());
                        contributors.UnionWith(cyl.GetContributors());
                    }
                    else
                    {
                        reasonInvalid = Strings.Intersection_not_found;
                    }
                    break;
                }
                case ConstructionMethod.PlaneSphereIntersection:
                {
                    var sphere = ib.Spheres[0];
                    var plane = ib.Planes[0];
                    if (MakeCircle(sphere.SphereGeom, plane.GetPlane(), out circle, out msg))
                    {
                        contributors.UnionWith(sphere.GetContributors());
                        contributors.UnionWith(plane.GetContributors());
                    }
                    else
                    {
                        reasonInvalid = Strings.Intersection_not_found;
                    }
                    break;
                }
                case ConstructionMethod.ConePlaneIntersection:
                {
                    var plane = ib.Planes[0];
                    var cone = ib.Cones[0];
                    if (MakeCircle(plane.GetPlane(), cone.ConeGeom, out circle, out msg))
                    {
                        contributors.UnionWith(plane.GetContributors());
                        contributors.UnionWith(cone.GetContributors());
                    }
                    else
                    {
                        reasonInvalid = Strings.Intersection_not_found;
                    }
                    break;
                }
                case ConstructionMethod.ConeCylinderIntersection:
                {
                    var cone = ib.Cones[0];
                    var cyl = ib.Cylinders[0];
                    if (MakeCircle(cone.ConeGeom, cyl.CylinderGeom, out circle, out msg))
                    {
                        contributors.UnionWith(cone.GetContributors());
                        contributors.UnionWith(cyl.GetContributors());
                    }
                    else
                    {
                        reasonInvalid = Strings.Intersection_not_found;
                    }
                    break;
                }
                case ConstructionMethod.SinglePointCircle:
                {
                    IPlanar projPlane;
                    // The projection plane comes from the construction's nominal, which must be
                    // planar, or from exactly one input plane. A break here leaves circle null, so
                    // the method returns null with the reason set.
                    if (CircleBehaviorSettings.UseNominalCircleForSinglePointCircleProjectionPlane)
                    {
                        if (parentConstruction.GetNominalOrComputedNominal() is IPlanar plannarType)
                        {
                            projPlane = plannarType;
                        }
                        else
                        {
                            reasonInvalid = Strings.Missing_planar_nominal;
                            break;
                        }
                    }
                    else
                    {
                        if (ib.Planes.Count != 1)
                        {
                            reasonInvalid = Strings.Missing_a_single_plane;
                            break;
                        }
                        else
                        {
                            projPlane = ib.Planes[0];
                        }
                       
                    }
                  
                    // Only the first point toy is read. Its target offset goes to MakeCircle, and
                    // a failure is reported as the point lying farther from the plane than the
                    // probe radius.
                    var pointToy = ib.PointToys[0];

                    if (MakeCircle(projPlane.GetPlane(), pointToy.GetReduciblePoint(), pointToy.GetTargetOffset(), out circle, out msg))
                    {
                        // A nominal used as the projection plane may not be a PhysicalToy; in that
                        // case only the point toy adds contributors.
                        if (projPlane is PhysicalToy projPhysToy)
                        {
                            contributors.UnionWith(projPhysToy.GetContributors());
                        }
                        contributors.UnionWith(pointToy.GetContributors());
                    }
                    else
                        reasonInvalid = Strings.Point_to_plane_distance_exceeds_probe_radius;
                    break;
                }
                case ConstructionMethod.ConeConeIntersection:
                {
                    var cone1 = ib.Cones[0];
                    var cone2 = ib.Cones[1];
                    if (MakeCircle(cone1.ConeGeom, cone2.ConeGeom, out circle, out msg))
                    {
                        contributors.UnionWith(cone1.GetContributors());
                        contributors.UnionWith(cone2.GetContributors());
                    }
                    else
                    {
                        reasonInvalid = Strings.Intersection_not_found;
                    }
                    break;
                }
                case ConstructionMethod.AtRadiusOnCone:
                {
                    // A radius of zero or below is rejected before any cone input is read.
                    var radius = CircleBehaviorSettings.DesiredRadius;
                    if (radius <= 0)
                    {
                        reasonInvalid = Strings.InvalidRadius;
                        break;
                    }

                    var srcCone = ib.Cones[0];
                    if (MakeCircleAtRadiusOnCone(srcCone.ConeGeom, radius, out circle))
                        contributors.UnionWith(srcCone.GetContributors());
                    else
                        reasonInvalid = Strings.Invalid_inputs;
                    break;
                }
                case ConstructionMethod.FromTangentLinesAtRadius:
                {
                    var radius = CircleBehaviorSettings.DesiredRadius;
                    if (radius <= 0)
                    {
                        reasonInvalid = Strings.InvalidRadius;
                        break;
                    }

                    var l1 = ib.Lines[0].LineGeom;
                    var l2 = ib.Lines[1].LineGeom;
                    var plane = ib.Planes.FirstOrDefault()?.GetPlane();
                    // Unlike the other factory calls, a non-null return here counts as failure and
                    // null as success. The plane is optional and is null when the bucket has no
                    // plane.
                    if (MakeCircleWithRadiusGivenTangentLines(radius, l1, l2, out circle, CircleBehaviorSettings.DesiredQuadrant, plane) != null)
                        reasonInvalid = Strings.Invalid_inputs;
                    else
                    {
                        contributors.UnionWith(ib.Lines[0].GetContributors());
                        contributors.UnionWith(ib.Lines[1].GetContributors());
                    }
                    break;
                }
                case ConstructionMethod.MeasuredGeometry:
                {
                    var src = ib.PhysicalToys[0];
                    // The cast requires the source toy's geometry to be a Circle.
                    circle = (Circle)src.GetGeometry().MakeCopy();
                    contributors.UnionWith(src.GetContributors());
                    
                    break;
                }
                default:
                    throw new InvalidOperationException();
            }

            // Every failed branch leaves circle null, so the reason set above goes back to the
            // caller with a null toy.
            if (circle == null)
                return null;

            // Flips the normal only for actual (non-nominal) results with ReverseDirection set.
            // The non-short-circuit & evaluates both operands but gives the same result as &&.
            if (!isNominal & reverseNormal)
                circle.ReverseNormalDirection();

            return new CircleToy { CircleGeom = circle};
        }

        /// <summary>
        /// Replaces only the geometry, so the existing toy instance stays in place for whatever
        /// already refers to it.
        /// </summary>
        protected override void SetOutputToy(Toy existingToy, Toy newComputedToy)
        {
            var existing = (CircleToy) existingToy;
            var computed = (CircleToy) newComputedToy;
            existing.CircleGeom = computed.CircleGeom;
        }
        protected override GeometryFit GetGeometryFitInstance => new CircleFit();
        /// <summary>
        /// Sets the fit algorithm on the CircleFit and locks the radius, or passes null when
        /// locking is off. A non-null projection plane also sets IgnorePlanarOffset.
        /// </summary>
        protected override void SetBehaviorSpecificFitInfo(GeometryFit fit, Plane? projectionPlane)
        {
            var rsf = (CircleFit) fit;
            rsf.desiredFitType = CircleBehaviorSettings.DesiredFitAlgorithm;
            rsf.LockRadius = CircleBehaviorSettings.UseLockedRadius ? CircleBehaviorSettings.LockedRadius : null;

            if (projectionPlane != null)
                rsf.IgnorePlanarOffset = true;
        }

        public override bool AutoExtractNearbyNominal(GeometryBase actualGeom, MetrologyBuilding bld, IRemoveFromBuilding a)
        {
            return AutoExtractNearbyNominalWorker(actualGeom, bld);
        }

        /// <summary>
        /// Adds a circularity check to the base defaults; that is also the type
        /// PrimaryFormCheckType reports.
        /// </summary>
        public override List<GDTCheckToy> GetDefaultGdtChecks()
        {
            var checks = base.GetDefaultGdtChecks();
            checks.Add(new GDTCheckCircularityToy());
            return checks;
        }

        public override Type PrimaryFormCheckType => typeof(GDTCheckCircularityToy);

        /// <summary>
        /// Appends these criteria to the base list, in this order: center X, Y and magnitude in
        /// frameOfReference, diameter, radius, distance to axis, Z, normal angle, cylindrical
        /// radius and angle, then max/min deviation. Nominal values come from the nominal or
        /// computed nominal, and actual values come from the actual toy. A missing or invalid side
        /// leaves its values unset.
        /// </summary>
        public override List<ICriteriaDouble> GetCriteriaSetInFrame(NTransform frameOfReference)
        {
            var criteria = base.GetCriteriaSetInFrame(frameOfReference);
            var nom = parentConstruction.GetNominalOrComputedNominal();
            var actual = parentConstruction.GetActualPhysicalToy();

            var xyCrit = new CriteriaCoordinate();
            // The angle between the nominal and actual normals has a target of 0.
            var angCrit = new CriteriaAngle(Criteria.AngleBetween) { Nominal = 0.0 };
            var actualDirection = NVector3.Invalid;
            var radiusCrit = new CriteriaLength(Criteria.Radius);
            var diameterCrit = new CriteriaLength(Criteria.Diameter);

            if (nom != null && nom.Valid)
            {
                xyCrit.Nominal = nom.GetReduciblePoint();

                //Get the angle between normals
                if (nom is IDirection nomDir && nomDir.GetDirection().IsValid())
                {
                    if (actual is IDirection actualDir && actualDir.GetDirection().IsValid() && actual.Valid)
                    {
                        // Despite its name, actualDirection holds the nominal's direction. It is
                        // set only when both directions are valid, and it later gates and orients
                        // the distance-to-axis value.
                        actualDirection = nomDir.GetDirection();
                        var actualDir2 = actualDir.GetDirection();
                        angCrit.Actual = actualDirection.AngleBetweenIgnoreSign(actualDir2);
                    }
                }

                //Get radius/diameter
                if (nom is IRadius nomRadius)
                {
                    radiusCrit.Nominal = nomRadius.Radius;
                    // Diameter is twice the radius; for example, a radius of 5 gives a diameter of
                    // 10.
                    diameterCrit.Nominal = radiusCrit.Nominal * 2;
                }
            }

            if (actual != null && actual.Valid)
            {
                xyCrit.Actual = actual.GetReduciblePoint();
                if (actual is IRadius actualRadius)
                {
                    radiusCrit.Actual = actualRadius.Radius;
                    diameterCrit.Actual = radiusCrit.Actual * 2;
                }
            }

            var compIds = ComponentIds.CreateCenter();
            var cylCompIds = CylindricComponentIds.CreateCenter();

            xyCrit.GetComponentCriteriaInFrame(frameOfReference, compIds, out CriteriaLength xCrit, out CriteriaLength yCrit, out CriteriaLength magCrit, out CriteriaLength zCrit);
            // This call also yields cylindrical z and magnitude criteria, but neither is added to
            // the list.
            xyCrit.GetComponentCriteriaCylindricInFrame(frameOfReference, cylCompIds, out CriteriaLength rad, out CriteriaAngle theta, out CriteriaLength zCylCrit, out CriteriaLength magCylCrit);
            theta.UnwrapAngles(false);
            var distanceToAxis = new CriteriaLength(Criteria.DistanceToAxis);

            if (xyCrit.Nominal.IsValid() && actualDirection.IsValid())
            {
                if (xyCrit.Actual.IsValid())
                {
                    // Measures from the actual center to the line through the nominal center along
                    // the nominal normal, with a target of 0. A center shifted only along the
                    // normal therefore reads 0.
                    distanceToAxis.Actual = xyCrit.Actual.DistanceFromAxisToPointGivenStartAndDirection(xyCrit.Nominal, actualDirection);
                    distanceToAxis.Nominal = 0;
                }
            }

            criteria.Add(xCrit);
            criteria.Add(yCrit);
            criteria.Add(magCrit);
            criteria.Add(diameterCrit);
            criteria.Add(radiusCrit);
            criteria.Add(distanceToAxis);
            criteria.Add(zCrit);

            criteria.Add(angCrit);
            criteria.Add(rad);
            criteria.Add(theta);
            AddMaxMinDeviationToCriteria(criteria);

            return criteria;
        }

        /// <summary>
        /// Returns null unless the nominal and actual are both planar and valid. Otherwise it
        /// returns the actual origin's x and y in the nominal's frame, the normal's two angular
        /// deviations from the nominal Z axis, and the unsigned total angle between them.
        /// </summary>
        public override Tuple<double[], double[], double> GetLinearAndAngularErrors()
        {
            var nominal = parentConstruction.GetNominalOrComputedNominal();
            var actual = parentConstruction.GetActualPhysicalToy();

            if (nominal is not IPlanar nomPlanar) return null;
            if (actual is not IPlanar actPlanar) return null;
            if (!nominal.Valid || !actual.Valid)
                return null;

            var actOrigin = actual.GetPosition();
            var actNormalDirection = actPlanar.GetPlane().normal;
            var nomTransform = nominal.Transform;

            // Maps the actual origin through !nomTransform into the nominal's local coordinates;
            // only x and y are returned.
            var locOrigin = !nomTransform * actOrigin;
            var (x, y) = actNormalDirection.GetAngularDeviationFromZAxisInFrame(nomTransform);

            // This angle just goes out directly from the central axis
            double gapRedStraight = nomTransform.GetZAxis().AngleBetweenIgnoreSign(actNormalDirection);
            return new Tuple<double[], double[], double>(new[] { locOrigin.x, locOrigin.y }, new[] { x, y }, gapRedStraight);
        }

        /// <summary>
        /// Adds the size, form, position, concentricity and runout checks a circle accepts to the
        /// base types.
        /// </summary>
        public override List<Type> ValidGdtCheckTypesForBehavior()
        {
            var types = base.ValidGdtCheckTypesForBehavior();
            types.Add(typeof(GDTCheckDiameterToy));
            types.Add(typeof(GDTCheckRadiusToy));
            types.Add(typeof(GDTCheckCircularityToy));
            types.Add(typeof(GDTCheckCylindricityToy));
            types.Add(typeof(GDTCheckTruePositionToy));
            types.Add(typeof(GDTCheckCompositeTruePositionToy));
            types.Add(typeof(GDTCheckConcentricityToy));
            types.Add(typeof(GDTCheckCircularRunoutToy));
            types.Add(typeof(GDTCheckTotalRunoutToy));
            return types;
        }

        public override bool CanBeDatum => true;
    }
}

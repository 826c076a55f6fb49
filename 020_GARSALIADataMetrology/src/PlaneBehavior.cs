/*
 * Builds the geometry of a plane construction and reports how it deviates. DoConstructionMethod
 * turns the inputs for the chosen construction method into a BoundedPlane and gathers the
 * contributing transforms. It also reverses the normal of actual (non-nominal) results when the
 * settings ask for it. The fit-based methods go through DoGeomFit, and the overrides
 * GetGeometryFitInstance, SetBehaviorSpecificFitInfo and PostFitActions supply the plane fit
 * object, its fit type and the bounds set after the fit. Once a plane exists,
 * GetCriteriaSetInFrame and GetLinearAndAngularErrors compare the nominal (or computed nominal)
 * toy with the actual physical toy. Every option is read from the PlaneBehaviorSettings held in
 * Settings.
 */
using GARSALIA.CADAlignment;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Framework.Interfaces;
using GARSALIA.Data.Metrology.Constructions;
using GARSALIA.Data.Metrology.Physical_Toys;
using GARSALIA.Fitting;
using GARSALIA.Fitting.Geometry;
using GARSALIA.GDT;
using GARSALIA.Geometry;
using GARSALIA.Logging;
using GARSALIA.Meshing;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Runtime.CompilerServices;
using System.Threading;

namespace GARSALIA.Data.Metrology
{
    [Blur("PlaneBehavior", 0)]
    public class PlaneBehavior : GeometryBehavior
    {
        /// <summary>
        /// Only this constructor creates a fresh PlaneBehaviorSettings. The copy and deserializing
        /// constructors leave the settings to the base constructor.
        /// </summary>
        public PlaneBehavior() : base()
        {
            _settings = new PlaneBehaviorSettings();
        }

        public PlaneBehavior(PlaneBehavior other) : base(other)
        {
        }

        protected PlaneBehavior(BlurSerializer s) : base(s)
        {
        }

        /// <summary>
        /// Casts the base Settings, so it throws InvalidCastException if Settings holds any other
        /// settings type.
        /// </summary>
        public PlaneBehaviorSettings PlaneBehaviorSettings => (PlaneBehaviorSettings)Settings;
        public override bool AllowOutputType(PrescribedChild type)
        {
            // && binds before ||, so a Plane output is allowed whenever the method evaluates to
            // ExtractFromCloud. Every other case falls back to the base rule.
            return type == PrescribedChild.Plane && EvaluatesToMethod(ConstructionMethod.ExtractFromCloud) ||
                        base.AllowOutputType(type);
        }

        /// <summary>
        /// Both properties return the same static set, so every method that can be built can also
        /// be selected, and all callers share that one instance.
        /// </summary>
        public override HashSet<ConstructionMethod> AvailableConstructionMethods => _availableConstructionMethods;
        public override HashSet<ConstructionMethod> SelectableConstructionMethods => AvailableConstructionMethods;
        public override MetrologyBuildingToy MakeToy()
        {
            return new PlaneToy();
        }

        public override string DescriptiveName => Strings.Plane;

        /// <summary>
        /// The physical toy's geometry must be a BoundedPlane or the cast throws. The extraction is
        /// tagged with the owning construction's name.
        /// </summary>
        protected override GeometryExtraction GetGeometryExtraction(PhysicalToy physToy, BoundedPlane projectionPlane)
        {
            return new PlaneExtraction((BoundedPlane)physToy.GetGeometry()) { FeatureName = parentConstruction.Name };
        }

        protected override bool FilterCloudToFaces => true;

        /// <summary>
        /// Returns null when no plane was made, with reasonInvalid set either by the fit or
        /// extraction helpers or to the intersection message. Otherwise it returns a new PlaneToy
        /// that wraps the plane. The contributors argument is replaced by a new set, so whatever
        /// the caller passed in is dropped and the result holds only transforms from this method's
        /// inputs.
        /// </summary>
        protected override PhysicalToy DoConstructionMethod(ConstructionMethod method,
                                                                InputBucketContents ib,
                                                                bool isNominal,
                                                                IRemoveFromBuilding toyRemover,
                                                                CancellationToken cancellationToken,
                                                                ref HashSet<INTransform> contributors,
                                                                out string reasonInvalid)
        {
            reasonInvalid = null;

            // Read before the switch so the fit methods can turn it off. It is applied only after
            // a plane exists, and only to actual results.
            var reverseNormalDir = PlaneBehaviorSettings.Planar.ReverseDirection;
            contributors = new HashSet<INTransform>();

            BoundedPlane boundedPlane;
            PhysicalToy ptoy;
            PlaneToy p1, p2;
            string whyNot;

            switch (method)
            {
                case ConstructionMethod.FitToPoints:
                case ConstructionMethod.FitToCloud:
                    // Fitted planes never get the settings' reversal, so a fitted normal keeps the
                    // direction the fit produced.
                    reverseNormalDir = false;
                    boundedPlane = (BoundedPlane)DoGeomFit(isNominal, ib, method, PlaneBehaviorSettings.Planar, null, contributors, toyRemover, cancellationToken, out reasonInvalid);
                    break;
                case ConstructionMethod.ExtractFromCloud:
                    boundedPlane = (BoundedPlane)ExtractFromCloud(ib, typeof(BoundedPlane), toyRemover, cancellationToken, contributors, out reasonInvalid);
                    break;
                case ConstructionMethod.ExtractFromMesh:
                    boundedPlane = (BoundedPlane)ExtractFromMesh(ib, typeof(BoundedPlane), toyRemover, cancellationToken, contributors, out reasonInvalid);
                    break;
                case ConstructionMethod.PlanePlaneBisector:
                    // Uses exactly the first two planes, and passes OppositeBisectorPlane from the
                    // settings through to the factory.
                    p1 = ib.Planes[0];
                    p2 = ib.Planes[1];
                    if (PlaneFactory.MakePlane(p1.BoundedPlaneGeom, p2.BoundedPlaneGeom, PlaneBehaviorSettings.OppositeBisectorPlane,
                                                    out boundedPlane, out whyNot))
                    {
                        contributors.UnionWith(p1.GetContributors());
                        contributors.UnionWith(p2.GetContributors());
                    }
                    else
                    {
                        // On failure only the message is set, so the contributors stay empty for
                        // this method.
                        reasonInvalid = Strings.Intersection_not_found;
                    }

                    break;
                case ConstructionMethod.ConeConeIntersection:
                    var cone1 = ib.Cones[0];
                    var cone2 = ib.Cones[1];
                    if (PlaneFactory.MakePlane(cone1.ConeGeom, cone2.ConeGeom, out boundedPlane, out whyNot))
                    {
                        contributors.UnionWith(cone1.GetContributors());
                        contributors.UnionWith(cone2.GetContributors());
                    }
                    else
                    {
                        reasonInvalid = Strings.Intersection_not_found;
                    }

                    break;
                case ConstructionMethod.OffsetPlane:
                    // The first planar input must be a PhysicalToy or the cast throws. Its
                    // contributors are added whether or not it is a PlaneToy.
                    var p = (PhysicalToy)ib.Planars[0];
                    contributors.UnionWith(p.GetContributors());
                    if (p is PlaneToy pp)
                    {
                        // A PlaneToy's geometry is handed to the BoundedPlane constructor as the
                        // starting plane.
                        boundedPlane = new BoundedPlane(pp.BoundedPlaneGeom);
                    }
                    else
                    {
                        // For other toys the bounds come from half the geometry's size; for
                        // example, a size of 20 gives SetBoundingPoints(10, 10). A null geometry
                        // or size leaves default bounds. The frame comes from the toy's transform.
                        var size = p.GetGeometry()?.GetSize();
                        if (size != null)
                        {
                            boundedPlane = new BoundedPlane();
                            boundedPlane.SetBoundingPoints(size.Value / 2.0, size.Value / 2.0);
                        }
                        else
                        {
                            boundedPlane = new BoundedPlane();
                        }

                        boundedPlane.Transform = new NTransform(p.Transform);
                    }

                    // Moves the plane along its own Z axis. Because the settings default is 0.5,
                    // every offset plane is shifted unless the setting is changed to 0.
                    if (PlaneBehaviorSettings.PlaneOffset != 0)
                    {
                        boundedPlane.Frame.ShiftTranslationAlongZAxis(PlaneBehaviorSettings.PlaneOffset);
                    }

                    break;

                case ConstructionMethod.FromObjectAxis:
                    var toy = ib.AllToys[0];
                    if (toy is PhysicalToy phys)
                    {
                        contributors.UnionWith(phys.GetContributors());
                    }
                    // Keeps the origin of the first input transform, but the Z axis becomes that
                    // transform's axis named by FromObjectAxis; for example, Component.X turns the
                    // transform's X axis into the plane's Z.
                    var t = new NTransform(ib.Transforms[0].Transform);
                    t.SetOriginAndZAxis(t.GetTranslation(), t.GetAxis(PlaneBehaviorSettings.FromObjectAxis));
                    boundedPlane = new BoundedPlane { Frame = t };
                    // Bounds use a PlaneToy's world bounding points, or another physical toy's
                    // full size (not halved as in OffsetPlane), or 10 by 10 when that size is
                    // null.
                    if (toy is PlaneToy planeToy)
                    {
                        boundedPlane.SetBoundingPoints(planeToy.BoundedPlaneGeom.GetBoundingPointsInWorld());
                    }
                    else if (toy is PhysicalToy ptoy0)
                    {
                        var size = ptoy0.GetGeometry()?.GetSize();
                        if (size != null)
                        {
                            boundedPlane.SetBoundingPoints(size.Value, size.Value);
                        }
                        else
                        {
                            boundedPlane.SetBoundingPoints(10.0, 10.0);
                        }
                    }
                    else
                    {
                        // A toy that is not physical gets a fresh plane on the same frame with the
                        // 10 by 10 default.
                        boundedPlane = new BoundedPlane { Frame = t };
                        boundedPlane.SetBoundingPoints(10.0, 10.0);
                    }

                    break;
                case ConstructionMethod.PointAndDirection:
                    IPointReducible pointReducible;
                    IDirection dir;
                    // Chooses a point and a direction so that one object is not used as both. For
                    // example, with PointReducibles [A] and Directionals [A, B], A is removed from
                    // the direction candidates and B becomes the direction.
                    if (ib.PointReducibles.Count == 1)
                    {
                        pointReducible = ib.PointReducibles[0];
                        var forDir = ib.Directionals.ToList();
                        if (pointReducible is IDirection idir)
                            forDir.Remove(idir); //same object cant be both
                        dir = forDir[0];
                    }
                    else if (ib.Directionals.Count == 1)
                    {
                        // The mirror case: with one directional, that object is removed from the
                        // point candidates and the first remaining one becomes the point.
                        var forPt = ib.PointReducibles.ToList();
                        dir = ib.Directionals[0];
                        if (dir is IPointReducible iptr)
                            forPt.Remove(iptr); //same object cant be both
                        pointReducible = forPt[0];
                    }
                    else
                    {
                        // With several of each, the first point-reducible and the second
                        // directional are taken.
                        pointReducible = ib.PointReducibles[0];
                        dir = ib.Directionals[1];
                    }

                    if (pointReducible is PhysicalToy ptoy1)
                    {
                        contributors.UnionWith(ptoy1.GetContributors());
                    }

                    if (dir is PhysicalToy ptoy2)
                    {
                        contributors.UnionWith(ptoy2.GetContributors());
                    }

                    boundedPlane = new BoundedPlane();
                    // The origin is the reduced point and the Z axis is the direction. No bounding
                    // points are set for this method.
                    boundedPlane.Frame.SetOriginAndZAxis(pointReducible.GetReduciblePoint(), dir.GetDirection());
                    break;
                case ConstructionMethod.MeasuredGeometry:
                    // Copies the first physical toy's geometry, which must be a BoundedPlane or
                    // the cast throws.
                    ptoy = ib.PhysicalToys[0];
                    boundedPlane = (BoundedPlane)ptoy.GetGeometry().MakeCopy();
                    contributors.UnionWith(ptoy.GetContributors());
                    break;
                default:
                    // Any method without a case above throws here, including Auto from the
                    // available set.
                    throw new InvalidOperationException();
            }

            // Covers fit, extraction and factory results that left no plane.
            if (boundedPlane is null)
            {
                return null;
            }

            // Nominal planes are never reversed. Actual planes are flipped only when
            // ReverseDirection is set and the method was not a fit.
            if (!isNominal && reverseNormalDir)
            {
                boundedPlane.ReverseNormalDirection();
            }

            return new PlaneToy() { BoundedPlaneGeom = boundedPlane };
        }

        protected override void SetOutputToy(Toy existingActual, Toy computedActual)
        {
            // Both toys must be PlaneToy or the casts throw. The existing toy instance stays in
            // place and only its geometry is replaced.
            PlaneToy e = (PlaneToy)existingActual;
            PlaneToy c = (PlaneToy)computedActual;
            e.BoundedPlaneGeom = c.BoundedPlaneGeom;
        }

        protected override GeometryFit GetGeometryFitInstance
        {
            get
            {
                // Each read creates a new PlaneFit.
                return new PlaneFit();
            }
        }

        protected override void SetBehaviorSpecificFitInfo(GeometryFit fit, Plane projectionPlane)
        {
            ((PlaneFit)fit).desiredFitType = PlaneBehaviorSettings.DesiredFitAlgorithm;
        }

        /// <summary>
        /// Order matters: the bounds from the fit are assigned first, and the plane is then
        /// centered within them. geomResult must be a BoundedPlane and fit a PlaneFit.
        /// </summary>
        protected override void PostFitActions(GeometryFit fit, GeometryBase geomResult, Plane _)
        {
            var boundedPlane = (BoundedPlane)geomResult;
            boundedPlane.BoundingXYSetsInPlaneFrame = ((PlaneFit)fit).GetBoundingPoints();
            boundedPlane.CenterPlaneWithinBoundingPoints();
        }

        public override bool AutoExtractNearbyNominal(GeometryBase actualGeom, MetrologyBuilding bld, IRemoveFromBuilding toyRemover)
        {
            // Delegates to the base worker using only the geometry and the building.
            return AutoExtractNearbyNominalWorker(actualGeom, bld);
        }

        public override List<GDTCheckToy> GetDefaultGdtChecks()
        {
            var defaults = base.GetDefaultGdtChecks();
            // Flatness is added as a default check only when the construction clips no clouds.
            if (TypedConstruction.GetCloudsWeClip().Any())
                return defaults;

            defaults.Add(new GDTCheckFlatnessToy());
            return defaults;
        }

        public override Type PrimaryFormCheckType { get { return typeof(GDTCheckFlatnessToy); } }

        /// <summary>
        /// Adds to the base criteria the X, Y and Z center deviations in the given frame, the
        /// normal angle, and the cylindrical height and orientation of the center, then the max/min
        /// deviation.
        /// </summary>
        public override List<ICriteriaDouble> GetCriteriaSetInFrame(NTransform frameOfReference)
        {
            var criteriaList = base.GetCriteriaSetInFrame(frameOfReference);

            var nominalToy = parentConstruction.GetNominalOrComputedNominal();
            var actualToy = parentConstruction.GetActualPhysicalToy();

            var tempCoordCriteria = new CriteriaCoordinate();
            var tempOrientationOfNormalCriteria = new CriteriaAngle(Criteria.AngleBetween);
            // The nominal angle is 0. Actual is set only when both toys and both directions are
            // valid; otherwise it stays unset.
            tempOrientationOfNormalCriteria.Nominal = 0;

            // Each side of the coordinate criterion uses that toy's reducible point, and only when
            // the toy exists and is valid.
            if (nominalToy != null && nominalToy.Valid)
            {
                tempCoordCriteria.Nominal = nominalToy.GetReduciblePoint();

                if (nominalToy is IDirection nominalDirectional)
                {
                    var vector = nominalDirectional.GetDirection();
                    if (vector.IsValid())
                    {
                        if (actualToy is IDirection actualDirectional)
                        {
                            vector = actualDirectional.GetDirection();
                            if (vector.IsValid() && actualToy.Valid)
                            {
                                var nominalDir = nominalDirectional.GetDirection();
                                var actualDir = actualDirectional.GetDirection();
                                tempOrientationOfNormalCriteria.Actual = nominalDir.AngleBetweenIgnoreSign(actualDir);
                            }
                        }
                    }
                }
            }

            if (actualToy != null && actualToy.Valid)
            {
                tempCoordCriteria.Actual = actualToy.GetReduciblePoint();
            }

            // Both decompositions write tempCrossSectionalDeviation, but only the component,
            // height and orientation criteria are appended below.
            var cids = ComponentIds.CreateCenter();
            var ccids = CylindricComponentIds.CreateCenter();
            CriteriaLength tempCxDeviationCriteria, tempCyDeviationCriteria, tempCzDeviationCriteria, tempCrossSectionalDeviation;
            tempCoordCriteria.GetComponentCriteriaInFrame(frameOfReference, cids, out tempCxDeviationCriteria, out tempCyDeviationCriteria, out tempCzDeviationCriteria, out tempCrossSectionalDeviation);
            CriteriaAngle tempOrientationCriteria;
            CriteriaLength tempRadialDeviation, tempHeightDeviation;
            tempCoordCriteria.GetComponentCriteriaCylindricInFrame(frameOfReference, ccids, out tempHeightDeviation, out tempOrientationCriteria, out tempRadialDeviation, out tempCrossSectionalDeviation);
            tempOrientationCriteria.UnwrapAngles(false);
            criteriaList.Add(tempCxDeviationCriteria);
            criteriaList.Add(tempCyDeviationCriteria);
            criteriaList.Add(tempCzDeviationCriteria);
            criteriaList.Add(tempOrientationOfNormalCriteria);
            criteriaList.Add(tempHeightDeviation);
            criteriaList.Add(tempOrientationCriteria);

            AddMaxMinDeviationToCriteria(criteriaList);
            return criteriaList;
        }

        /// <summary>
        /// Returns null unless the nominal and actual toys are both valid planars. Item1 holds the
        /// nominal plane's EvaluatePoint at the actual plane's origin. Item2 holds the actual
        /// normal's rotation and deviation from the Z axis of the nominal toy's transform. Item3 is
        /// the angle between the actual frame's Z axis and that same Z axis.
        /// </summary>
        public override Tuple<double[], double[], double> GetLinearAndAngularErrors()
        {
            var nominalToy = parentConstruction.GetNominalOrComputedNominal();
            var actualToy = parentConstruction.GetActualPhysicalToy();

            if (nominalToy is not IPlanar nominalPlanar || actualToy is not IPlanar actualPlanar)
                return null;
            if (!nominalToy.Valid || !actualToy.Valid)
                return null;

            var nominalTransform = nominalToy.Transform;
            var nominalPlane = nominalPlanar.GetPlane();
            var actualPlane = actualPlanar.GetPlane();

            double directionalRotation, directionalDeviation, normalPointDistance, normalRotation;

            var normalDirection = actualPlane.GetDirection();
            (directionalRotation, directionalDeviation) = normalDirection.GetAngularDeviationFromZAxisInFrame(nominalTransform);
            normalPointDistance = nominalPlane.EvaluatePoint(actualPlane.GetOrigin());

            normalDirection = actualPlane.Frame.GetZAxis();
            // The reference normal comes from the nominal toy's transform, not from the nominal
            // plane's frame.
            var referenceNormal = nominalTransform.GetZAxis();
            normalRotation = normalDirection.AngleBetweenIgnoreSign(referenceNormal);

            return new Tuple<double[], double[], double>(new double[] { normalPointDistance }, new double[] { directionalRotation, directionalDeviation },
                                                    normalRotation);
        }

        public override List<Type> ValidGdtCheckTypesForBehavior()
        {
            // Appends nine plane check types to the base list.
            var types = base.ValidGdtCheckTypesForBehavior();

            types.Add(typeof(GDTCheckStraightnessToy));
            types.Add(typeof(GDTCheckFlatnessToy));
            types.Add(typeof(GDTCheckPerpendicularityToy));
            types.Add(typeof(GDTCheckParallelismToy));
            types.Add(typeof(GDTCheckAngularityToy));
            types.Add(typeof(GDTCheckTruePositionToy));
            types.Add(typeof(GDTCheckCompositeTruePositionToy));
            types.Add(typeof(GDTCheckCircularRunoutToy));
            types.Add(typeof(GDTCheckTotalRunoutToy));
            return types;
        }

        public override bool CanBeDatum { get { return true; } }
        /// <summary>
        /// Shared by every PlaneBehavior instance and returned by both construction method
        /// properties.
        /// </summary>
        private static readonly HashSet<ConstructionMethod> _availableConstructionMethods = new HashSet<ConstructionMethod>
                                                                                            {
                                                                                                ConstructionMethod.Auto,
                                                                                                ConstructionMethod.FitToPoints,
                                                                                                ConstructionMethod.FitToCloud,
                                                                                                ConstructionMethod.ExtractFromCloud,
                                                                                                ConstructionMethod.ExtractFromMesh,
                                                                                                ConstructionMethod.OffsetPlane,
                                                                                                ConstructionMethod.FromObjectAxis,
                                                                                                ConstructionMethod.PlanePlaneBisector,
                                                                                                ConstructionMethod.ConeConeIntersection,
                                                                                                ConstructionMethod.PointAndDirection,
                                                                                                ConstructionMethod.MeasuredGeometry
                                                                                            };

        private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("PlaneBehavior");
    }
}

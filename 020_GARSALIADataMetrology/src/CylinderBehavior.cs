/*
 * Builds cylinder features. A cylinder is produced by fitting points or a cloud, extracting from a
 * cloud or mesh, or copying a measured geometry. The user's cylinder settings are applied to the
 * fitter and to the result, and measurement criteria and errors are reported against the nominal.
 * DoConstructionMethod is the central path: it returns a new CylinderToy holding the geometry, and
 * SetOutputToy moves that geometry into an existing actual toy. The settings object is a
 * CylinderBehaviorSettings created by the default constructor and read back through the casting
 * property.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Framework.Interfaces;
using GARSALIA.Data.Metrology.Constructions;
using GARSALIA.Fitting.Geometry;
using GARSALIA.Geometry;
using GARSALIA.Logging;
using Criteria = GARSALIA.Data.Metrology.Criteria;

namespace GARSALIA.Data.Metrology
{
    [Blur("CylinderBehavior", 0)]
    public class CylinderBehavior : GeometryBehavior
    {
        /// <summary>
        /// A fixed set of accepted methods that is returned for both the available and the
        /// selectable lists, so every available method is also selectable.
        /// </summary>
        private static readonly HashSet<ConstructionMethod> _availableConstructionMethods = new()
        {
            ConstructionMethod.Auto,
            ConstructionMethod.FitToPoints,
            ConstructionMethod.FitToCloud,
            ConstructionMethod.ExtractFromCloud,
            ConstructionMethod.ExtractFromMesh,
            ConstructionMethod.MeasuredGeometry,
        };

        private static readonly ILogIt logger = GARSALIA.Logging.LogItFactory.Instance.GetLogger("CylinderBehavior");

        public override MetrologyBuildingToy MakeToy()  => new CylinderToy();

        public CylinderBehavior() : base()
        {
            _settings = new CylinderBehaviorSettings();
        }

        public CylinderBehavior(CylinderBehavior other) : base(other)
        { }

        protected CylinderBehavior(BlurSerializer s) : base(s)
        { }

        /// <summary>
        /// The cast throws if Settings holds any type other than CylinderBehaviorSettings.
        /// </summary>
        public CylinderBehaviorSettings CylinderBehaviorSettings => (CylinderBehaviorSettings) Settings;
        public override string DescriptiveName => Strings.Cylinder;

        public override bool AllowOutputType(PrescribedChild type)
        {
            // Nominal and actual constructions are always allowed. A RayToy is allowed outright
            // when the method evaluates to ExtractFromCloud; otherwise it falls back to the base
            // rule, like every other type.
            bool retVal = type is PrescribedChild.NominalConstruction or PrescribedChild.ActualConstruction;
            if (retVal == false) 
            {
                if (type == PrescribedChild.RayToy && EvaluatesToMethod(ConstructionMethod.ExtractFromCloud))
                {
                    return true;
                }
                retVal = base.AllowOutputType(type);
            }
            return retVal;
        }

        public override HashSet<ConstructionMethod> AvailableConstructionMethods => _availableConstructionMethods;
        public override HashSet<ConstructionMethod> SelectableConstructionMethods => AvailableConstructionMethods;
        public override IList<ConstructionMethod> GetCardinalPointConstructionMethodsForPointBehavior()
        {
            // The cardinal points are returned in axial order: one end, the midpoint, then the
            // other end.
            return new List<ConstructionMethod> { ConstructionMethod.EndA, ConstructionMethod.ObjectMidPoint, ConstructionMethod.EndB };
        }

        protected override GeometryExtraction GetGeometryExtraction(PhysicalToy physToy, GARSALIA.Geometry.BoundedPlane projectionPlane)
        {
            // The physical toy's geometry must be a Cylinder or this cast throws, and the feature
            // name is taken from the parent construction.
            var ext = new CylinderExtraction((Cylinder)physToy.GetGeometry());
            ext.FeatureName = parentConstruction.Name;
            return ext;
        }

        protected override bool FilterCloudToFaces => true;

        protected override PhysicalToy DoConstructionMethod(ConstructionMethod method, InputBucketContents ib, bool isNominal, IRemoveFromBuilding toyRemover, CancellationToken cancellationToken, ref HashSet<INTransform> contributors, out string reasonInvalid)
        {
            // A fresh set replaces whatever the caller passed in, and each branch then adds the
            // inputs that fed the geometry.
            contributors = new HashSet<INTransform>();
            reasonInvalid = null;
            Cylinder geom;
            switch (method)
            {
                case ConstructionMethod.FitToPoints:
                case ConstructionMethod.FitToCloud:
                    // Point fits and cloud fits share one path, which receives the radial settings
                    // from the cylinder settings.
                    geom = (Cylinder)DoGeomFit(isNominal, ib, method, null, CylinderBehaviorSettings.Radial, contributors, toyRemover, cancellationToken, out reasonInvalid);
                    break;
                case ConstructionMethod.ExtractFromCloud:
                    geom = (Cylinder)ExtractFromCloud(ib, typeof(Cylinder), toyRemover, cancellationToken, contributors, out reasonInvalid);
                    break;
                case ConstructionMethod.ExtractFromMesh:
                    geom = (Cylinder)ExtractFromMesh(ib, typeof(Cylinder), toyRemover, cancellationToken, contributors, out reasonInvalid);
                    break;
                case ConstructionMethod.MeasuredGeometry:
                    // Only the first physical toy is used, so the bucket must hold at least one.
                    // The work is done on a MakeCopy of its geometry.
                    var inPhysToy = ib.PhysicalToys[0];
                    geom = (Cylinder)inPhysToy.GetGeometry().MakeCopy();
                    contributors.UnionWith(inPhysToy.GetContributors());
                    break;
                default:
                    // Auto and any unlisted method end up here, so the caller must resolve the
                    // method to a concrete one first.
                    throw new InvalidOperationException();
            }

            // A failed construction returns null, with reasonInvalid as the helper set it.
            if (geom is null) return null;

            // Direction conditioning applies only to actual geometry. The geometry is first
            // aligned to the nominal if requested and then reversed if requested; with both flags
            // set, the result points opposite to the nominal-matched direction.
            if (isNominal == false)
            {
                if (CylinderBehaviorSettings.MatchNominalDirection)
                {
                    ConditionActualToMatchNominal(geom);
                }
                if (CylinderBehaviorSettings.ReverseDirection)
                {
                    geom.Reverse();
                }
            }
            return new CylinderToy() { CylinderGeom = geom, };
        }

        protected override void SetOutputToy(Toy existingActual, Toy computedActual)
        {
            // Both toys must be CylinderToy or the casts throw, and only the geometry reference is
            // carried over.
            CylinderToy dst = (CylinderToy) existingActual;
            CylinderToy src = (CylinderToy) computedActual;
            dst.CylinderGeom = src.CylinderGeom;
        }

        protected override GeometryFit GetGeometryFitInstance => new CylinderFit();

        protected override void SetBehaviorSpecificFitInfo(GeometryFit fit, Plane projectionPlane)
        {
            CylinderFit cyl = (CylinderFit) fit;
            // LockRadius is null whenever UseLockedRadius is false, even though LockedRadius still
            // holds a value such as its default of 1.
            cyl.desiredFitType = this.CylinderBehaviorSettings.DesiredFitAlgorithm;

            cyl.LockRadius = this.CylinderBehaviorSettings.UseLockedRadius
                ? this.CylinderBehaviorSettings.LockedRadius
                : null;

            cyl.UseExhaustiveSearch = CylinderBehaviorSettings.UseExhaustiveSearch;
        }

        public override bool AutoExtractNearbyNominal(GeometryBase actualGeom, MetrologyBuilding bld, IRemoveFromBuilding _)
        {
            return this.AutoExtractNearbyNominalWorker(actualGeom, bld);
        }

        public override List<GDTCheckToy> GetDefaultGdtChecks()
        {
            var gdts = base.GetDefaultGdtChecks();
            // Cylindricity is added to the base defaults and is also the type reported as
            // PrimaryFormCheckType.
            gdts.Add(new GDTCheckCylindricityToy());
            return gdts;
        }

        public override System.Type PrimaryFormCheckType => typeof(GDTCheckCylindricityToy);

        public override List<ICriteriaDouble> GetCriteriaSetInFrame(NTransform frameOfReference)
        {
            // Each criterion is filled only from a valid toy that supplies its value, so a missing
            // or invalid side leaves that half at its initial value.
            var retVal = base.GetCriteriaSetInFrame(frameOfReference);
            var nomToy = parentConstruction.GetNominalOrComputedNominal();
            var actToy = parentConstruction.GetActualPhysicalToy();

            NVector3 actNormal = NVector3.Invalid;
            CriteriaAngle angleFromNominal = new CriteriaAngle(Criteria.AngleBetween) { Nominal = 0.0 };
            CriteriaLength radius   = new CriteriaLength(Criteria.Radius);
            CriteriaLength diameter = new CriteriaLength(Criteria.Diameter);
            CriteriaCoordinate origin = new CriteriaCoordinate();

            if (nomToy != null && nomToy.Valid)
            {
                // The nominal origin is the cylinder centre when the nominal is a cylinder, and
                // the toy's reducible point otherwise.
                if (nomToy is CylinderToy c)
                {
                    origin.Nominal = c.CylinderGeom.GetCenter();
                }
                else
                {
                    origin.Nominal = nomToy.GetReduciblePoint();
                }

                // The angle is measured only when both directions are valid and the actual toy is
                // valid. actNormal records the actual direction here and later gates
                // distanceToAlign.
                if (nomToy is IDirection nomDirToy && nomDirToy.GetDirection().IsValid())
                {
                    if (actToy is IDirection actDirToy && actDirToy.GetDirection().IsValid() &&
                       actToy.Valid)
                    {
                        actNormal = actDirToy.GetDirection();
                        angleFromNominal.Actual = nomDirToy.GetDirection().AngleBetweenIgnoreSign(actNormal);
                    }
                }
                if (nomToy is IRadius nomRadius)
                {
                    radius.Nominal = nomRadius.Radius;
                    // Diameter is derived as twice the radius; a nominal radius of 5 gives a
                    // nominal diameter of 10.
                    diameter.Nominal = radius.Nominal * 2;
                }
            }
            if (actToy != null && actToy.Valid)
            {
                if (actToy is CylinderToy a)
                {
                    origin.Actual = a.CylinderGeom.GetCenter();
                }

                if (actToy is IRadius actRadius)
                {
                    radius.Actual = actRadius.Radius;
                    diameter.Actual = radius.Actual * 2;
                }
            }

            var compIds = new ComponentIds
            {
                X   = new CriteriaId(Criteria.OriginX),
                Y   = new CriteriaId(Criteria.OriginY),
                Z   = new CriteriaId(Criteria.OriginZ),
                Mag = new CriteriaId(Criteria.OriginMag),
            };

            var compIdsCyl = new CylindricComponentIds
            {
                R = new CriteriaId(Criteria.OriginR),
                Theta = new CriteriaId(Criteria.OriginTheta),
            };

            origin.GetComponentCriteriaInFrame(frameOfReference, compIds, out var xCrit, out var yCrit, out var zCrit, out var magCrit);
            // Only R and Theta of the cylindric breakdown are kept, and the remaining two outputs
            // are discarded.
            origin.GetComponentCriteriaCylindricInFrame(frameOfReference, compIdsCyl, out CriteriaLength radCrit, out CriteriaAngle thetaCrit, out _, out _);

            thetaCrit.UnwrapAngles();

            CriteriaLength distanceToAlign = new (Criteria.DistanceToAxis);
            // The distance runs from the actual reducible point to the line through the nominal
            // reducible point along the actual direction, with an ideal of 0.
            if (nomToy != null && nomToy.Valid && actNormal.IsValid())
            {
                if (actToy.Valid)
                {
                    distanceToAlign.Actual = actToy.Valid ? actToy.GetReduciblePoint().DistanceFromAxisToPointGivenStartAndDirection(nomToy.GetReduciblePoint(), actNormal) : double.NaN;
                    distanceToAlign.Nominal = 0.0;
                }
            }

            // Criteria are appended after the base set in this fixed order.
            retVal.Add(angleFromNominal);
            retVal.Add(diameter);
            retVal.Add(radius);
            retVal.Add(magCrit);
            retVal.Add(xCrit);
            retVal.Add(yCrit);
            retVal.Add(zCrit);
            retVal.Add(radCrit);
            retVal.Add(thetaCrit);
            retVal.Add(distanceToAlign);

            AddMaxMinDeviationToCriteria(retVal);
            return retVal;
        }

        public override Tuple<double[], double[], double> GetLinearAndAngularErrors()
        {
            var nomToy = parentConstruction.GetNominalOrComputedNominal();
            var actToy = parentConstruction.GetActualPhysicalToy();
            // The method returns null unless both toys are rays and both are valid.
            if (nomToy is not IRay || actToy is not IRay actRay) return null;
            if (!nomToy.Valid || !actToy.Valid) return null;

            var T = nomToy.Transform;

            var ray = actRay.GetRay();
            // The actual ray's midpoint is mapped through !T of the nominal transform, and its x
            // and y become the two linear errors.
            var actPos = !T*ray.GetMidPoint();
            var rotErrors = ray.normal.GetAngularDeviationFromZAxisInFrame(T);

            // This is the unsigned angle between the actual direction and the Z axis of the
            // nominal transform, reported alongside the two per-axis angular deviations.
            var normalAngularError = ray.normal.AngleBetweenIgnoreSign(T.GetZAxis());

            return new(new[] { actPos.x, actPos.y }, new[] { rotErrors.Item1, rotErrors.Item2 }, normalAngularError);
        }

        public override List<Type> ValidGdtCheckTypesForBehavior()
        {
            // The cylinder-related GDT check types are appended to the base list.
            var list = base.ValidGdtCheckTypesForBehavior();
            list.Add(typeof(GDTCheckDiameterToy));
            list.Add(typeof(GDTCheckRadiusToy));
            list.Add(typeof(GDTCheckStraightnessToy));
            list.Add(typeof(GDTCheckCircularityToy));
            list.Add(typeof(GDTCheckCylindricityToy));
            list.Add(typeof(GDTCheckPerpendicularityToy));
            list.Add(typeof(GDTCheckParallelismToy));
            list.Add(typeof(GDTCheckAngularityToy));
            list.Add(typeof(GDTCheckTruePositionToy));
            list.Add(typeof(GDTCheckCompositeTruePositionToy));
            list.Add(typeof(GDTCheckConcentricityToy));
            list.Add(typeof(GDTCheckCircularRunoutToy));
            list.Add(typeof(GDTCheckTotalRunoutToy));
            return list;
        }

        public override bool CanBeDatum
            => true;
    }
}

/*
 * Builds and evaluates cone features for metrology constructions. DoConstructionMethod produces a
 * ConeToy by fitting through a ConeFit, extracting from a cloud, or copying measured geometry, and
 * SetOutputToy moves the result into the existing toy. GetCriteriaSetInFrame compares the parent
 * construction's nominal with its actual cone to report vertex position, axis angle, included and
 * half angles, and distance to axis. GetLinearAndAngularErrors reports the vertex offset and axis
 * tilt in the nominal's frame.
 */
using System;
using System.Collections.Generic;
using GARSALIA.Core;
using GARSALIA.Data.Metrology.Constructions;
using GARSALIA.Geometry;
using GARSALIA.Optimization;
using GARSALIA.Fitting.Geometry;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Framework.Interfaces;
using GARSALIA.Logging;
using GARSALIA.CloudOperations;
using System.Threading;
using System.Linq;
using static GARSALIA.Geometry.CircleFactory;

namespace GARSALIA.Data.Metrology
{
    /// <summary>
    /// Declares schema 1 for this type; the deserializing constructor migrates data saved under an
    /// earlier schema.
    /// </summary>
    [Blur("ConeBehavior", 1)]
    public class ConeBehavior : GeometryBehavior
    {
        /// <summary>
        /// Maps the generic Origin* criteria ids to the cone's vertex ids; OriginMag becomes
        /// VertexDeviation. Applied only when loading data saved with a schema below 1.
        /// </summary>
        private static readonly Dictionary<Criteria, Criteria> CriteriaToBeConverted = new Dictionary<Criteria, Criteria>()
        {
            {Criteria.OriginX, Criteria.VertexX },
            {Criteria.OriginY, Criteria.VertexY },
            {Criteria.OriginZ, Criteria.VertexZ },
            {Criteria.OriginMag, Criteria.VertexDeviation },
            {Criteria.OriginR, Criteria.VertexR },
            {Criteria.OriginTheta, Criteria.VertexTheta }
        };
        private static readonly ILogIt logger = LogItFactory.Instance.GetLogger(nameof(ConeBehavior));

        /// <summary>
        /// Only this constructor assigns _settings; the copy and deserializing constructors do not
        /// assign it themselves.
        /// </summary>
        public ConeBehavior() 
        {
            _settings = new ConeBehaviorSettings();
        }

        public ConeBehavior(ConeBehavior other) : base(other)
        {

        }

        public ConeBehaviorSettings ConeBehaviorSettings => (ConeBehaviorSettings)Settings;


        protected ConeBehavior(BlurSerializer s) : base(s)
        {
            // Older saves used Origin* ids for the vertex criteria, so those ids are renamed in
            // place using the map above.
            if (s.GetSavedSchema<ConeBehavior>(this) < 1)
            {
                ConvertCriteriaIds(CriteriaToBeConverted);
            }
        }

        public override string DescriptiveName => Strings.Cone;

        public override MetrologyBuildingToy MakeToy() => new ConeToy();
        
        public override bool AllowOutputType(PrescribedChild type)
        {
            return type == PrescribedChild.Outside || type == PrescribedChild.Inside || base.AllowOutputType(type);
        }

        /// <summary>
        /// Reuses the base class's fit method set. DoConstructionMethod handles only FitToPoints,
        /// FitToCloud, ExtractFromCloud and MeasuredGeometry, and throws on any other method.
        /// </summary>
        public override HashSet<ConstructionMethod> AvailableConstructionMethods => _fitConstructionMethods;

        public override HashSet<ConstructionMethod> SelectableConstructionMethods => AvailableConstructionMethods;

        /// <summary>
        /// Sets only the exhaustive-search flag; the projection plane is not used for cones.
        /// </summary>
        protected override void SetBehaviorSpecificFitInfo(GeometryFit fit, Plane? projectionPlane)
        {
            ((ConeFit) fit).UseExhaustiveSearch = ConeBehaviorSettings.UseExhaustiveSearch;
        }

        protected override GeometryExtraction GetGeometryExtraction(PhysicalToy physToy, BoundedPlane? projectionPlane) =>
            new ConeExtraction((Cone) physToy.GetGeometry()) {FeatureName = this.parentConstruction.Name};

        /// <summary>
        /// Returns true here, whereas the circle behavior returns false for the same base-class
        /// switch.
        /// </summary>
        protected override bool FilterCloudToFaces => true;

        /// <summary>
        /// Builds a new cone toy for one construction method. It returns null when the fit or
        /// extraction helper yields no cone, leaving invalidReason as the helper set it. The ref
        /// contributors argument is replaced by a fresh set. Any method outside the switch throws
        /// InvalidOperationException.
        /// </summary>
        protected override PhysicalToy DoConstructionMethod(ConstructionMethod method, InputBucketContents ib, bool isNominal, IRemoveFromBuilding toyRemover, CancellationToken cancellationToken, ref HashSet<INTransform> contributors, out string invalidReason)
        {
            contributors = new HashSet<INTransform>();
            invalidReason = null;
            Cone cone;
            switch (method)
            {
                case ConstructionMethod.FitToPoints:
                case ConstructionMethod.FitToCloud:
                    // Passes null for the planar settings and only the Radial settings; unlike the
                    // circle, no normal reversal follows.
                    cone = (Cone) DoGeomFit(isNominal, ib, method, null, ConeBehaviorSettings.Radial, contributors, toyRemover, cancellationToken, out invalidReason);
                    break;
                case ConstructionMethod.ExtractFromCloud:
                    cone = (Cone)ExtractFromCloud(ib, typeof(Cone), toyRemover, cancellationToken, contributors, out invalidReason);
                    break;

                case ConstructionMethod.MeasuredGeometry:
                {
                    var src = ib.PhysicalToys[0];
                    // The cast requires the first physical toy's geometry to be a Cone.
                    cone = (Cone)src.GetGeometry().MakeCopy();
                    contributors.UnionWith(src.GetContributors());
                    break;
                }

                default:
                    throw new InvalidOperationException();
            }
           
            return cone == null ? null : new ConeToy {ConeGeom = cone};
        }

        /// <summary>
        /// Replaces only the geometry, so the existing toy instance stays in place.
        /// </summary>
        protected override void SetOutputToy(Toy existingActual, Toy computedActual)
        {
            var ex = (ConeToy) existingActual;
            var newC = (ConeToy) computedActual;
            ex.ConeGeom = newC.ConeGeom;
        }

        protected override GeometryFit GetGeometryFitInstance => new ConeFit();

        public override bool AutoExtractNearbyNominal(GeometryBase actualGeom, MetrologyBuilding bld, IRemoveFromBuilding a)
        {
            return AutoExtractNearbyNominalWorker(actualGeom, bld);
        }

        /// <summary>
        /// Appends these criteria to the base list: vertex X, Y and magnitude, included angle, half
        /// angle, Z, axis angle, cylindrical radius and angle, distance to axis, then max/min
        /// deviation. Nominal values come from the nominal or computed nominal, and actual values
        /// come from the actual toy. A missing or invalid side leaves its values unset.
        /// </summary>
        public override List<ICriteriaDouble> GetCriteriaSetInFrame(NTransform frameOfReference)
        {
            var criteria = base.GetCriteriaSetInFrame(frameOfReference);
            var nom = parentConstruction.GetNominalOrComputedNominal();
            var actual = parentConstruction.GetActualPhysicalToy();

            var actualDirection = NVector3.Invalid;
            var angCrit = new CriteriaAngle(Criteria.AngleBetween) { Nominal = 0.0 };
            var angleCrit = new CriteriaAngle(Criteria.IncludedAngle);
            var halfAngleCrit = new CriteriaAngle(Criteria.IncludedHalfAngle);
            var vertexCrit = new CriteriaCoordinate();

            if (nom != null && nom.Valid)
            {
                vertexCrit.Nominal = nom.GetReduciblePoint();

                //Get the angle between normals
                if (nom is IDirection nomDir && nomDir.GetDirection().IsValid())
                {
                    if (actual is IDirection actualDir && actualDir.GetDirection().IsValid() && actual.Valid)
                    {
                        // As in the circle behavior, actualDirection holds the nominal's axis
                        // direction. It is set only when both directions are valid.
                        actualDirection = nomDir.GetDirection();
                        var actualDir2 = actualDir.GetDirection();
                        angCrit.Actual = actualDirection.AngleBetweenIgnoreSign(actualDir2);
                    }
                }

                if (nom is ConeToy cone)
                {
                    angleCrit.Nominal = cone.ConeGeom.IncludedAngle;
                    // The half angle is the included angle divided by 2; for example, 60 gives 30,
                    // in whatever unit IncludedAngle uses.
                    halfAngleCrit.Nominal = cone.ConeGeom.IncludedAngle / 2.0;
                }
            }

            if (actual != null && actual.Valid)
            {
                vertexCrit.Actual = actual.GetReduciblePoint();
                if (actual is ConeToy actualCone)
                {
                    angleCrit.Actual = actualCone.ConeGeom.IncludedAngle;
                    halfAngleCrit.Actual = actualCone.ConeGeom.IncludedAngle / 2.0;
                }
            }
         
            // Vertex-specific ids replace the center ids that circles use.
            var compIds = new ComponentIds() { X = new CriteriaId(Criteria.VertexX), Y = new CriteriaId(Criteria.VertexY), Z = new CriteriaId(Criteria.VertexZ), Mag = new CriteriaId(Criteria.VertexDeviation) };
            var cylCompIds = new CylindricComponentIds() { R = new CriteriaId(Criteria.VertexR), Theta = new CriteriaId(Criteria.VertexTheta) };

            vertexCrit.GetComponentCriteriaInFrame(frameOfReference, compIds, out CriteriaLength xCrit, out CriteriaLength yCrit, out CriteriaLength magCrit, out CriteriaLength zCrit);
            // The cylindrical z and magnitude outputs are discarded.
            vertexCrit.GetComponentCriteriaCylindricInFrame(frameOfReference, cylCompIds, out CriteriaLength rad, out CriteriaAngle theta, out _, out _);
            theta.UnwrapAngles(false);

            var distanceToAxis = new CriteriaLength(Criteria.DistanceToAxis);

            if (vertexCrit.Nominal.IsValid() && actualDirection.IsValid())
            {
                if (vertexCrit.Actual.IsValid())
                {
                    // Measures from the actual vertex to the line through the nominal vertex along
                    // the nominal axis, with a target of 0.
                    distanceToAxis.Actual = vertexCrit.Actual.DistanceFromAxisToPointGivenStartAndDirection(vertexCrit.Nominal, actualDirection);
                    distanceToAxis.Nominal = 0;
                }
            }

            criteria.Add(xCrit);
            criteria.Add(yCrit);
            criteria.Add(magCrit);
            criteria.Add(angleCrit);
            criteria.Add(halfAngleCrit);
            criteria.Add(zCrit);

            criteria.Add(angCrit);
            criteria.Add(rad);
            criteria.Add(theta);
            criteria.Add(distanceToAxis);

            AddMaxMinDeviationToCriteria(criteria);

            return criteria;
        }

        /// <summary>
        /// Returns null unless the nominal and actual both expose a ray and are valid. It returns
        /// the actual ray start in the nominal's frame, the axis's two angular deviations from the
        /// nominal Z axis, and the unsigned total angle between them.
        /// </summary>
        public override Tuple<double[], double[], double> GetLinearAndAngularErrors()
        {
            var nominal = parentConstruction.GetNominalOrComputedNominal();
            var actual = parentConstruction.GetActualPhysicalToy();

            if (nominal is not IRay nomRay) return null;
            if (actual is not IRay actRay) return null;
            if (!nominal.Valid || !actual.Valid)
                return null;

            var nomTransform = nominal.Transform;
            var cylGeom = actRay.GetRay();

            // Unlike the circle, all three coordinates of the ray start in the nominal's frame are
            // returned.
            var locOrigin = !nomTransform * cylGeom.startPoint;
            var (x, y) = cylGeom.normal.GetAngularDeviationFromZAxisInFrame(nomTransform, false);

            // This angle just goes out directly from the central axis
            double gapRedStraight = cylGeom.normal.AngleBetweenIgnoreSign(nomTransform.GetZAxis());
            return new Tuple<double[], double[], double>(new[] { locOrigin.x, locOrigin.y, locOrigin.z }, new[] { x, y }, gapRedStraight);
        }

        /// <summary>
        /// Adds the form, orientation, position, concentricity and runout checks a cone accepts to
        /// the base types.
        /// </summary>
        public override List<Type> ValidGdtCheckTypesForBehavior()
        {
            var types = base.ValidGdtCheckTypesForBehavior();
            types.Add(typeof(GDTCheckStraightnessToy));
            types.Add(typeof(GDTCheckCircularityToy));
            types.Add(typeof(GDTCheckPerpendicularityToy));
            types.Add(typeof(GDTCheckParallelismToy));
            types.Add(typeof(GDTCheckAngularityToy));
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

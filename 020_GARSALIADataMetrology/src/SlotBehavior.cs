/*
 * Builds and measures slot features. It chooses among fitting, cloud or mesh extraction and
 * copying measured geometry, and wraps the resulting Slot in a SlotToy. It also reports
 * measurement criteria and frame errors between the nominal and the actual slot.
 * SlotBehaviorSettings supplies the options: SlotType is pushed onto new toys, onto the actual toy
 * before each build, and onto the fit when no valid nominal exists. Planar and Radial feed the
 * fit, and Planar.ReverseDirection flips extracted results. When data saved under schema 0 is
 * loaded, its origin criteria are renamed to center criteria.
 */
using System;
using System.Collections.Generic;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Fitting.Geometry;
using GARSALIA.Logging;
using GARSALIA.Geometry;
using GARSALIA.CloudOperations;
using GARSALIA.Data.Framework.Interfaces;
using GARSALIA.Fitting;
using System.Threading;
using GARSALIA.Data.Metrology.Constructions;

namespace GARSALIA.Data.Metrology
{
    [Blur("SlotBehavior", 1)]
    public class SlotBehavior : GeometryBehavior, ISingleInputPlanable
    {

        /// <summary>
        /// Only a new behavior gets fresh settings here. The copy constructor leaves the settings
        /// to the base constructor.
        /// </summary>
        public SlotBehavior()
        {
            _settings = new SlotBehaviorSettings();
        }

        public SlotBehavior(SlotBehavior other)
            : base(other)
        {
        }

        /// <summary>
        /// The Blur attribute declares schema 1. For data saved at schema 0, the origin-to-center
        /// map below is passed to ConvertCriteriaIds during loading.
        /// </summary>
        protected SlotBehavior(BlurSerializer s)
            : base(s)
        {
            if (s.GetSavedSchema<SlotBehavior>(this) < 1)
            {
                ConvertCriteriaIds(CriteriaToBeConverted);
            }
        }

        public override string DescriptiveName => Strings.Slot;

        /// <summary>
        /// This cast throws InvalidCastException if Settings holds anything other than a
        /// SlotBehaviorSettings.
        /// </summary>
        public SlotBehaviorSettings SlotBehaviorSettings => (SlotBehaviorSettings)Settings;

        /// <summary>
        /// Maps each Origin criterion to its Center counterpart, for example OriginR to CenterR.
        /// The deserializing constructor uses it for schema 0 data.
        /// </summary>
        static readonly Dictionary<Criteria, Criteria> CriteriaToBeConverted = new Dictionary<Criteria, Criteria>()
        {
            { Criteria.OriginX, Criteria.CenterX },
            { Criteria.OriginY, Criteria.CenterY },
            { Criteria.OriginZ, Criteria.CenterZ },
            { Criteria.OriginMag, Criteria.CenterMag },
            { Criteria.OriginR, Criteria.CenterR },
            { Criteria.OriginTheta, Criteria.CenterTheta }
        };

        /// <summary>
        /// The nested initializer has no `new`. It sets SlotType on the Slot that SlotToy already
        /// holds, instead of creating a new Slot.
        /// </summary>
        public override MetrologyBuildingToy MakeToy()
        {
            return new SlotToy
            {
                SlotGeom = { SlotType = SlotBehaviorSettings.SlotType }
            };
        }

        /// <summary>
        /// A single static set is shared by every SlotBehavior, and SelectableConstructionMethods
        /// returns the same instance. DoConstructionMethod handles every entry except Auto.
        /// </summary>
        private static readonly HashSet<ConstructionMethod> _availableConstructionMethods = new HashSet<ConstructionMethod>()
        {
            ConstructionMethod.Auto,
            ConstructionMethod.FitToPoints,
            ConstructionMethod.FitToCloud,
            ConstructionMethod.ExtractFromCloud,
            ConstructionMethod.ExtractFromMesh,
            ConstructionMethod.MeasuredGeometry,
        };

        public override HashSet<ConstructionMethod> AvailableConstructionMethods => _availableConstructionMethods;
        public override HashSet<ConstructionMethod> SelectableConstructionMethods => AvailableConstructionMethods;

        /// <summary>
        /// The order is end A, then midpoint, then end B.
        /// </summary>
        public override IList<ConstructionMethod> GetCardinalPointConstructionMethodsForPointBehavior()
        {
            return new List<ConstructionMethod>
            {
                ConstructionMethod.EndA,
                ConstructionMethod.ObjectMidPoint,
                ConstructionMethod.EndB,
            };
        }

        /// <summary>
        /// The physical toy's geometry must be a Slot, or the cast throws. The extractor also
        /// receives the projection plane and the owning construction's name.
        /// </summary>
        protected override GeometryExtraction GetGeometryExtraction(PhysicalToy physToy, BoundedPlane projectionPlane)
        {
            return new SlotExtraction((Slot)physToy.GetGeometry())
            {
                projectionPlaneInWorld = projectionPlane,
                FeatureName = parentConstruction.Name,
            };
        }

        protected override bool FilterCloudToFaces => false;

        /// <summary>
        /// contributors is replaced with a new empty set, so anything the caller passed in is
        /// dropped before the chosen method fills it. FitToPoints and FitToCloud share one fit path
        /// that receives the Planar and Radial settings. Both extraction paths flip the normal when
        /// Planar.ReverseDirection is set, and they use `?.` because extraction can return null.
        /// The result is null whenever no slot was produced, and the helpers' out parameter
        /// explains why.
        /// </summary>
        protected override PhysicalToy DoConstructionMethod(ConstructionMethod method, Constructions.InputBucketContents info, bool isNominal, IRemoveFromBuilding toyRemover, CancellationToken cancellationToken, ref HashSet<INTransform> contributors, out string reasonInvalid)
        {
            reasonInvalid = null;
            contributors = new HashSet<INTransform>();
            Slot resultingSlot;
            switch (method)
            {
                case ConstructionMethod.FitToPoints:
                case ConstructionMethod.FitToCloud:
                    resultingSlot = (Slot)DoGeomFit(isNominal, info, method, SlotBehaviorSettings.Planar, SlotBehaviorSettings.Radial, contributors, toyRemover, cancellationToken, out reasonInvalid);
                    break;
                case ConstructionMethod.ExtractFromCloud:
                    resultingSlot = (Slot)ExtractFromCloud(info, typeof(Slot), toyRemover, cancellationToken, contributors, out reasonInvalid);
                    if (SlotBehaviorSettings.Planar.ReverseDirection)
                    {
                        resultingSlot?.ReverseNormalDirection();
                    }
                    break;
                case ConstructionMethod.ExtractFromMesh:
                    resultingSlot = (Slot)ExtractFromMesh(info, typeof(Slot), toyRemover, cancellationToken, contributors, out reasonInvalid);
                    if (SlotBehaviorSettings.Planar.ReverseDirection)
                    {
                        resultingSlot?.ReverseNormalDirection();
                    }
                    break;
                case ConstructionMethod.MeasuredGeometry:
                    // MeasuredGeometry requires at least one physical toy in info. The geometry is
                    // copied, so the new toy and the measured toy do not share one Slot, and the
                    // measured toy's contributors are added.
                    var measuredToy = info.PhysicalToys[0];
                    resultingSlot = (Slot)measuredToy.GetGeometry().MakeCopy();
                    contributors.UnionWith(measuredToy.GetContributors());
                    break;
                default:
                    // Auto, and any other method not listed above, ends up here.
                    throw new InvalidOperationException();
            }
            return resultingSlot != null
                ? new SlotToy
                {
                    SlotGeom = resultingSlot
                }
                : null;
        }

        /// <summary>
        /// Only the geometry reference moves across, so afterwards the existing and computed toys
        /// hold the same Slot object. Both casts throw if either toy is not a SlotToy.
        /// </summary>
        protected override void SetOutputToy(Toy existingActual, Toy computedActual)
        {
            var existingToy = (SlotToy)existingActual;
            var computedToy = (SlotToy)computedActual;
            existingToy.SlotGeom = computedToy.SlotGeom;
        }

        /// <summary>
        /// The slot type is synced before the base build, so a changed SlotType reaches an existing
        /// actual toy. If there is no actual SlotToy, this step is skipped.
        /// </summary>
        public override string BuildIt(MetrologyBuilding bld, InputBucket inputData, IRemoveFromBuilding toyRemover, CancellationToken cancellationToken, ref HashSet<INTransform> nomContributors, ref HashSet<INTransform> actContributors)
        {
            if (parentConstruction.GetActualPhysicalToy() is SlotToy pt)
            {
                pt.SlotGeom.SlotType = SlotBehaviorSettings.SlotType;
            }

            return base.BuildIt(bld, inputData, toyRemover, cancellationToken, ref nomContributors, ref actContributors);
        }

        /// <summary>
        /// Each read of this property creates a new SlotFit.
        /// </summary>
        protected override GeometryFit GetGeometryFitInstance => new SlotFit();

        /// <summary>
        /// A valid nominal SlotToy wins: the fit gets the nominal slot, and the method returns
        /// without applying the settings' SlotType. Only when no valid nominal exists does the fit
        /// result take SlotType from the settings.
        /// </summary>
        protected override void SetBehaviorSpecificFitInfo(GeometryFit fit, Plane projectionPlane)
        {
            var fitPre = parentConstruction.GetNominal();
            if (fitPre != null)
            {
                if (fitPre is SlotToy slotToy && slotToy.Valid)
                {
                    ((SlotFit)fit).NominalSlot = slotToy.SlotGeom;
                    return;
                }
            }
            ((SlotFit)fit).ResultingSlot.SlotType = SlotBehaviorSettings.SlotType;
        }

        public override bool AutoExtractNearbyNominal(GeometryBase actualGeom, MetrologyBuilding bld, IRemoveFromBuilding a)
        {
            return AutoExtractNearbyNominalWorker(actualGeom, bld);
        }


        /// <summary>
        /// Adds, after the base criteria: center x, y, z and magnitude, distance to axis, length,
        /// width, angle between axes, radial and theta. That order fixes where each one sits in the
        /// returned list. A criterion keeps its actual or nominal value unset when the matching toy
        /// is missing or invalid.
        /// </summary>
        public override List<ICriteriaDouble> GetCriteriaSetInFrame(NTransform frameOfReference)
        {
            var toReturn = base.GetCriteriaSetInFrame(frameOfReference);

            var nominalPoint = parentConstruction.GetNominalOrComputedNominal();
            var actualPoint = parentConstruction.GetActualPhysicalToy();

            var point = new CriteriaCoordinate();
            var nomUnitAxis = NVector3.Invalid;
            // The nominal angle is 0 because the actual axis is expected to match the nominal
            // axis. The actual angle is set only when the nominal is valid, both directions are
            // valid and the actual toy is valid.
            var angleBetweenAxis = new CriteriaAngle(Criteria.AngleBetween)
            {
                Nominal = 0
            };

            var criteriaLength = new CriteriaLength(Criteria.Length);
            var criteriaWidth = new CriteriaLength(Criteria.Width);

            if (nominalPoint != null && nominalPoint.Valid)
            {
                point.Nominal = nominalPoint.GetReduciblePoint();
                if (nominalPoint is IDirection nomAxis)
                {
                    var nomUnitAxisTemp = nomAxis.GetDirection();
                    if (nomUnitAxisTemp.IsValid())
                    {
                        if (actualPoint is IDirection actAxis)
                        {
                            var actUnitAxisTemp = actAxis.GetDirection();
                            if (actUnitAxisTemp.IsValid() && actualPoint.Valid)
                            {
                                // nomUnitAxis is assigned only on this path. Because of that,
                                // distance to axis, further down, is also computed only when the
                                // angle between axes is.
                                nomUnitAxis = nomAxis.GetDirection();
                                var actUnitAxis = actAxis.GetDirection();
                                angleBetweenAxis.Actual = nomUnitAxis.AngleBetweenIgnoreSign(ref actUnitAxis);
                            }
                        }
                    }
                }
                // Length and width get values only from a SlotToy. Other toy types leave them
                // unset.
                var nominalSlot = (nominalPoint as SlotToy)?.SlotGeom;
                if (nominalSlot != null)
                {
                    criteriaLength.Nominal = nominalSlot.Length;
                    criteriaWidth.Nominal = nominalSlot.Width;
                }
            }

            if (actualPoint != null && actualPoint.Valid)
            {
                point.Actual = actualPoint.GetReduciblePoint();
                var actualSlot = (actualPoint as SlotToy)?.SlotGeom;
                if (actualSlot != null)
                {
                    criteriaLength.Actual = actualSlot.Length;
                    criteriaWidth.Actual = actualSlot.Width;
                }
            }

            var cmpCdrt = ComponentIds.CreateCenter();
            var cmpCyc = CylindricComponentIds.CreateCenter();

            point.GetComponentCriteriaInFrame(frameOfReference, cmpCdrt, out var x, out var y, out var z, out var mag);
            point.GetComponentCriteriaCylindricInFrame(frameOfReference, cmpCyc, out var radial, out var theta, out var tempCriteriaR, out var tempCriteriaTheta);

            theta.UnwrapAngles(false);
            var distanceToAxis = new CriteriaLength(Criteria.DistanceToAxis);
            // Distance to axis measures from the actual center to the line through the nominal
            // center along the nominal axis. Its nominal value is 0. For example, a nominal center
            // of (0,0,0) with axis (0,0,1) and an actual center of (0.3,0.4,5) gives 0.5.
            if (point.Nominal.IsValid() && nomUnitAxis.IsValid())
            {
                if (point.Actual.IsValid())
                {
                    var nominalPosition = point.Nominal;
                    var tempDistance = point.Actual.DistanceFromAxisToPointGivenStartAndDirection(ref nominalPosition, ref nomUnitAxis);
                    distanceToAxis.Actual = tempDistance;
                    distanceToAxis.Nominal = 0.0;
                }
            }
            toReturn.Add(x);
            toReturn.Add(y);
            toReturn.Add(z);
            toReturn.Add(mag);
            toReturn.Add(distanceToAxis);
            toReturn.Add(criteriaLength);
            toReturn.Add(criteriaWidth);
            toReturn.Add(angleBetweenAxis);
            toReturn.Add(radial);
            toReturn.Add(theta);

            // The max/min deviation criteria are appended after all the slot-specific ones.
            AddMaxMinDeviationToCriteria(toReturn);

            return toReturn;
        }

        /// <summary>
        /// Returns null if the nominal or actual toy is missing, invalid, or has no geometry frame.
        /// </summary>
        public override Tuple<double[], double[], double> GetLinearAndAngularErrors()
        {
            var nominal = parentConstruction.GetNominalOrComputedNominal();
            var actual = parentConstruction.GetActualPhysicalToy();

            if (nominal == null || actual == null)
            {
                return null;
            }

            if (!nominal.Valid || !actual.Valid)
            {
                return null;
            }

            var nomFrame = nominal.GetGeometry()?.Frame;
            var actFrame = actual.GetGeometry()?.Frame;

            if (nomFrame == null || actFrame == null)
            {
                return null;
            }

            var nomXAxis = nomFrame.GetXAxis();
            var actXAxis = actFrame.GetXAxis();
            // The angle between the X axes is returned as the third angular error, even though the
            // variable is called linErr.
            var linErr = nomXAxis.AngleBetweenIgnoreSign(ref actXAxis);
            // The actual frame's translation is mapped through !nomFrame. The negated x and y of
            // that result become the two linear errors.
            var distErr = !nomFrame * actFrame.GetTranslation();
            var angErrXY = actFrame.GetZAxis().GetAngularDeviationFromZAxisInFrame(nomFrame);
            var actZAxis = actFrame.GetZAxis();
            var nomZAxis = nomFrame.GetZAxis();
            var angErrZ = actZAxis.AngleBetweenIgnoreSign(ref nomZAxis);

            // The first array holds the linear errors (negated x and y). The second holds the two
            // Z-axis deviation components followed by the X-axis angle. The last value is the
            // angle between the Z axes.
            return new Tuple<double[], double[], double>(new[] { -distErr.x, -distErr.y },
                                                         new[] { angErrXY.Item1, angErrXY.Item2, linErr },
                                                         angErrZ);
        }

        /// <summary>
        /// Adds four check types to the list returned by the base: true position, composite true
        /// position, concentricity and width.
        /// </summary>
        public override List<Type> ValidGdtCheckTypesForBehavior()
        {
            var toReturn = base.ValidGdtCheckTypesForBehavior();
            toReturn.Add(typeof(GDTCheckTruePositionToy));
            toReturn.Add(typeof(GDTCheckCompositeTruePositionToy));
            toReturn.Add(typeof(GDTCheckConcentricityToy));
            toReturn.Add(typeof(GDTCheckWidthToy));
            return toReturn;
        }

        public override bool CanBeDatum => true;
    }
}

/*
 * Produces nominal and actual spheres for a construction by fitting, by cloud or mesh extraction,
 * from one point plus a configured radius, or by copying measured geometry, and then reports
 * sphere criteria and allowed GD&T checks. DoConstructionMethod picks the path from the
 * construction method and wraps the resulting Sphere in a SphereToy; SetOutputToy then moves the
 * computed geometry into the existing actual toy. SphereBehaviorSettings holds the radial fit
 * settings, the desired radius and the radius lock, and these feed the point-and-radius path and
 * the fit. Both the behavior and its settings read older schema-0 data: the behavior renames old
 * criteria ids, and the settings fill in default radius values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Framework.Interfaces;
using GARSALIA.Data.Metrology.Constructions;
using GARSALIA.Fitting.Geometry;
using GARSALIA.Geometry;
using GARSALIA.Logging;

namespace GARSALIA.Data.Metrology
{
    /// <summary>Behavior capable of producing nominal and actual Sphere geometry.</summary>
    [Blur("SphereBehavior", 1)]
    public class SphereBehavior: GeometryBehavior
    {
        public override string DescriptiveName => Strings.Sphere;

        public SphereBehavior()
        {
            _settings = new SphereBehaviorSettings();
        }

        public SphereBehavior(SphereBehavior other): base(other)
        {
        }

        protected SphereBehavior(BlurSerializer s): base(s)
        {
            // Data saved before schema 1 still uses the Origin criteria ids, so they are remapped
            // to the Center ids through CriteriaToBeConverted.
            if (s.GetSavedSchema<SphereBehavior>(this) < 1)
            {
                ConvertCriteriaIds(CriteriaToBeConverted);
            }
        }

        public SphereBehaviorSettings SphereBehaviorSettings => (SphereBehaviorSettings)Settings;

        public override MetrologyBuildingToy MakeToy() => new SphereToy();

        /// <summary>
        /// An XYZ child is also allowed when the construction resolves to ExtractFromCloud; in
        /// every other case the base rule decides.
        /// </summary>
        public override bool AllowOutputType(PrescribedChild type)
        {
            if (type == PrescribedChild.XYZ && EvaluatesToMethod(ConstructionMethod.ExtractFromCloud))
            {
                return true;
            }
            return base.AllowOutputType(type);
        }

        #region IBehavior

        // In schema 1 OriginXYangle names are now CenterXYangle to correspond.
        private static readonly Dictionary<Criteria, Criteria> CriteriaToBeConverted = new Dictionary<Criteria, Criteria>()
        {
            { Criteria.OriginX, Criteria.CenterX },
            { Criteria.OriginY, Criteria.CenterY },
            { Criteria.OriginZ, Criteria.CenterZ },
            { Criteria.OriginMag, Criteria.CenterMag },
            { Criteria.OriginR, Criteria.CenterR },
            { Criteria.OriginTheta, Criteria.CenterTheta },
        };

        #endregion
        #region Construction

        private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("SphereBehavior");
        /// <summary>
        /// This set starts as a copy of the shared fit methods, and the collection initializer then
        /// adds mesh extraction and point-with-radius. Those two cases are the ones handled below
        /// beyond fitting and cloud extraction.
        /// </summary>
        private static readonly HashSet<ConstructionMethod> _availableConstructionMethods = new HashSet<ConstructionMethod>(_fitConstructionMethods)
        {
            ConstructionMethod.ExtractFromMesh,
            ConstructionMethod.AtPointWithRadius,
        };
        public override HashSet<ConstructionMethod> AvailableConstructionMethods => _availableConstructionMethods;
        public override HashSet<ConstructionMethod> SelectableConstructionMethods => AvailableConstructionMethods;

        protected override GeometryExtraction GetGeometryExtraction(PhysicalToy physToy, BoundedPlane projectionPlane)
        {
            // Note the feature name is not set until it is constructed and so we need to get it from the parentConstruction.
            return new SphereExtraction((Sphere)physToy.GetGeometry())
            {
                FeatureName = parentConstruction.Name
            };
        }

        protected override bool FilterCloudToFaces => true;

        /// <summary>
        /// The method returns null with reasonInvalid set when no sphere results. Otherwise it
        /// returns a new SphereToy around the geometry. The contributors set is replaced, not added
        /// to, so anything the caller passed in is dropped.
        /// </summary>
        protected override PhysicalToy DoConstructionMethod(ConstructionMethod method, 
                                                            InputBucketContents info, 
                                                            bool isNominal, 
                                                            IRemoveFromBuilding toyRemover, 
                                                            System.Threading.CancellationToken cancellationToken,
                                                            ref HashSet<INTransform> contributors,
                                                            out string reasonInvalid)
        {
            Sphere geometry = null;
            reasonInvalid = null;
            contributors = new HashSet<INTransform>();
            switch (method)
            {
                case ConstructionMethod.Auto:
                case ConstructionMethod.FitToPoints:
                case ConstructionMethod.FitToCloud:
                    // All three fit methods share one path that uses the radial settings. Its
                    // result is cast to Sphere, so DoGeomFit must produce a Sphere or null.
                    geometry = (Sphere)DoGeomFit(isNominal,
                                                 info,
                                                 method,
                                                 null,
                                                 SphereBehaviorSettings.Radial,
                                                 contributors,
                                                 toyRemover,
                                                 cancellationToken,
                                                 out reasonInvalid);
                    break;
                case ConstructionMethod.ExtractFromCloud:
                    geometry = (Sphere)ExtractFromCloud(info,
                                                        typeof(Sphere),
                                                        toyRemover,
                                                        cancellationToken,
                                                        contributors,
                                                        out reasonInvalid);
                    break;
                case ConstructionMethod.ExtractFromMesh:
                    geometry = (Sphere)ExtractFromMesh(info,
                                                       typeof(Sphere),
                                                       toyRemover,
                                                       cancellationToken,
                                                       contributors,
                                                       out reasonInvalid);
                    break;
                case ConstructionMethod.AtPointWithRadius:
                    // The radius comes from the settings rather than the inputs. For example,
                    // DesiredRadius 2.5 around the point (1, 0, 0) gives a sphere of radius 2.5
                    // centred there.
                    double radius = ((SphereBehaviorSettings)_settings).DesiredRadius;
                    // Zero or negative radii are rejected. Breaking out leaves geometry null, so
                    // the method returns null and reasonInvalid carries InvalidRadius.
                    if (radius <= 0.0)
                    {
                        reasonInvalid = Strings.InvalidRadius;
                        break;
                    }

                    // Note Only one input point is expected
                    var input = info.PointReducibles[0];
                    geometry = new Sphere(input.GetReduciblePoint(), radius);
                    // Contributors are gathered only when the point input is a PhysicalToy. Other
                    // point reducibles add nothing.
                    if (input is PhysicalToy pt)
                    {
                        contributors.UnionWith(pt.GetContributors());
                    }
                    reasonInvalid = null;
                    break;
                case ConstructionMethod.MeasuredGeometry:
                    // Steal geometry directly from first input object.
                    var first = info.PhysicalToys[0];
                    // The explicit cast throws InvalidCastException if the first input's geometry
                    // is not a Sphere. Only the first physical toy is used.
                    geometry = (Sphere)first.GetGeometry().MakeCopy();
                    contributors.UnionWith(first.GetContributors());
                    break;
                // FromTangentLinesAtRadius is named just to state that it is unsupported. It and
                // any method not listed above throw.
                case ConstructionMethod.FromTangentLinesAtRadius:
                default:
                    // Sphere can't use this method
                    throw new InvalidOperationException();
            }

            if (geometry != null)
            {
                var toy = new SphereToy();
                toy.SphereGeom = geometry;
                return toy;
            }
            
            return null;
        }

        /// <summary>
        /// The existing actual toy stays in place and only receives the computed sphere geometry.
        /// Both casts assume sphere toys on each side.
        /// </summary>
        protected override void SetOutputToy(Toy existingActual, Toy computedActual)
        {
            var actual = (SphereToy)existingActual;
            var computed = (SphereToy)computedActual;
            actual.SphereGeom = computed.SphereGeom;
        }

        #endregion
        #region Fitting

        protected override GeometryFit GetGeometryFitInstance => new SphereFit();

        protected override void SetBehaviorSpecificFitInfo(GeometryFit fit, Plane projectionPlane)
        {
            var sphere = (SphereFit)fit;
            // A locked radius fixes the fit to DesiredRadius; null leaves the radius free. For
            // example, UseLockedRadius true with DesiredRadius 3 fits only the centre at radius 3.
            sphere.LockRadius = SphereBehaviorSettings.UseLockedRadius ? SphereBehaviorSettings.DesiredRadius : null;
        }

        #endregion

        /// <summary>
        /// This delegates to the shared worker with the geometry and the building only.
        /// </summary>
        public override bool AutoExtractNearbyNominal(GeometryBase actualGeom, MetrologyBuilding bld, IRemoveFromBuilding remover)
        {
            return AutoExtractNearbyNominalWorker(actualGeom, bld);
        }

        #region Criteria

        /// <summary>
        /// The base criteria are extended with the centre components, diameter, radius, and
        /// cylindrical R and Theta, followed by max/min deviation. Nominal and actual values are
        /// filled only from toys that exist and are Valid, so a missing side is left unset.
        /// </summary>
        public override List<ICriteriaDouble> GetCriteriaSetInFrame(NTransform frameOfReference)
        {
            List<ICriteriaDouble> criteriaSet = base.GetCriteriaSetInFrame(frameOfReference);

            PhysicalToy nom = parentConstruction.GetNominalOrComputedNominal();
            PhysicalToy act = parentConstruction.GetActualPhysicalToy();

            var critRad = new CriteriaLength(Criteria.Radius);
            var critDia = new CriteriaLength(Criteria.Diameter);

            var coord = new CriteriaCoordinate();
            if (nom != null && nom.Valid)
            {
                coord.Nominal = nom.GetReduciblePoint();
                if (nom is IRadius nomRad)
                {
                    critRad.Nominal = nomRad.Radius;
                    // Diameter is derived as twice the radius; for example, radius 4.2 gives 8.4.
                    // It is set only when the toy exposes IRadius.
                    critDia.Nominal = critRad.Nominal * 2;
                }
            }
            if (act != null && act.Valid)
            {
                coord.Actual = act.GetReduciblePoint();
                if (act is IRadius actRad)
                {
                    critRad.Actual = actRad.Radius;
                    critDia.Actual = critRad.Actual * 2;
                }
            }
            var notUsedId = ComponentIds.CreateCenter();
            var notUsedCylId = CylindricComponentIds.CreateCenter();
            coord.GetComponentCriteriaInFrame(frameOfReference, notUsedId, out var critX, out var critY, out var critZ, out var critMag);
            // The local cylindrical outputs are discarded; only the frame-relative R and Theta are
            // added.
            coord.GetComponentCriteriaCylindricInFrame(frameOfReference, notUsedCylId, out var critR, out var critTheta, out var critRLocal, out var critThetaLocal);
            critTheta.UnwrapAngles(false);

            criteriaSet.Add(critX);
            criteriaSet.Add(critY);
            criteriaSet.Add(critZ);
            criteriaSet.Add(critMag);
            criteriaSet.Add(critDia);
            criteriaSet.Add(critRad);
            criteriaSet.Add(critR);
            criteriaSet.Add(critTheta);
            AddMaxMinDeviationToCriteria(criteriaSet);
            return criteriaSet;
        }

        public override List<Type> ValidGdtCheckTypesForBehavior()
        {
            // Seven sphere-relevant check types are appended to whatever the base behavior allows.
            var ans = base.ValidGdtCheckTypesForBehavior();
            ans.Add(typeof(GDTCheckDiameterToy));
            ans.Add(typeof(GDTCheckRadiusToy));
            ans.Add(typeof(GDTCheckCircularityToy));
            ans.Add(typeof(GDTCheckTruePositionToy));
            ans.Add(typeof(GDTCheckCompositeTruePositionToy));
            ans.Add(typeof(GDTCheckConcentricityToy));
            ans.Add(typeof(GDTCheckCircularRunoutToy));
            return ans;
        }

        #endregion
        #region Dependencies
        public override bool CanBeDatum { get => true; }
        #endregion
    }

    /// <summary>
    /// Schema 1 added DesiredRadius and UseLockedRadius. The reader, the writer and Set must keep
    /// all three fields in step.
    /// </summary>
    [Blur("SphereBehaviorSettings", 1)]
    public class SphereBehaviorSettings: GeometryConstructionBehaviorSettings
    {
        public GeometryRadialSettings Radial; // Used when extracting from points

        // For schema 1
        public double DesiredRadius; // Constructing with a known radius.
        public bool UseLockedRadius; // Use radius during true fit.

        public SphereBehaviorSettings()
        {
            // These defaults match what the deserializer uses for schema-0 data: radius 1.0 and no
            // lock.
            CloudExtractionSettings = new SphereCloudExtractionSettings();
            Radial = new GeometryRadialSettings();

            DesiredRadius = 1.0;
            UseLockedRadius = false;
        }

        public SphereBehaviorSettings (SphereBehaviorSettings other): base(other)
        {
            Set(other);
        }

        protected SphereBehaviorSettings(BlurSerializer s): base(s)
        {
            int schema = s.GetSavedSchema<SphereBehaviorSettings>(this);

            // Radial is read first, in the same order Serialize writes it. The two radius fields
            // are present only from schema 1 onward, so older data falls back to the constructor
            // defaults.
            Radial = (GeometryRadialSettings)s.ReadObject();
            if (schema > 0)
            {
                DesiredRadius = s.ReadDouble();
                UseLockedRadius = s.ReadBool();
            }
            else
            {
                DesiredRadius = 1.0;
                UseLockedRadius = false;
            }
        }

        /// <summary>
        /// The write order is Radial, DesiredRadius, then UseLockedRadius. It must match the read
        /// order in the deserializing constructor.
        /// </summary>
        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);
            s.Write(Radial);
            s.Write(DesiredRadius);
            s.Write(UseLockedRadius);
        }

        /// <summary>
        /// The base part is always copied. The sphere fields are copied only when other is a
        /// SphereBehaviorSettings; any other type leaves them unchanged.
        /// </summary>
        public override void SetFromOther(ConstructionBehaviorSettings other)
        {
            base.SetFromOther(other);
            if (!(other is SphereBehaviorSettings set))
            {
                return;
            }
            Set(set);
        }

        private void Set(SphereBehaviorSettings other)
        {
            // Radial is taken through MakeCopy rather than assigned directly, while the two value
            // fields are plain copies.
            Radial = other.Radial.MakeCopy();
            DesiredRadius = other.DesiredRadius;
            UseLockedRadius = other.UseLockedRadius;
        }
    }

    /// <summary>
    /// This type adds no members, and each constructor defers to the base settings. The default
    /// constructor of SphereBehaviorSettings installs it as the cloud extraction settings.
    /// </summary>
    [Blur("SphereCloudExtractionSettings", 0)]
    public class SphereCloudExtractionSettings : GeometryConstructionCloudExtractionSettings
    {
        public SphereCloudExtractionSettings()
        {
        }

        public SphereCloudExtractionSettings(SphereCloudExtractionSettings other) : base(other)
        {
        }

        protected SphereCloudExtractionSettings(BlurSerializer s) : base(s)
        {
        }
    }
}

/*
 * Produces nominal and actual tori for a construction, either by fitting points or a cloud with
 * the radial settings, or by copying the geometry of the first measured input.
 * DoConstructionMethod wraps the resulting Torus in a TorusToy, and SetOutputToy moves the
 * computed geometry into the existing actual toy. The criteria report the centre, the major and
 * minor radii and diameters, cylindrical R and Theta, and the angle between the nominal and actual
 * axes. TorusBehaviorSettings carries only the radial fit settings and serializes them after the
 * base settings.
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
    /// <summary>Behavior capable of producing nominal and actual Torus geometry.</summary>
    [Blur("TorusBehavior", 0)]
    public class TorusBehavior: GeometryBehavior
    {
        public TorusBehavior()
        {
            _settings = new TorusBehaviorSettings();
        }

        public TorusBehavior(TorusBehavior other): base(other)
        {
        }

        protected TorusBehavior(BlurSerializer s): base(s)
        {
        }

        #region IBehavior

        public override string DescriptiveName { get { return Strings.Torus; } }

        public TorusBehaviorSettings TorusBehaviorSettings { get { return (TorusBehaviorSettings)Settings; } }

        public override MetrologyBuildingToy MakeToy()
        {
            return new TorusToy();
        }

        #endregion
        #region Construction

        /// <summary>
        /// A torus can only be fitted from points or a cloud, taken as Auto, or copied from measured
        /// geometry; the extract and mesh methods are absent.
        /// </summary>
        public override HashSet<ConstructionMethod> AvailableConstructionMethods => _fitNoExtractConstructionMethods;
        public override HashSet<ConstructionMethod> SelectableConstructionMethods => AvailableConstructionMethods;

        /// <summary>
        /// The contributors set is replaced with a fresh one. The method returns null when the fit
        /// yields no torus, and then reasonInvalid comes from the fit.
        /// </summary>
        protected override PhysicalToy DoConstructionMethod(ConstructionMethod method, 
                                                            InputBucketContents info, 
                                                            bool isNominal, 
                                                            IRemoveFromBuilding toyRemover, 
                                                            System.Threading.CancellationToken cancellationToken,
                                                            ref HashSet<INTransform> contributors,
                                                            out string reasonInvalid)
        {
            Torus geometry = null;
            reasonInvalid = null;
            contributors = new HashSet<INTransform>();
            switch (method)
            {
                case ConstructionMethod.Auto:
                case ConstructionMethod.FitToPoints:
                case ConstructionMethod.FitToCloud:
                    // Auto, FitToPoints and FitToCloud share one fit path. The result is cast to
                    // Torus, so the fit must return a Torus or null.
                    geometry = (Torus)DoGeomFit(isNominal,
                                                info,
                                                method,
                                                null,
                                                TorusBehaviorSettings.Radial,
                                                contributors,
                                                toyRemover,
                                                cancellationToken,
                                                out reasonInvalid);
                    break;
                case ConstructionMethod.MeasuredGeometry:
                    // Steal geometry directly from first input object.
                    var first = info.PhysicalToys[0];
                    // The explicit cast throws InvalidCastException if the first input's geometry
                    // is not a Torus.
                    geometry = (Torus)first.GetGeometry().MakeCopy();
                    contributors.UnionWith(first.GetContributors());
                    break;
                // Any method other than fitting or measured geometry throws, including the extract
                // methods that a sphere supports.
                default:
                    throw new InvalidOperationException();
            }

            if (geometry != null)
            {
                var toy = new TorusToy();
                toy.TorusGeom = geometry;
                return toy;
            }
            
            return null;
        }

        /// <summary>
        /// Only the geometry moves into the existing actual toy, so that toy object stays the same.
        /// Both arguments are assumed to be torus toys.
        /// </summary>
        protected override void SetOutputToy(Toy existingActual, Toy computedActual)
        {
            var existing = (TorusToy)existingActual;
            var computed = (TorusToy)computedActual;
            existing.TorusGeom = computed.TorusGeom;
        }

        #endregion
        #region Fitting

        protected override GeometryFit GetGeometryFitInstance => new TorusFit();

        #endregion
        #region Criteria

        /// <summary>
        /// The base criteria are extended with centre components, minor and major radius and
        /// diameter, axis angle, cylindrical R and Theta, and then max/min deviation. Values are
        /// filled only from toys that exist and are Valid.
        /// </summary>
        public override List<ICriteriaDouble> GetCriteriaSetInFrame(NTransform frameOfReference)
        {
            List<ICriteriaDouble> criteriaSet = base.GetCriteriaSetInFrame(frameOfReference);

            PhysicalToy nom = parentConstruction.GetNominalOrComputedNominal();
            PhysicalToy act = parentConstruction.GetActualPhysicalToy();

            var coord = new CriteriaCoordinate();
            // The nominal angle is zero, so the actual value is read directly as the tilt of the
            // actual axis from the nominal one.
            var angBetween = new CriteriaAngle(Criteria.AngleBetween)
            {
                Nominal = 00.0,
            };
            var critRad = new CriteriaLength(new CriteriaId(Criteria.Radius));
            var critMinorRad = new CriteriaLength(Criteria.MinorRadius);
            var critMinorDia = new CriteriaLength(Criteria.MinorDiameter);
            var critDia = new CriteriaLength(Criteria.Diameter);
            // The axis angle is computed only inside the nominal branch. It needs a valid nominal
            // direction, an actual toy that is an IDirection with a valid direction, and a Valid
            // actual toy. If any of these is missing, Actual stays unset.
            if (nom != null && nom.Valid)
            {
                coord.Nominal = nom.GetReduciblePoint();
                if (nom is IDirection nomWithDir)
                {
                    var dirNom = nomWithDir.GetDirection();
                    if (dirNom.IsValid())
                    {
                        if (act is IDirection actWithDir1)
                        {
                            var dirAct = actWithDir1.GetDirection();
                            if (dirAct.IsValid())
                            {
                                if (act.Valid)
                                {
                                    // The directions are fetched again into locals because
                                    // AngleBetweenIgnoreSign takes the actual direction by ref.
                                    // Ignoring sign means opposite axes count as parallel.
                                    var nomDir = nomWithDir.GetDirection();
                                    var actDir = actWithDir1.GetDirection();
                                    angBetween.Actual = nomDir.AngleBetweenIgnoreSign(ref actDir);
                                }
                            }
                        }
                    }
                }
                if (nom is IRadius nomRad)
                {
                    critRad.Nominal = nomRad.Radius;
                    critDia.Nominal = critRad.Nominal * 2;
                    // Minor values need both IRadius and Torus geometry. For example, radius 20
                    // with minor radius 3 gives diameters 40 and 6.
                    if (nom.GetGeometry() is Torus nomTorus)
                    {
                        critMinorRad.Nominal = nomTorus.MinorRadius;
                        critMinorDia.Nominal = critMinorRad.Nominal * 2;
                    }
                }
            }
            if (act != null && act.Valid)
            {
                coord.Actual = act.GetReduciblePoint();
                if (act is IRadius actRad)
                {
                    critRad.Actual = actRad.Radius;
                    critDia.Actual = critRad.Actual * 2;
                    // The actual side mirrors the nominal rule: the minor radius is read only when
                    // the toy is an IRadius and its geometry is a Torus.
                    if (act.GetGeometry() is Torus actTorus)
                    {
                        critMinorRad.Actual = actTorus.MinorRadius;
                        critMinorDia.Actual = critMinorRad.Actual * 2;
                    }
                }
            }
            var notUsedId = ComponentIds.CreateCenter();
            var notUsedCylId = CylindricComponentIds.CreateCenter();
            coord.GetComponentCriteriaInFrame(frameOfReference, notUsedId, out var critX, out var critY, out var critZ, out var critMag);
            // The local cylindrical outputs are discarded; only the frame-relative R and Theta are
            // added below.
            coord.GetComponentCriteriaCylindricInFrame(frameOfReference, notUsedCylId, out var critR, out var critTheta, out var critRLocal, out var critThetaLocal);
            critTheta.UnwrapAngles(false);

            criteriaSet.Add(critX);
            criteriaSet.Add(critY);
            criteriaSet.Add(critZ);
            criteriaSet.Add(critMag);
            criteriaSet.Add(critMinorRad);
            criteriaSet.Add(critRad);
            criteriaSet.Add(critMinorDia);
            criteriaSet.Add(critDia);
            criteriaSet.Add(angBetween);
            criteriaSet.Add(critR);
            criteriaSet.Add(critTheta);
            AddMaxMinDeviationToCriteria(criteriaSet);
            return criteriaSet;
        }

        #endregion
    }

    /// <summary>
    /// Unlike the sphere settings, this type has no schema branch. Radial is the only field it
    /// reads or writes after the base settings.
    /// </summary>
    [Blur("TorusBehaviorSettings", 0)]
    public class TorusBehaviorSettings: GeometryConstructionBehaviorSettings
    {
        public GeometryRadialSettings Radial; // Used when extracting from points

        public TorusBehaviorSettings(): base()
        {
            Radial = new GeometryRadialSettings();
        }

        public TorusBehaviorSettings (TorusBehaviorSettings other): base(other)
        {
            Set(other);
        }

        protected TorusBehaviorSettings(BlurSerializer s): base(s)
        {
            // Radial is read immediately after the base data, matching the single write in
            // Serialize.
            Radial = (GeometryRadialSettings)s.ReadObject();
        }

        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);
            s.Write(Radial);
        }

        /// <summary>
        /// The base part is always copied. Radial is copied only when other is a
        /// TorusBehaviorSettings; any other type leaves it unchanged.
        /// </summary>
        public override void SetFromOther(ConstructionBehaviorSettings other)
        {
            base.SetFromOther(other);
            if (!(other is TorusBehaviorSettings set))
            {
                return;
            }
            Set(set);
        }

        private void Set(TorusBehaviorSettings other)
        {
            // Radial is taken through MakeCopy rather than assigned directly.
            Radial = other.Radial.MakeCopy();
        }
    }
}

/*
 * Holds the cylinder options that CylinderBehavior reads when fitting and conditioning geometry:
 * radial settings, preferred fit type, an optional locked radius, exhaustive search, and flags for
 * reversing direction or matching the nominal direction. The copy path, SetFromOther and Serialize
 * each handle the same seven values after the base. The schema-aware reader restores defaults for
 * fields that older data lacks.
 */
using GARSALIA.Fitting.Geometry;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using Criteria = GARSALIA.Data.Metrology.Criteria;

namespace GARSALIA.Data.Metrology
{
    [Blur("CylinderBehaviorSettings", 3)]
    public class CylinderBehaviorSettings : GeometryConstructionBehaviorSettings, IReverseDirection
    {
        public GeometryRadialSettings Radial;
        public CylinderFit.FitType DesiredFitAlgorithm;
        public bool UseLockedRadius;
        public double LockedRadius;
        public bool UseExhaustiveSearch;

        public CylinderBehaviorSettings()
        {
            CloudExtractionSettings = new CylinderCloudExtractionSettings();
            ReverseDirection        = false;
            Radial                  = new GeometryRadialSettings();
            DesiredFitAlgorithm     = CylinderFit.FitType.NoPreference;

            // LockedRadius starts at 1 but has no effect while UseLockedRadius is false, and
            // MatchNominalDirection starts on.
            LockedRadius            = 1;
            UseLockedRadius         = false;
            UseExhaustiveSearch     = false;
            MatchNominalDirection   = true;
        }

        public CylinderBehaviorSettings(CylinderBehaviorSettings other) : base(other)
        {
            Set(other);
        }

        protected CylinderBehaviorSettings(BlurSerializer s) : base(s)
        {
            // Schema 0 holds only the direction flag, Radial and fit type, so LockedRadius falls
            // back to 1. Schema 1 adds the locked-radius pair, 2 adds exhaustive search and 3 adds
            // MatchNominalDirection, which defaults to true when absent. For example, schema-1
            // data yields UseExhaustiveSearch false and MatchNominalDirection true.
            int schema = s.GetSavedSchema<CylinderBehaviorSettings>(this);

            ReverseDirection = s.ReadBool();
            Radial = (GeometryRadialSettings) s.ReadObject();
            DesiredFitAlgorithm = s.Read<CylinderFit.FitType>();
            if (schema > 0)
            {
                this.LockedRadius = s.ReadDouble();
                this.UseLockedRadius = s.ReadBool();
            }
            else
            {
                LockedRadius = 1;
            }
            if (schema > 1)
            {
                this.UseExhaustiveSearch = s.ReadBool();
            }

            MatchNominalDirection = schema >= 3 ? s.ReadBool() : true;
        }

        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);

            s.Write(ReverseDirection);
            s.Write(Radial);
            s.Write(DesiredFitAlgorithm);
            s.Write(LockedRadius);
            s.Write(UseLockedRadius);
            s.Write(UseExhaustiveSearch);
            s.Write(MatchNominalDirection);
        }

        public bool ReverseDirection    { get; set; }
        public bool MatchNominalDirection    { get; set; }

        public override void SetFromOther(ConstructionBehaviorSettings other)
        {
            base.SetFromOther(other);

            if (other is not CylinderBehaviorSettings constr) return;
            Set(constr);
        }

        private void Set (CylinderBehaviorSettings other)
        {
            this.ReverseDirection       = other.ReverseDirection;
            // Radial goes through MakeCopy rather than assigning the other object's reference.
            Radial                      = other.Radial.MakeCopy();
            this.DesiredFitAlgorithm    = other.DesiredFitAlgorithm;
            this.LockedRadius           = other.LockedRadius;
            this.UseLockedRadius        = other.UseLockedRadius;
            this.UseExhaustiveSearch    = other.UseExhaustiveSearch;
            this.MatchNominalDirection  = other.MatchNominalDirection;
        }

        public override bool CanMakeOutput(PrescribedChild chk)
        {
            // The result is true whenever the base allows the output, and otherwise only for
            // NominalConstruction and ActualConstruction.
            bool retVal = base.CanMakeOutput(chk);
            if (retVal == false)
            {
                if (chk is PrescribedChild.NominalConstruction or PrescribedChild.ActualConstruction)
                {
                    retVal = true;
                }
            }
            return retVal;
        }
    }
}

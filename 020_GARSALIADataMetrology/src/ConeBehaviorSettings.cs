/*
 * Holds the cone-specific construction settings, a radial-settings object and an exhaustive-search
 * flag, on top of the base construction settings. The default constructor installs cone
 * cloud-extraction settings. The copy constructor, SetFromOther and Serialize each run the base
 * logic first and then handle the two cone fields. CanMakeOutput widens the base answer.
 */
using GARSALIA.Core;
using GARSALIA.Core.Interfaces;
using GARSALIA.Data.Framework;
using Criteria = GARSALIA.Data.Metrology.Criteria;

namespace GARSALIA.Data.Metrology
{
    [Blur("ConeBehaviorSettings", 1)]
    public class ConeBehaviorSettings : GeometryConstructionBehaviorSettings
    {
        public GeometryRadialSettings Radial;
        public ConeBehaviorSettings()
        {
            CloudExtractionSettings = new ConeCloudExtractionSettings();
            Radial                  = new GeometryRadialSettings();
        }

        public ConeBehaviorSettings(ConeBehaviorSettings other) : base(other)
        {
            Set(other);
        }

        protected ConeBehaviorSettings(BlurSerializer s) : base(s)
        {
            int schema = s.GetSavedSchema(typeof(ConeBehaviorSettings));

            Radial = (GeometryRadialSettings) s.ReadObject();
            // Data saved at schema 0 carries only Radial, so UseExhaustiveSearch keeps the bool
            // default of false; the read order here must mirror the write order in Serialize.
            if (schema > 0)
            {
                this.UseExhaustiveSearch = s.ReadBool();
            }
        }

        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);

            s.Write(Radial);
            s.Write(UseExhaustiveSearch);
        }


        public bool UseExhaustiveSearch { get; set; }

        public override void SetFromOther(ConstructionBehaviorSettings other)
        {
            base.SetFromOther(other);

            if (other is not ConeBehaviorSettings constr) return;
            Set(constr);
        }

        private void Set (ConeBehaviorSettings other)
        {
            // Radial is taken through MakeCopy rather than by assigning the other object's
            // reference.
            Radial = other.Radial.MakeCopy();
            UseExhaustiveSearch = other.UseExhaustiveSearch;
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

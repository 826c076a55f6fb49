/*
 * Holds paraboloid construction settings: the base geometry settings plus one radial settings
 * object. The copy constructor and SetFromOther both copy through Set. The serializing constructor
 * reads Radial right after the base data, which matches the order Serialize writes it.
 */
using GARSALIA.Core;
using GARSALIA.CADAlignment;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Framework.Interfaces;
using GARSALIA.Data.Metrology.Constructions;
using GARSALIA.Data.Metrology.Physical_Toys;
using GARSALIA.Fitting;
using GARSALIA.Fitting.Geometry;
using GARSALIA.GDT;
using GARSALIA.Geometry;
using GARSALIA.Logging;
using GARSALIA.Optimization;

namespace GARSALIA.Data.Metrology
{
    [Blur("ParaboloidBehaviorSettings", 0)]
    public class ParaboloidBehaviorSettings : GeometryConstructionBehaviorSettings
    {
        public GeometryRadialSettings Radial = null;
        public ParaboloidBehaviorSettings() : base()
        {
            Radial = new GeometryRadialSettings();
        }

        public ParaboloidBehaviorSettings(ParaboloidBehaviorSettings other) : base(other)
        {
            Set(other);
        }

        protected ParaboloidBehaviorSettings(BlurSerializer s) : base(s)
        {
            Radial = (GeometryRadialSettings)s.ReadObject();
        }
        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);
            s.Write(Radial);
        }

        public override void SetFromOther(ConstructionBehaviorSettings other)
        {
            base.SetFromOther(other);
            // Base fields are always copied. Radial is copied only when other is a
            // ParaboloidBehaviorSettings; otherwise it keeps its current value.
            if (other is not ParaboloidBehaviorSettings o)
            {
                return;
            }
            Set(o);
        }

        void Set(ParaboloidBehaviorSettings other)
        {
            // Throws a NullReferenceException if other.Radial is null.
            Radial = other.Radial.MakeCopy();
        }
    }
}

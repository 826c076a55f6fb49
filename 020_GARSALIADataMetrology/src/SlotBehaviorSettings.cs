/*
 * Stores the slot construction options: slot type, planar and radial fit settings, and a
 * slot-specific cloud extraction profile, with outlier rejection defaulting to Auto. Copying goes
 * through Set, which copies Planar and Radial with MakeCopy. Serialization writes SlotType, Planar
 * and Radial after the base fields, in the order the reading constructor expects.
 */
using GARSALIA.Geometry;
using GARSALIA.Core;

namespace GARSALIA.Data.Metrology
{
    [Blur("SlotBehaviorSettings", 0)]
    public class SlotBehaviorSettings : GeometryConstructionBehaviorSettings
    {
        public GeometryPlanarSettings Planar;
        public GeometryRadialSettings Radial;

        public SlotBehaviorSettings()
        {
            CloudExtractionSettings = new SlotCloudExtractionSettings();
            SlotType = default(Slot.TypeOfSlot);
            Planar = new GeometryPlanarSettings();
            Radial = new GeometryRadialSettings();
            RejectOutliers = RejectOutlierSetting.Auto;
        }

        public SlotBehaviorSettings(SlotBehaviorSettings other)
            : base(other)
        {
            Set(other);
        }

        public Slot.TypeOfSlot SlotType { get; set; }

        public override void SetFromOther(ConstructionBehaviorSettings other)
        {
            base.SetFromOther(other);
            // When other is a different settings type, only the base fields are copied.
            if (!(other is SlotBehaviorSettings castOther))
            {
                return;
            }

            Set(castOther);
        }

        /// <summary>
        /// SlotType is assigned directly. Planar and Radial come from MakeCopy.
        /// </summary>
        private void Set(SlotBehaviorSettings other)
        {
            SlotType = other.SlotType;
            Planar = other.Planar.MakeCopy();
            Radial = other.Radial.MakeCopy();
        }

        /// <summary>
        /// There is no schema check, so the three values are always read, in the order Serialize
        /// writes them.
        /// </summary>
        protected SlotBehaviorSettings(BlurSerializer s)
            : base(s)
        {
            SlotType = s.Read<Slot.TypeOfSlot>();
            Planar = (GeometryPlanarSettings)s.ReadObject();
            Radial = (GeometryRadialSettings)s.ReadObject();

        }

        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);
            s.Write(SlotType);
            s.Write(Planar);
            s.Write(Radial);
        }

    }
}

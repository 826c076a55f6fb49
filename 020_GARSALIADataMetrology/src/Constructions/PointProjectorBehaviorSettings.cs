/*
 * Holds the point projector's offset mode, offset override amount and maximum cloud point count,
 * and saves them with the serializer under schema version 1. New settings default to point offset,
 * a zero override and 500000 points. Serialize writes the three values after the base fields, and
 * the serializer constructor reads them back in that same order, so the two must change together.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Logging;

namespace GARSALIA.Data.Metrology.Constructions
{
    [BlurAttribute("PointProjectorBehaviorSettings", 1)]
    public class PointProjectorBehaviorSettings : ConstructionBehaviorSettings
    {
        public PointProjectorBehaviorSettings() : base()
        {
            PointOffsetMode = PointOffsetMode.PointOffset;
            PointOffsetOverrideAmount = 0.0;
            MaxCloudPointCount = 500000;
        }

        public PointProjectorBehaviorSettings(PointProjectorBehaviorSettings other) : base(other)
        {
            Set(other);
        }

        protected PointProjectorBehaviorSettings(BlurSerializer s) : base(s)
        {
            // Schema 0 data stored a bool where the mode now goes: true becomes NoOffset and false
            // becomes PointOffset. The amount and count that follow are read the same way in both
            // schemas.
            if (s.GetSavedSchema<PointProjectorBehaviorSettings>(this) < 1)
            {
                //because schemaV0 had and schemaV1 lacks a bool flag.  
                bool zOffsetSetToZero = s.ReadBool();
                PointOffsetMode = zOffsetSetToZero ? PointOffsetMode.NoOffset : PointOffsetMode.PointOffset;
            }
            else
                PointOffsetMode = s.Read<PointOffsetMode>();

            PointOffsetOverrideAmount = s.ReadDouble();
            MaxCloudPointCount = s.ReadInt();
        }
        public PointOffsetMode PointOffsetMode { get; set; }
        public double PointOffsetOverrideAmount { get; set; }
        public int MaxCloudPointCount { get; set; }
        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);

            s.Write(PointOffsetMode);
            s.Write(PointOffsetOverrideAmount);
            s.Write(MaxCloudPointCount);
        }
        public override void SetFromOther(ConstructionBehaviorSettings other)
        {
            base.SetFromOther(other);
            var otherSettings = other as PointProjectorBehaviorSettings;
            // When the other settings are of a different type, only the base fields are copied.
            if (otherSettings == null)
                return;

            Set(otherSettings);
        }

        private void Set(PointProjectorBehaviorSettings other)
        {
            PointOffsetMode = other.PointOffsetMode;
            PointOffsetOverrideAmount = other.PointOffsetOverrideAmount;
            MaxCloudPointCount = other.MaxCloudPointCount;
        }
    }
}

/*
 * Holds a settings profile for geometry extraction: tolerance, noise filter, radial offset and
 * radial band width. The factory default (0.01, off, 0.1, 0.1) is the single entry of
 * FactoryDefaults and is used to pick the profile role when schema-0 data is read. Apply and
 * IsProfileEqual copy and compare profiles of this type. ApplyToExtractionClassParameters copies
 * the tolerance into any GeometryExtraction and the other three values only into CircleExtraction
 * or SlotExtraction.
 */
using System.Collections.Generic;
using GARSALIA.Core;
using GARSALIA.Core.Interfaces;
using GARSALIA.Fitting.Geometry;

namespace GARSALIA.Data.Metrology
{
    [Blur("GeometryConstructionMeshExtractionSettings", serializerSchema: 1)]
    public class GeometryConstructionMeshExtractionSettings : SettingsProfile<GeometryConstructionMeshExtractionSettings>
    {
        /// <summary>
        /// Built once at type initialization; index 0 is the factory default that schema-0 data is
        /// compared against.
        /// </summary>
        private static readonly List<ISettingsProfile> _factoryDefaults = new List<ISettingsProfile> { new GeometryConstructionMeshExtractionSettings() };

        public double Tolerance;
        public bool NoiseFilter;
        public double RadialOffset;
        public double RadialBandwith;

        public GeometryConstructionMeshExtractionSettings() : base(SettingsProfileRole.FactoryDefault)
        {
            Tolerance = 0.01;
            NoiseFilter = false;
            RadialOffset = 0.1;
            RadialBandwith = 0.1;
        }

        public GeometryConstructionMeshExtractionSettings(GeometryConstructionMeshExtractionSettings src)
            : base(src)
        {
        }

        protected GeometryConstructionMeshExtractionSettings(BlurSerializer s)
            : base(s)
        {
            // Fields are read in the same order Serialize writes them, after the base data.
            Tolerance = s.ReadDouble();
            NoiseFilter = s.ReadBool();
            RadialOffset = s.ReadDouble();
            RadialBandwith = s.ReadDouble();

            // For schema-0 data the role is recomputed: FactoryDefault when all four values match
            // the default, Custom otherwise.
            if (s.GetSavedSchema(this) < 1)
            {
                this.ProfileRole = IsProfileEqual(FactoryDefaults[0]) ? SettingsProfileRole.FactoryDefault : SettingsProfileRole.Custom;
            }
        }

        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);

            s.Write(Tolerance);
            s.Write(NoiseFilter);
            s.Write(RadialOffset);
            s.Write(RadialBandwith);
        }

        static GeometryConstructionMeshExtractionSettings()
        {

        }
        public override IReadOnlyList<ISettingsProfile> FactoryDefaults
        {
            get { return _factoryDefaults; }
        }
        public override void Apply(ISettingsProfile value)
        {
            base.Apply(value);

            // Fields are copied only from this type or a subclass; other profiles only go through
            // base.Apply.
            var vSecond = value as GeometryConstructionMeshExtractionSettings;
            if(vSecond != null)
            {
                this.Tolerance = vSecond.Tolerance;
                this.NoiseFilter = vSecond.NoiseFilter;
                this.RadialOffset = vSecond.RadialOffset;
                this.RadialBandwith = vSecond.RadialBandwith;
            }
        }
        public override bool IsProfileEqual(ISettingsProfile value)
        {
            var vSecond = value as GeometryConstructionMeshExtractionSettings;
            if(vSecond == null)
            {
                return false;
            }
            // Doubles match within IsEqualWithinTolerance and NoiseFilter exactly; a profile of
            // another type is never equal.
            return
                Tolerance.IsEqualWithinTolerance(vSecond.Tolerance) &&
                this.NoiseFilter == vSecond.NoiseFilter &&
                RadialOffset.IsEqualWithinTolerance(vSecond.RadialOffset) &&
                RadialBandwith.IsEqualWithinTolerance(vSecond.RadialBandwith);
        }

        public void ApplyToExtractionClassParameters(GeometryExtraction extractor)
        {
            extractor.ExtractionTolerance = this.Tolerance;

            // The noise filter and radial settings reach only circle and slot extractors, and
            // every other extractor receives just the tolerance.
            if(extractor is CircleExtraction)
            {
                CircleExtraction circleExtractor = extractor as CircleExtraction;
                circleExtractor.NoiseFilter = NoiseFilter;
                circleExtractor.radialOffset = RadialOffset;
                circleExtractor.radialBandWidth = RadialBandwith;
            }
            else if(extractor is SlotExtraction)
            {
                SlotExtraction slotExtractor = extractor as SlotExtraction;
                slotExtractor.NoiseFilter = NoiseFilter;
                slotExtractor.radialOffset = RadialOffset;
                slotExtractor.radialBandWidth = RadialBandwith;
            }
        }
    }
}

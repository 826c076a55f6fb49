/*
 * Adds a linear edge offset to the shared cloud-extraction settings for cones and passes it to a
 * ConeExtraction. The static constructor registers a default-built instance, with an offset of
 * 0.1, as a factory default. The extractor receives that default whenever Automatic is set and the
 * stored LinearOffset otherwise. Apply, IsProfileEqual and serialization each run the base logic
 * first and then handle LinearOffset.
 */
using GARSALIA.Core;
using GARSALIA.Core.Interfaces;
using GARSALIA.Fitting.Geometry;

namespace GARSALIA.Data.Metrology
{
    [Blur("ConeCloudExtractionSettings", 0)]
    public class ConeCloudExtractionSettings : BaseGeometryConstructionCloudExtractionSettings<ConeCloudExtractionSettings>
    {
        static ConeCloudExtractionSettings()
        {
            _factoryDefaults.Add(new ConeCloudExtractionSettings());
        }
        public ConeCloudExtractionSettings() : base()
        {
            LinearOffset = 0.1;
        }

        public ConeCloudExtractionSettings(ConeCloudExtractionSettings other) : base(other)
        { }

        protected ConeCloudExtractionSettings(BlurSerializer s) : base(s)
        {
            LinearOffset = s.ReadDouble();
        }

        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);
            s.Write(LinearOffset);
        }

        public override void Apply (ISettingsProfile value)
        {
            base.Apply(value);
            if (value is ConeCloudExtractionSettings toDupe)
            {
                this.LinearOffset = toDupe.LinearOffset;
            }
        }

        public override bool IsProfileEqual (ISettingsProfile value)
        {
            // With Automatic set, the offset is left out of the comparison because the extractor
            // will not use it. For example, offsets 0.1 and 0.5 compare equal under Automatic,
            // provided the base comparison and the type check pass.
            return base.IsProfileEqual(value) && value is ConeCloudExtractionSettings other
                                              && (Automatic || LinearOffset.IsEqualWithinTolerance(other.LinearOffset));
        }

        public double LinearOffset;

        public override void ApplyToExtractionClassParameters(GeometryExtraction extractor)
        {
            base.ApplyToExtractionClassParameters(extractor);
            if (extractor is ConeExtraction ext)
            {
                // Automatic takes the factory default's offset, 0.1 from the default constructor,
                // in place of the user's value; settings of any other extractor type are left as
                // the base set them.
                ext.edgeLinearOffset = this.Automatic ? ((ConeCloudExtractionSettings) FactoryDefaults[0]).LinearOffset : this.LinearOffset;
            }
        }
    }
}

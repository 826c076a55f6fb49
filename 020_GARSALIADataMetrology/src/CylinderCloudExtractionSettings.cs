/*
 * Adds a linear edge offset to the shared cloud-extraction settings for cylinders and passes it to
 * a CylinderExtraction. A default-built instance with an offset of 0.1 is registered statically as
 * a factory default and supplies the offset whenever Automatic is set. Apply, IsProfileEqual and
 * serialization each run the base logic first and then handle LinearOffset.
 */
using GARSALIA.Core;
using GARSALIA.Core.Interfaces;
using GARSALIA.Fitting.Geometry;

namespace GARSALIA.Data.Metrology
{
    [Blur("CylinderCloudExtractionSettings", 0)]
    public class CylinderCloudExtractionSettings : BaseGeometryConstructionCloudExtractionSettings<CylinderCloudExtractionSettings>
    {
        static CylinderCloudExtractionSettings()
        {
            _factoryDefaults.Add( new CylinderCloudExtractionSettings() );
        }
        public CylinderCloudExtractionSettings() : base()
        {
            LinearOffset = 0.1;
        }

        public CylinderCloudExtractionSettings(CylinderCloudExtractionSettings other) : base(other)
        { }

        protected CylinderCloudExtractionSettings(BlurSerializer s) : base(s)
        {
            LinearOffset = s.ReadDouble();
        }

        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);
            s.Write(LinearOffset);
        }

        public override void Apply (ISettingsProfile toCopy)
        {
            base.Apply(toCopy);
            // A profile of another type still gets the base settings applied, but LinearOffset is
            // left unchanged.
            if ( toCopy is not CylinderCloudExtractionSettings type)
            {
                return;
            }
            this.LinearOffset = type.LinearOffset;
        }

        public override bool IsProfileEqual (ISettingsProfile value)
        {
            // Under Automatic, LinearOffset is ignored because the extractor will not use it; for
            // example, 0.1 and 0.3 match as long as the base comparison passes.
            return base.IsProfileEqual(value) && value is CylinderCloudExtractionSettings other
                                              && (Automatic || LinearOffset.IsEqualWithinTolerance(other.LinearOffset));
        }

        public double LinearOffset;

        public override void ApplyToExtractionClassParameters(GeometryExtraction extractor)
        {
            base.ApplyToExtractionClassParameters(extractor);
            if (extractor is CylinderExtraction ext)
            {
                // Automatic substitutes the factory default's 0.1 for the stored offset, and
                // extractors of other types receive only the base parameters.
                ext.edgeLinearOffset = this.Automatic ? ((CylinderCloudExtractionSettings)FactoryDefaults[0]).LinearOffset : this.LinearOffset;
            }
        }
    }
}

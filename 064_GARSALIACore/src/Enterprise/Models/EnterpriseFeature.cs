using GARSALIA.Core;
using GARSALIA.Geometry;

namespace GARSALIA.Enterprise.Models
{
    /// <summary>A measured feature with its nominal and actual geometry in the source units.</summary>
    public class EnterpriseFeature
    {
        public Guid FeatureId { get; set; }
        public string FeatureName { get; set; }
        public MeasurementFeatureType FeatureType { get; set; }
        public GeometryBase NominalGeometry { get; set; }
        public GeometryBase ActualGeometry { get; set; }
        public UnitsProfile SourceUnits { get; set; }
    }
}

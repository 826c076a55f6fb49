/*
 * Plain data carrier for one dimension of an upload; FeatureIds starts as an empty list that can
 * be filled but not replaced.
 */
namespace GARSALIA.Enterprise.Models
{
    /// <summary>One reported dimension with its values, limits, evaluation and the features it uses.</summary>
    public class EnterpriseDimension
    {
        public Guid DimensionId { get; set; }
        public string DimensionName { get; set; }
        public List<Guid> FeatureIds { get; } = new List<Guid>();
        public string Specification { get; set; }
        public string SpecificationFont { get; set; }
        public MeasurementDimensionEvaluationType Evaluation { get; set; }
        public MeasurementDimensionType DimensionType { get; set; }
        public MeasurementUnitsType Units { get; set; }
        public double Nominal { get; set; }
        public double Measured { get; set; }
        public double Deviation { get; set; }
        /// <summary>
        /// These three are nullable, so a dimension can be sent without an amount out or without
        /// either limit.
        /// </summary>
        public double? AmountOut { get; set; }
        public double? USL { get; set; }
        public double? LSL { get; set; }
    }
}

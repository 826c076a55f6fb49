namespace GARSALIA.Enterprise.Models
{
    /// <summary>
    /// One sample of a measurement program as uploaded: its trace fields, files, features and
    /// dimensions, and the overall evaluation.
    /// </summary>
    public class EnterpriseData
    {
        public string ProgramName { get; set; }
        public Guid ProgramId { get; set; }
        public Guid SampleId { get; set; }
        public MeasurementDimensionEvaluationType Evaluation { get; set; }
        public List<TraceField> TraceFields { get; } = new List<TraceField>();
        public List<EnterpriseFile> FileList { get; } = new List<EnterpriseFile>();
        public List<EnterpriseFeature> Features { get; } = new List<EnterpriseFeature>();
        public List<EnterpriseDimension> Dimensions { get; } = new List<EnterpriseDimension>();
    }
}

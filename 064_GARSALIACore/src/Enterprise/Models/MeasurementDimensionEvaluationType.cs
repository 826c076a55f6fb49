namespace GARSALIA.Enterprise.Models
{
    /// <summary>Pass/fail state of a dimension or a whole sample.</summary>
    public enum MeasurementDimensionEvaluationType
    {
        Unknown,
        Accept,
        Reject,
        NotChecked
    }
}

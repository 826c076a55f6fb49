namespace GARSALIA.Core
{
    /// <summary>
    /// An editable two-sided tolerance.
    /// </summary>
    public interface ISetToleranceDeviation : IToleranceDeviation, ISetHighTolerance
    {
        new bool UseUpper { get; set; }

        new double Lower { get; set; }

        new bool UseLower { get; set; }
    }
}

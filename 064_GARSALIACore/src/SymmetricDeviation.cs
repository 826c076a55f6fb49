namespace GARSALIA.Core
{
    /// <summary>
    /// A symmetric two-sided tolerance ±value with both limits in use.
    /// </summary>
    public class SymmetricDeviation : ToleranceDeviation
    {
        public SymmetricDeviation(double value) : base(-Math.Abs(value), Math.Abs(value), true, true)
        {
        }
    }
}

namespace GARSALIA.Core.Tolerance
{
    /// <summary>
    /// A general tolerance table: gives the tolerance of a class for a nominal value.
    /// </summary>
    public interface IToleranceTable
    {
        ToleranceType ToleranceType { get; }

        IHighTolerance GetTolerance(double nominalValue, string toleranceClass);

        /// <summary>Converts ranges and values in place, e.g. to building units.</summary>
        void Convert(Func<double, double> convert);
    }
}

namespace GARSALIA.Core
{
    /// <summary>
    /// A two-sided tolerance around the nominal. <see cref="Lower"/> is signed (e.g. -0.05); each
    /// limit only applies while its Use flag is set.
    /// </summary>
    public interface IToleranceDeviation : IHighTolerance
    {
        bool UseUpper { get; }

        double Lower { get; }

        bool UseLower { get; }
    }
}

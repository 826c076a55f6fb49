using GARSALIA.Core;

namespace GARSALIA.Data.Framework
{
    /// <summary>
    /// for toys that offer /find their own expression of a tolerance deviation
    /// </summary>
    public interface IToyWithToleranceDeviation : ISetToleranceDeviationProvider, IToyWithTolerance
    {
        /// <summary>
        /// Returns the toy's own tolerance deviation rather than one supplied from outside.
        /// </summary>
        ISetToleranceDeviation GetTolerance();
    }

}

using System.Runtime.CompilerServices;

namespace belleLix.Algo.Filter.CloudVoxelize
{
    /// <summary>Error codes returned by <see cref="CloudVoxelize.Compute(Input, Options)"/>.</summary>
    public enum ExitCode
    {
        /// <summary>
        /// Success is 0. InvalidBoundingBox is 3.
        /// </summary>
        Success = 0,
        EmptyCloud,
        InvalidSamplingValue,
        InvalidBoundingBox,
        ExceptionOccurred
    };
}

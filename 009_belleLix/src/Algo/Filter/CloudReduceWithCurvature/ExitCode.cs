using System.Runtime.CompilerServices;

namespace belleLix.Algo.Filter.CloudReduceWithCurvature
{
    /// <summary> Error code returned by <see cref="CloudReduceWithCurvature.Compute(Input, Options)"/>. </summary>
    public enum ExitCode
    {
        /// <summary>
        /// Success is 0. InconsistentParameters is 2.
        /// </summary>
        Success = 0,
        EmptyCloud,
        InconsistentParameters,
        ExceptionOccurred
    };
}

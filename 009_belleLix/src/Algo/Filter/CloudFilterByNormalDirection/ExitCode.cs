using System.Runtime.CompilerServices;

namespace belleLix.Algo.Filter.CloudFilterByNormalDirection
{
    /// <summary> Error code returned by <see cref="CloudFilterByNormalDirection.Compute(Input, Options)"/>. </summary>
    public enum ExitCode
    {
        /// <summary>
        /// PartialComputation is a distinct non-zero code. Callers testing only for Success treat a
        /// partial result as a failure.
        /// </summary>
        Success = 0,
        PartialComputation,
        EmptyCloud,
        InvalidDirection,
        ExceptionOccurred
    };
}

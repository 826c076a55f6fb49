using System.Runtime.CompilerServices;

namespace belleLix.Algo.Fusion.ChainMultilines
{
    /// <summary> Error codes returned by <see cref="ChainMultilines.Compute(Input, Options)"/>. </summary>
    public enum ExitCode
    {
        /// <summary>
        /// Success is 0, so a default Result reads as success. ComputationError is 4.
        /// </summary>
        Success = 0,
        NotEnoughMultilines,
        InvalidMaxDistanceToMerge,
        InvalidMaxSegmentLength,
        ComputationError,
        ExceptionOccurred
    };

    /// <summary> Result of <see cref="ChainMultilines.Compute(Input, Options)"/>. </summary>
    public struct Result
    {
        /// <summary> Exit code. </summary>
        public ExitCode ExitCode;

        /// <summary> Output. </summary>
        public Output Output;
    };
}

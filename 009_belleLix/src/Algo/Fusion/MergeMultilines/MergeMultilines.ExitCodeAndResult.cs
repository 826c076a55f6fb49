using System.Runtime.CompilerServices;

namespace belleLix.Algo.Fusion.MergeMultilines
{
    /// <summary> Error code returned by <see cref="MergeMultilines.Compute(Input, Options)"/>. </summary>
    public enum ExitCode
    {
        /// <summary>
        /// Success is 0, so a default Result reads as success. The failure codes take 1 to 3.
        /// </summary>
        Success = 0,
        NotEnoughMultilines,
        InvalidMaxDistanceToMerge,
        ExceptionOccurred
    };

    /// <summary> Result of <see cref="MergeMultilines.Compute(Input, Options)"/>. </summary>
    public struct Result
    {
        /// <summary> Exit code. </summary>
        public ExitCode ExitCode;

        /// <summary> Output. </summary>
        public Output Output;
    };
}

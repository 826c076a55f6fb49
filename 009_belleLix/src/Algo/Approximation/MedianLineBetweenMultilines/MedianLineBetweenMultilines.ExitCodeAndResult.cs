using System.Runtime.CompilerServices;

namespace belleLix.Algo.Approximation.MedianLineBetweenMultilines
{
    /// <summary> Error codes returned by <see cref="MedianLineBetweenMultilines.Compute(Input, Options)"/>. </summary>
    public enum ExitCode
    {
        /// <summary>
        /// Success is pinned to 0, so a default Result reads as success. Later members number
        /// upward from 1, and inserting one shifts every value after it.
        /// </summary>
        Success = 0,
        NotEnoughMultilines,
        NotEnoughPoints,
        LinesTooShort,
        InvalidPointCount,
        ExceptionOccurred
    };

    /// <summary> Result of <see cref="MedianLineBetweenMultilines.Compute(Input, Options)"/> </summary>
    public struct Result
    {
        /// <summary> Error code. </summary>
        public ExitCode ExitCode;

        /// <summary> Output. </summary>
        public Output Output;
    };
}

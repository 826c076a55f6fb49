using System.Runtime.CompilerServices;

namespace belleLix.Algo.Extraction.ExtractCircleFromMultiline
{
    /// <summary> Error codes returned by <see cref="ExtractCircleFromMultiline.Compute(Input, Options)"/>. </summary>
    public enum ExitCode
    {
        /// <summary>
        /// Success is 0, so a default Result reports success. Failure codes follow implicitly from
        /// 1.
        /// </summary>
        Success = 0,
        NotEnoughPoints,
        InvalidSeedPoint,
        InvalidProjection,
        NoCircleFound,
        ExceptionOccurred
    };

    /// <summary> Result of <see cref="ExtractCircleFromMultiline.Compute(Input, Options)"/>. </summary>
    public struct Result
    {
        /// <summary> Exit code. </summary>
        public ExitCode ExitCode;

        /// <summary> Output. </summary>
        public Output Output;
    };
}

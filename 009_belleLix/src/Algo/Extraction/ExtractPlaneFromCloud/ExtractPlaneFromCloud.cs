using System.Runtime.CompilerServices;

namespace belleLix.Algo.Extraction.ExtractPlaneFromCloud
{
    /// <summary> Error codes returned by <see cref="ExtractPlaneFromCloud.Compute(Input, Options)"/>. </summary>
    public enum ExitCode
    {
        /// <summary>
        /// Success is 0. NotEnoughPoints and NoSeedCloseToCloud take 1 and 2.
        /// </summary>
        Success = 0,
        NotEnoughPoints,
        NoSeedCloseToCloud,
        ExceptionOccurred
    };

    /// <summary> Result of <see cref="ExtractPlaneFromCloud.Compute(Input, Options)"/> </summary>
    public struct Result
    {
        /// <summary> Exit code. </summary>
        public ExitCode ExitCode;

        /// <summary> Output </summary>
        public Output Output;
    };
}

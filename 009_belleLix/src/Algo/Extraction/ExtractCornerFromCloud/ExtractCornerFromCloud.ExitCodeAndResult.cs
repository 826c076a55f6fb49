using System.Runtime.CompilerServices;

namespace belleLix.Algo.Extraction.ExtractCornerFromCloud
{
    /// <summary> Error codes returned by <see cref="ExtractCornerFromCloud.Compute(Input, Options)"/>. </summary>
    public enum ExitCode
    {
        /// <summary>
        /// Success is 0. NoIntersectionFound and NoVerticalPlaneFound report search failures rather
        /// than bad input.
        /// </summary>
        Success = 0,
        EmptyCloud,
        InvalidSeedPoint,
        NoIntersectionFound,
        NoVerticalPlaneFound,
        ExceptionOccurred
    };

    /// <summary> Result of <see cref="ExtractCornerFromCloud.Compute(Input, Options)"/> </summary>
    public struct Result
    {
        /// <summary> Exit code </summary>
        public ExitCode ExitCode;

        /// <summary> Output </summary>
        public Output Output;
    };
}

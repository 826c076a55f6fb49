using System.Runtime.CompilerServices;

namespace belleLix.Algo.Extraction.ExtractStripesEndPoints
{
    /// <summary> Error codes returned by <see cref="ExtractStripesEndPoints.Compute(Input, Options)"/>. </summary>
    public enum ExitCode
    {
        /// <summary>
        /// Success is 0. IncompatibleCloudType is 1 and is listed before the empty-cloud check.
        /// </summary>
        Success = 0,
        IncompatibleCloudType,
        EmptyCloud,
        NegativeContinuityThreshold,
        ExceptionOccurred
    };

    /// <summary> Result of <see cref="ExtractStripesEndPoints.Compute(Input, Options)"/> </summary>
    public struct Result
    {
        /// <summary> Exit code. </summary>
        public ExitCode ExitCode;

        /// <summary> Output </summary>
        public Output Output;
    };
}

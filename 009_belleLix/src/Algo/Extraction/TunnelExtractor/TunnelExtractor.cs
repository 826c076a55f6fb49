using System.Runtime.CompilerServices;

namespace belleLix.Algo.Extraction.TunnelExtractor
{
    /// <summary> The type of extraction done. </summary>
    public enum ExtractionStrategy
    {
        /// <summary>
        /// Approximate is 0, so it is the default strategy.
        /// </summary>
        Approximate = 0,
        Quick,
        Dense
    };

    /// <summary> Error code returned by <see cref="TunnelExtractor.Compute(Input, Options)"/>. </summary>
    public enum ExitCode
    {
        /// <summary>
        /// Success is 0, so a default Result reads as success. InvalidValueFromStep is 1.
        /// </summary>
        Success = 0,
        InvalidValueFromStep,
        ExceptionOccurred
    };

    /// <summary> Result of <see cref="TunnelExtractor.Compute(Output, Options)"/> </summary>
    public struct Result
    {
        /// <summary> Exit code. </summary>
        public ExitCode ExitCode;

        /// <summary> Output. </summary>
        public Output Output;
    };
}

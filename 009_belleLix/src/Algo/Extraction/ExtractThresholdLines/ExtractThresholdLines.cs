using System.Runtime.CompilerServices;

namespace belleLix.Algo.Extraction.ExtractThresholdLines
{
    /// <summary> Error codes returned by <see cref="ExtractThresholdLines.Compute(Input, Options)"/>. </summary>
    public enum ExitCode
    {
        /// <summary>
        /// Apart from an empty mesh, any failure surfaces as ExceptionOccurred. Success stays 0.
        /// </summary>
        Success = 0,
        EmptyMesh,
        ExceptionOccurred
    };

    /// <summary> Result of <see cref="ExtractThresholdLines.Compute(Input, Options)"/> </summary>
    public struct Result
    {
        /// <summary> Exit code. </summary>
        public ExitCode ExitCode;

        /// <summary> Output </summary>
        public Output Output;
    };
}

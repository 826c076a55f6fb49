using System.Runtime.CompilerServices;

namespace belleLix.Algo.Extraction.ExtractFeatureLinesFromMesh
{
    /// <summary> Error codes returned by <see cref="ExtractFeatureLinesFromMesh.Compute(Input, Options)"/>. </summary>
    public enum ExitCode
    {
        /// <summary>
        /// Success is 0, so a default Result reads as success. The failure codes follow in declared
        /// order.
        /// </summary>
        Success = 0,
        EmptyMesh,
        InvalidSmoothingIntensity,
        ComputationError,
        ExceptionOccurred
    };

    /// <summary> Result of <see cref="ExtractFeatureLinesFromMesh.Compute(Input, Options)"/> </summary>
    public struct Result
    {
        /// <summary> Exit code. </summary>
        public ExitCode ExitCode;

        /// <summary> Output </summary>
        public Output Output;
    };
}

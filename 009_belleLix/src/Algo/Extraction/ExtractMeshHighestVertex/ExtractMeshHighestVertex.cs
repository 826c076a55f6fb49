using System.Runtime.CompilerServices;

namespace belleLix.Algo.Extraction.ExtractMeshHighestVertex
{
    /// <summary> Error codes returned by <see cref="ExtractMeshHighestVertex.Compute(Input, Options)"/>. </summary>
    public enum ExitCode
    {
        /// <summary>
        /// Success is 0. A default Result reads as success even though no vertex was extracted.
        /// </summary>
        Success = 0,
        EmptyMesh,
        InvalidDirection,
        ExceptionOccurred
    };

    /// <summary> Result of <see cref="ExtractMeshHighestVertex.Compute(Input, Options)"/>. </summary>
    public struct Result
    {
        /// <summary> Exit code. </summary>
        public ExitCode ExitCode;

        /// <summary> Output. </summary>
        public Output Output;
    };
}

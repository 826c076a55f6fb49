using System.Runtime.CompilerServices;

namespace belleLix.Algo.Extraction.ExtractMultilineClosestVertex
{
    /// <summary> Error codes returned by <see cref="ExtractMultilineClosestVertex.Compute(Input, Options)"/>. </summary>
    public enum ExitCode
    {
        /// <summary>
        /// Success is 0, so a default Result reads as success. NullAperture is 3.
        /// </summary>
        Success = 0,
        EmptyMultiline,
        InvalidBasePoint,
        NullAperture,
        NoVertexFound,
        ExceptionOccurred
    };

    /// <summary> Result of <see cref="ExtractMultilineClosestVertex.Compute(Input, Options)"/>. </summary>
    public struct Result
    {
        /// <summary> Exit code. </summary>
        public ExitCode ExitCode;

        /// <summary> Output. </summary>
        public Output Output;
    };
}

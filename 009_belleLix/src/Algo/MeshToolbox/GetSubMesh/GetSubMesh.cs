using System.Runtime.CompilerServices;

namespace belleLix.Algo.MeshToolbox.GetSubMesh
{
    /// <summary> Error codes returned by <see cref="GetSubMesh.Compute(Input, Options)"/>. </summary>
    public enum ExitCode
    {
        /// <summary>
        /// Success is 0, so a default Result reads as success. ErrorTableTooLarge is 1.
        /// </summary>
        Success = 0,
        ErrorTableTooLarge,
        EmptyMesh,
        ErrorTriangleListEmpty,
        InvalidMesh,
        ExceptionOccurred
    };

    /// <summary> Result of <see cref="GetSubMesh.Compute(Input, Options)"/> </summary>
    public struct Result
    {
        /// <summary> Exit code. </summary>
        public ExitCode ExitCode;

        /// <summary> Output </summary>
        public Output Output;
    };
}

using System.Runtime.CompilerServices;

namespace belleLix.Algo.Intersection.IntersectionMeshLine
{
    /// <summary> Error codes returned by <see cref="IntersectionMeshLine.Compute(Input, Options)"/>. </summary>
    public enum ExitCode
    {
        /// <summary>
        /// Success is 0, so a default Result reads as success. NoSpaceTree is 2.
        /// </summary>
        Success = 0,
        EmptyMesh,
        NoSpaceTree,
        InvalidLine,
        ExceptionOccurred
    };

    /// <summary> Result of <see cref="IntersectionMeshLine.Compute(Input, Options)"/> </summary>
    public struct Result
    {
        /// <summary> Exit code. </summary>
        public ExitCode ExitCode;

        /// <summary> Output </summary>
        public Output Output;
    };
}

using System.Runtime.CompilerServices;

namespace belleLix.Algo.Projection.ProjectPointOnClosestMesh
{
    /// <summary> Error code returned by <see cref="ProjectPointOnClosestMesh.Compute(Input, Options)"/>. </summary>
    public enum ExitCode
    {
        /// <summary>
        /// Success is 0, so a default Result reads as success. NoProjection is 6.
        /// </summary>
        Success = 0,
        EmptyMesh,
        InvalidPointToProject,
        InvalidVector,
        InvalidScanDirection,
        InvalidPreviousPoint,
        NoProjection,
        ExceptionOccurred
    };

    /// <summary> Result of <see cref="ProjectPointOnClosestMesh.Compute(Input, Options)"/> </summary>
    public struct Result
    {
        /// <summary> Exit code </summary>
        public ExitCode ExitCode;

        /// <summary> Output </summary>
        public Output Output;
    };
}

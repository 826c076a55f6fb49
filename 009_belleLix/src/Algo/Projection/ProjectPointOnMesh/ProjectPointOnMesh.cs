using System.Runtime.CompilerServices;

namespace belleLix.Algo.Projection.ProjectPointOnMesh
{
    /// <summary> Error code returned by <see cref="ProjectPointOnMesh.Compute(Input, Options)"/>. </summary>
    public enum ExitCode
    {
        /// <summary>
        /// This has the same members and order as ProjectPointOnClosestMesh.ExitCode, so their
        /// integers correspond.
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

    /// <summary> Result of <see cref="ProjectPointOnMesh.Compute(Input, Options)"/> </summary>
    public struct Result
    {
        /// <summary> Exit code </summary>
        public ExitCode ExitCode;

        /// <summary> Output </summary>
        public Output Output;
    };
}

using System.Runtime.CompilerServices;

namespace belleLix.Algo.Intersection.IntersectionBetweenMeshes
{
    /// <summary> Error code returned by <see cref="IntersectionBetweenMeshes.Compute(Input, Options)"/>. </summary>
    public enum ExitCode
    {
        /// <summary>
        /// Apart from an empty mesh, any failure is reported as ExceptionOccurred. Success is 0.
        /// </summary>
        Success = 0,
        EmptyMesh,
        ExceptionOccurred
    };

    /// <summary> Result of <see cref="IntersectionBetweenMeshes.Compute(Input, Options)"/> </summary>
    public struct Result
    {
        /// <summary> Exit code. </summary>
        public ExitCode ExitCode;

        /// <summary> Output </summary>
        public Output Output;
    };
}

using System.Runtime.CompilerServices;

namespace belleLix.Algo.MeshRepair.RepairNonManifoldMesh
{
    /// <summary> Error code returned by <see cref="RepairNonManifoldMesh.Compute(Input, Options)"/>. </summary>
    public enum ExitCode
    {
        /// <summary>
        /// MeshManifold is a separate non-zero code from Success. Callers checking only for Success
        /// treat an already-manifold mesh as a failure.
        /// </summary>
        Success = 0,
        MeshManifold,
        ImpossibleToFillHole,
        ExceptionOccurred
    };

    /// <summary> Result of <see cref="RepairNonManifoldMesh.Compute(Input, Options)"/> </summary>
    public struct Result
    {
        /// <summary> Exit code. </summary>
        public ExitCode ExitCode;

        /// <summary> Output </summary>
        public Output Output;
    };
}

using System.Runtime.CompilerServices;
using valradex.Data.Surface;

namespace belleLix.Algo.Inspection.MeshMeshInspection
{
    /// <summary> Error code returned by <see cref="MeshMeshInspection.Compute(Input, Options)"/>. </summary>
    public enum ExitCode
    {
        /// <summary>
        /// NoResult is last, at 4, after ExceptionOccurred. Appending new codes after it keeps the
        /// existing integers.
        /// </summary>
        Success = 0,
        EmptyMeshToCompare,
        EmptyReferenceMesh,
        ExceptionOccurred,
        NoResult
    };

    /// <summary> Result of <see cref="MeshMeshInspection.Compute(Input, Options)"/> </summary>
    public struct Result
    {
        /// <summary> Exit code. </summary>
        public ExitCode ExitCode;

        /// <summary> Output </summary>
        public Output Output;
    };
}

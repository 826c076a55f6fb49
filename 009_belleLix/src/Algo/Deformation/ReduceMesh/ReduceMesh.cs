using System.Runtime.CompilerServices;
using valradex.Data.Surface;

namespace belleLix.Algo.Deformation.ReduceMesh
{
    /// <summary> Error codes returned by <see cref="ReduceMesh.Compute(Input, Options)"/></summary>
    public enum ExitCode
    {
        /// <summary>
        /// NothingToDo is a separate code from Success. Callers checking only for Success treat a
        /// no-op reduction as a failure.
        /// </summary>
        Success = 0,
        EmptyMesh,
        NothingToDo,
        NoTargetProvided,
        ExceptionOccurred
    };

    /// <summary> Result of <see cref="ReduceMesh.Compute(Input, Options)"/>. </summary>
    public struct Result
    {
        /// <summary> Error code. </summary>
        public ExitCode ExitCode;

        /// <summary> Output. </summary>
        public IMMesh Output;
    };
}

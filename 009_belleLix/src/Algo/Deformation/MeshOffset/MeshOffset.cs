using System.Runtime.CompilerServices;
using valradex.Data.Surface;

namespace belleLix.Algo.Deformation.MeshOffset
{
    /// <summary> Error codes returned by <see cref="MeshOffset.Compute(Input, Options)"/>. </summary>
    public enum ExitCode
    {
        /// <summary>
        /// Success is 0, so a zero-initialized Result reports success even if Compute never ran.
        /// The other codes follow in declared order.
        /// </summary>
        Success = 0,
        IncompatibleOptions,
        EmptyMesh,
        ErrorOccurred,
        ExceptionOccurred
    };

    /// <summary> Result of <see cref="MeshOffset.ComputeMT(Input, Options, int)"/> </summary>
    public struct Result
    {
        /// <summary> Exit code. </summary>
        public ExitCode ExitCode;

        /// <summary> Output </summary>
        public Output Output;
    };
}

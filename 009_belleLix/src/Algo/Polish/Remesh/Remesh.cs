using System.Runtime.CompilerServices;

namespace belleLix.Algo.Polish.Remesh
{
    /// <summary> Error code returned by <see cref="Remesh.Compute(Input, Options)"/>. </summary>
    public enum ExitCode
    {
        /// <summary>
        /// Success is 0, so a default Result reads as success. The edge-validation codes take 2 to
        /// 4.
        /// </summary>
        Success = 0,
        EmptyMesh,
        NegativeMinimumEdge,
        NegativeMaximumEdge,
        MinimumEdgeLargerThanMaximalOne,
        NegativeTargetError,
        ExceptionOccurred
    };

    /// <summary> Result of <see cref="Remesh.Compute(Input, Options)"/>. </summary>
    public struct Result
    {
        /// <summary> Exit code </summary>
        public ExitCode ExitCode;

        /// <summary> Output </summary>
        public Output Output;
    };
}

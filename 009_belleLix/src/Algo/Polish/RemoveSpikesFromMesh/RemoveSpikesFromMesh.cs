using System;
using System.Runtime.CompilerServices;

namespace belleLix.Algo.Polish.RemoveSpikesFromMesh
{
    /// <summary> Enum class to designates the type of detection you want to use. </summary>
    public enum DetectionType
    {
        /// <summary>
        /// OnlyNonManifold is 0, so the default detection type targets only non-manifold parts.
        /// </summary>
        OnlyNonManifold = 0,
        LowSuppression,
        IntermediateSuppression,
        HighSuppression
    };

    /// <summary> Error code returned by <see cref="RemoveSpikesFromMesh.Compute(Input, Options)"/>. </summary>
    public enum ExitCode
    {
        /// <summary>
        /// Success is 0, so a default Result reads as success. InvalidNumberOfIterations is 2.
        /// </summary>
        Success = 0,
        EmptyMesh,
        InvalidNumberOfIterations,
        ExceptionOccurred
    };

    /// <summary> Result of <see cref="RemoveSpikesFromMesh.Compute(Input, Options)"/>. </summary>
    public struct Result
    {
        /// <summary> Exit code. </summary>
        public ExitCode ExitCode;

        /// <summary> Output </summary>
        public Output Output;
    };
}

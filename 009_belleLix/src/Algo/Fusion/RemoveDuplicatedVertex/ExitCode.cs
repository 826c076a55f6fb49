using System.Runtime.CompilerServices;

namespace belleLix.Algo.Fusion.RemoveDuplicatedVertex
{
    /// <summary> Error code returned by <see cref="RemoveDuplicatedVertex.Compute(Output, Options)"/>. </summary>
    public enum ExitCode
    {
        /// <summary>
        /// Success is 0. InvalidLimitAngle is 2.
        /// </summary>
        Success = 0,
        EmptyMesh,
        InvalidLimitAngle,
        ExceptionOccurred
    };
}

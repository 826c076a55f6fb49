using System.Runtime.CompilerServices;

namespace belleLix.Algo.Fusion.StitchMeshes
{
    /// <summary> Error code returned by <see cref="StitchMeshes.Compute(Input, Options)"/>. </summary>
    public enum ExitCode
    {
        /// <summary>
        /// Success is 0. NoTrianglesToStitch is 3.
        /// </summary>
        Success = 0,
        ToleranceInvalid,
        EmptyMeshes,
        NoTrianglesToStitch,
        ExceptionOccurred
    };
}

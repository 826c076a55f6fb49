using System.Runtime.CompilerServices;

namespace belleLix.Algo.Polish.RemeshWithCloudInterpolated
{
    /// <summary> Error code returned by <see cref="RemeshWithCloudInterpolated.Compute(Input, Options)"/>. </summary>
    public enum ExitCode
    {
        /// <summary>
        /// Success is 0. EmptyCloud is 1 and EmptyMesh is 2.
        /// </summary>
        Success = 0,
        EmptyCloud,
        EmptyMesh,
        InconsistentParameters,
        ExceptionOccurred
    };
}

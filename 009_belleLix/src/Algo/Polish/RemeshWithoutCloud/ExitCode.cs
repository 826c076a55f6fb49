using System.Runtime.CompilerServices;

namespace belleLix.Algo.Polish.RemeshWithoutCloud
{
    /// <summary> Error code returned by <see cref="RemeshWithoutCloud.Compute(Input, Options)"/>. </summary>
    public enum ExitCode
    {
        /// <summary>
        /// Success is 0. InconsistentParameters is 2.
        /// </summary>
        Success = 0,
        EmptyMesh,
        InconsistentParameters,
        ExceptionOccurred
    };
}

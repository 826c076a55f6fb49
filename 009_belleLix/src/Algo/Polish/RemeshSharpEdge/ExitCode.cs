using System.Runtime.CompilerServices;

namespace belleLix.Algo.Polish.RemeshSharpEdge
{
    /// <summary> Error code returned by <see cref="RemeshSharpEdge.Compute(Input, Options)"/>. </summary>
    public enum ExitCode
    {
        /// <summary>
        /// Success is 0. FailToRemeshEdge is 1.
        /// </summary>
        Success = 0,
        FailToRemeshEdge,
        ExceptionOccurred
    };
}

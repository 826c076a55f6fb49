/*
 * Exit codes where only Success is pinned to 0 and the rest follow in order, so ExceptionOccurred
 * is 3.
 */
using System.Runtime.CompilerServices;

namespace belleLix.Algo.Deformation.MultilineRemoveSmallSegment
{
    /// <summary> Error codes </summary>
    public enum ExitCode
    {
        Success = 0,
        NotEnoughPoints,
        ParametersTooSmall,
        ExceptionOccurred
    };
}

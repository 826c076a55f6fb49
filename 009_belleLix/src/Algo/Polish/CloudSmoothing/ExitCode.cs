/*
 * Exit codes with Success as 0 and later members numbered in order, giving InvalidNeighborhoodSize
 * 3 and ExceptionOccurred 4.
 */
using System.Runtime.CompilerServices;
using valradex.Data.Surface;

namespace belleLix.Algo.Polish.CloudSmoothing
{
    public enum ExitCode
    {
        Success = 0,
        EmptyCloud,
        InvalidNumberOfIterations,
        InvalidNeighborhoodSize,
        ExceptionOccurred
    };
}

/*
 * Exit codes counting up from Success = 0, so InvalidMaxDeviation is 3 and ExceptionOccurred is 4.
 */
using System.Runtime.CompilerServices;

namespace belleLix.Algo.Polish.SmoothMultilineByBSpline
{
    /// <summary> Error codes </summary>
    public enum ExitCode
    {
        Success = 0,
        EmptyMultiline,
        InvalidIntensity,
        InvalidMaxDeviation,
        ExceptionOccurred
    };
}

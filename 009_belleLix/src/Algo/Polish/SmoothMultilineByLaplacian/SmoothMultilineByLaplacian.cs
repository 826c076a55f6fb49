using System.Runtime.CompilerServices;

namespace belleLix.Algo.Polish.SmoothMultilineByLaplacian
{
    /// <summary> Order of the filtering operation </summary>
    public enum FilteringOrder
    {
        /// <summary>
        /// The values are pinned to 0 and 1, so FirstOrder is the default.
        /// </summary>
        FirstOrder = 0,
        SecondOrder = 1
    };

    /// <summary> Error codes </summary>
    public enum ExitCode
    {
        /// <summary>
        /// Success is 0. InvalidMaxDeviation is 4.
        /// </summary>
        Success = 0,
        EmptyMultiline,
        InvalidDisplacement,
        InvalidIntensity,
        InvalidMaxDeviation,
        ExceptionOccurred
    };
}

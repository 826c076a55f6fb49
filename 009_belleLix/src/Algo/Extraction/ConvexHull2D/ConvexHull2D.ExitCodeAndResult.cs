using System.Runtime.CompilerServices;

namespace belleLix.Algo.Extraction.ConvexHull2D
{
    /// <summary> Error codes returned by <see cref="ConvexHull2D.Compute(Input, Options)"/>. </summary>
    public enum ExitCode
    {
        /// <summary>
        /// Success is 0, so a default Result reports success without any hull having been computed.
        /// </summary>
        Success = 0,
        NotEnoughPoints,
        InvalidDirection,
        InvalidProjection,
        ExceptionOccurred
    };

    /// <summary> Result of <see cref="ConvexHull2D.Compute(Input, Options)"/> </summary>
    public struct Result
    {
        /// <summary> Exit code. </summary>
        public ExitCode ExitCode;

        /// <summary> Output. </summary>
        public Output Output;
    };
}

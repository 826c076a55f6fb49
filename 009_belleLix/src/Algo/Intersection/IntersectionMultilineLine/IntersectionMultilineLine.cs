using System.Runtime.CompilerServices;

namespace belleLix.Algo.Intersection.IntersectionMultilineLine
{
    /// <summary> Error codes returned by <see cref="IntersectionMultilineLine.Compute(Input, Options)"/>. </summary>
    public enum ExitCode
    {
        /// <summary>
        /// Success is 0. NotCoplanar is 3.
        /// </summary>
        Success = 0,
        NotEnoughPoints,
        InvalidLine,
        NotCoplanar,
        ExceptionOccurred
    };

    /// <summary> Result of <see cref="IntersectionMultilineLine.Compute(Input, Options)"/> </summary>
    public struct Result
    {
        /// <summary> ErrorCode </summary>
        public ExitCode ExitCode;

        /// <summary> Output </summary>
        public Output Output;
    };
}

using System.Runtime.CompilerServices;

namespace belleLix.Algo.Deformation.MultilineContourOffset
{
    /// <summary> Error codes returned by <see cref="MultilineContourOffset.Compute(Input, Options)"/>. </summary>
    public enum ExitCode
    {
        /// <summary>
        /// Success is 0, so a default Result reports success. The codes after it are numbered
        /// implicitly, and reordering changes their values.
        /// </summary>
        Success = 0,
        InvalidLine,
        InvalidDirection,
        BadLineExtraction,
        ComputationError,
        ExceptionOccurred
    };

    /// <summary>
    /// SameSide and OtherSide are pinned to 1 and 0. Code that treats the value as a flag or an
    /// index keeps working if members are added.
    /// </summary>
    public enum PointSide
    {
        OtherSide = 0,
        SameSide = 1
    };

    /// <summary> Result of <see cref="MultilineContourOffset.Compute(Input, Options)"/>. </summary>
    public struct Result
    {
        /// <summary> Exit code. </summary>
        public ExitCode ExitCode;

        /// <summary> Output </summary>
        public Output Output;
    };
}

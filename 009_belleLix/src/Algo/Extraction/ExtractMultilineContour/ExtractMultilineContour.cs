using System.Runtime.CompilerServices;

namespace belleLix.Algo.Extraction.ExtractMultilineContour
{
    /// <summary> Designates the type of output contour you can expect (planar or spatial). </summary>
    public enum ContourType
    {
        /// <summary>
        /// PlanarContour is 0, so default(ContourType) selects the planar contour.
        /// </summary>
        PlanarContour = 0,
        Contour3D
    };

    /// <summary> Error codes returned by <see cref="ExtractMultilineContour.Compute(Input, Options)"/>. </summary>
    public enum ExitCode
    {
        /// <summary>
        /// Success is 0. InvalidLine and InvalidDirection take 1 and 2.
        /// </summary>
        Success = 0,
        InvalidLine,
        InvalidDirection,
        ExceptionOccurred
    };

    /// <summary> Result of <see cref="ExtractMultilineContour.Compute(Input, Options)"/>. </summary>
    public struct Result
    {
        /// <summary> Exit code. </summary>
        public ExitCode ExitCode;

        /// <summary> Output. </summary>
        public Output Output;
    };
}

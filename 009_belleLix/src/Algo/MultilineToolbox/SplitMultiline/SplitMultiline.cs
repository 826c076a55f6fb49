using System.Runtime.CompilerServices;

namespace belleLix.Algo.MultilineToolbox.SplitMultiline
{
    /// <summary> Error code returned by <see cref="SplitMultiline.Compute(Input, Options)"/>. </summary>
    public enum ExitCode
    {
        /// <summary>
        /// Success is 0, so a default Result reads as success. PointNotOnMultiline is 2.
        /// </summary>
        Success = 0,
        EmptyMultiline,
        PointNotOnMultiline,
        ExceptionOccurred
    };

    /// <summary> Result of <see cref="SplitMultiline.Compute(Input, Options)"/> </summary>
    public struct Result
    {
        /// <summary> Exit code </summary>
        public ExitCode ExitCode;

        /// <summary> Output </summary>
        public Output Output;
    };
}

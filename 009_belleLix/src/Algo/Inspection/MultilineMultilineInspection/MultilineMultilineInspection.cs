using System.Runtime.CompilerServices;

namespace belleLix.Algo.Inspection.MultilineMultilineInspection
{
    /// <summary> Error code returned by <see cref="MultilineMultilineInspection.Compute(Input, Options)"/>. </summary>
    public enum ExitCode
    {
        /// <summary>
        /// Success is 0. InconsistentPointCounts is 2.
        /// </summary>
        Success = 0,
        EmptyMultiline,
        InconsistentPointCounts,
        ComputationError,
        ExceptionOccurred
    };

    /// <summary> Result of <see cref="MultilineMultilineInspection.Compute(Input, Options)"/> </summary>
    public struct Result
    {
        /// <summary> Exit code. </summary>
        public ExitCode ExitCode;

        /// <summary> Output </summary>
        public Output Output;
    };
}

using System.Runtime.CompilerServices;

namespace belleLix.Algo.Extraction.ExtractLineSection
{
    /// <summary> Specifies the behaviour for post-treatment. </summary>
    public enum PostTreatmentType
    {
        /// <summary> No post-treatment. </summary>
        None = 0,
        /// <summary> Chain each successive section to the other. </summary>
        ChainSection,
        /// <summary> Chain and optimize for contiguous section, otherwise chain. </summary>
        ChainAndOptimiseSection
    };

    /// <summary> Error code returned by <see cref="ExtractLineSection.Compute(Input, Options)"/>. </summary>
    public enum ExitCode
    {
        /// <summary>
        /// ComputationError is 1 here, directly after Success. The order differs from sibling
        /// enums, so the integers do not line up with theirs.
        /// </summary>
        Success = 0,
        ComputationError,
        NoisePoint,
        WrongParameter,
        EmptySelection,
        BadFirstLine,
        ExceptionOccurred
    };

    /// <summary> Result of <see cref="ExtractLineSection.Compute(Input, Options)"/> </summary>
    public struct Result
    {
        /// <summary> Exit code. </summary>
        public ExitCode ExitCode;

        /// <summary> Output. </summary>
        public Output Output;
    };
}

using System.Runtime.CompilerServices;

namespace belleLix.Algo.Intersection.IntersectionBetweenMultilines
{
    /// <summary> Error code returned by <see cref="IntersectionBetweenMultilines.Compute(Input, Options)"/>. </summary>
    public enum ExitCode
    {
        /// <summary>
        /// ExceptionOccurred is 2 here, not last. Numeric handling shared with sibling enums would
        /// misread it.
        /// </summary>
        Success = 0,
        ErrorDuplicateSegmentDeletion,
        ExceptionOccurred,
        InvalidAccuracy,
        NotEnoughMultilines,
        EmptyMultiline
    };

    /// <summary> Result of <see cref="IntersectionBetweenMultilines.Compute(Input, Options)"/> </summary>
    public struct Result
    {
        /// <summary> Exit code. </summary>
        public ExitCode ExitCode;
        /// <summary> Output. </summary>
        public Output Output;
    };
}

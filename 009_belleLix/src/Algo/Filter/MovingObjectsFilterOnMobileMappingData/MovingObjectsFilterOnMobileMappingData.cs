using System.Runtime.CompilerServices;

namespace belleLix.Algo.Filter.MovingObjectsFilterOnMobileMappingData
{
    /// <summary> Error code returned by <see cref="MovingObjectsFilterOnMobileMappingData.Compute(Input, Options)"/>. </summary>
    public enum ExitCode
    {
        /// <summary>
        /// The eight failure codes follow Success = 0 in declared order. Inserting a validation
        /// code renumbers every code after it, including ExceptionOccurred.
        /// </summary>
        Success = 0,
        EmptyTrajectory,
        EmptyCloud,
        ExtraDataIsMissing,
        InvalidDistanceToRay,
        InvalidDistanceToStaticObjects,
        InvalidSimilarityPercentage,
        InvalidTimestampThreshold,
        ExceptionOccurred
    };

    /// <summary> Result of <see cref="MovingObjectsFilterOnMobileMappingData.Compute(Input, Options)"/>. </summary>
    public struct Result
    {
        /// <summary> Error code. </summary>
        public ExitCode ExitCode;

        /// <summary> Output </summary>
        public Output Output;
    };
}

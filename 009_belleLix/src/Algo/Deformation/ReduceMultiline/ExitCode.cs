using System.Runtime.CompilerServices;

namespace belleLix.Algo.Deformation.ReduceMultiline
{
    /// <summary> Error codes returned by <see cref="ReduceMultiline.Compute(Output, Options)"/>. </summary>
    public enum ExitCode
    {
        /// <summary>
        /// Codes are implicitly numbered from 0. BadDeviation and BadNbPoint are 2 and 3, and
        /// inserting a member before them renumbers them.
        /// </summary>
        Success = 0,
        EmptyMultiline,
        BadDeviation,
        BadNbPoint,
        ComputationError,
        ExceptionOccurred
    };
}

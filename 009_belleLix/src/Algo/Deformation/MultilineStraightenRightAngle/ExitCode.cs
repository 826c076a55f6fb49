using System.Runtime.CompilerServices;

namespace belleLix.Algo.Deformation.MultilineStraightenRightAngle
{
    /// <summary> Error codes returned by <see cref="MultilineStraightenRightAngle.Compute(Output, Options)"/>. </summary>
    public enum ExitCode
    {
        /// <summary>
        /// Success is 0, so a default value means success. The failure codes take the next integers
        /// in declared order.
        /// </summary>
        Success = 0,
        NotEnoughPoints,
        InvalidThreshold,
        ExceptionOccurred
    };
}

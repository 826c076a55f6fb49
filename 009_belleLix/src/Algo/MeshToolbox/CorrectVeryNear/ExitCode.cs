using System.Runtime.CompilerServices;

namespace belleLix.Algo.MeshToolbox.CorrectVeryNear
{
    /// <summary> Error codes returned by <see cref="CorrectVeryNear.Compute(Input, Options)"/>. </summary>
    public enum ExitCode
    {
        /// <summary>
        /// Success is 0. NoCorrection is 4.
        /// </summary>
        Success = 0,
        EmptyMesh,
        NoMultilines,
        NoCommonPart,
        NoCorrection,
        ExceptionOccurred
    };
}

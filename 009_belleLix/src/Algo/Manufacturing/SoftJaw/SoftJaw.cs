using System.Runtime.CompilerServices;
using valradex.Data.Surface;

namespace belleLix.Algo.Manufacturing.SoftJaw
{
    /// <summary> Error code returned by <see cref="SoftJaw.Compute(Input, Options)"/>. </summary>
    public enum ExitCode
    {
        /// <summary>
        /// Success is 0. The ten failure codes take 1 to 10, and ExceptionOccurred is 10.
        /// </summary>
        Success = 0,
        EmptyMesh,
        NoIntersection,
        WrongBoxDimensions,
        WrongGridSize,
        CollinearAxis,
        WrongNormalAxis,
        WrongMainAxis,
        IncompatibleAxes,
        ComputationError,
        ExceptionOccurred
    };

    /// <summary> Result of <see cref="SoftJaw.Compute(Input, Options)"/> </summary>
    public struct Result
    {
        /// <summary> Exit code. </summary>
        public ExitCode ExitCode;

        /// <summary> Output </summary>
        public Output Output;
    };
}

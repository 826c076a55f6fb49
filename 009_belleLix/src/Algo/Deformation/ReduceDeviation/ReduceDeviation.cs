using System.Runtime.CompilerServices;
using valradex.Data.Surface;

namespace belleLix.Algo.Deformation.ReduceDeviation
{
    /// <summary> Error codes returned by <see cref="ReduceDeviation.Compute(Input, Options)"/>. </summary>
    public enum ExitCode
    {
        /// <summary>
        /// With only one specific failure, anything other than an empty mesh that goes wrong
        /// surfaces as ExceptionOccurred. Success stays 0, the default.
        /// </summary>
        Success = 0,
        EmptyMesh,
        ExceptionOccurred
    };

    /// <summary> Result of <see cref="ReduceDeviation.Compute(Input, Options)"/> </summary>
    public struct Result
    {
        /// <summary> Error code. </summary>
        public ExitCode ExitCode;

        /// <summary> Output </summary>
        public Output Output;
    };
}

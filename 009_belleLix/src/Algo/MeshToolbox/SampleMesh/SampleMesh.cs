using System.Runtime.CompilerServices;
using valradex.Data.Cloud;

namespace belleLix.Algo.MeshToolbox.SampleMesh
{
    /// <summary> Specifies the type of sampling applied </summary>
    public enum SamplingMode
    {
        /// <summary> If scandir are present compute complex else compute flat. </summary>
        ComplexIfScandirAvailable = 0,
        /// <summary> Compute complex even if scandir are missing. </summary>
        ComplexForced,
        /// <summary> Comput flat sampling. </summary>
        Flat
    };

    /// <summary> Error codes returned by <see cref="SampleMesh.Compute(Input, Options)"/>. </summary>
    public enum ExitCode
    {
        /// <summary>
        /// Success is 0. ErrorMissingNormal is 4.
        /// </summary>
        Success = 0,
        ErrorInvalidSamplingDistance,
        ErrorInvalidSamplingLimit,
        ErrorInvalidSamplingMode,
        ErrorMissingNormal,
        ExceptionOccurred
    };

    /// <summary> Result of <see cref="SampleMesh.Compute(Input, Options)"/> </summary>
    public struct Result
    {
        /// <summary> Exit code. </summary>
        public ExitCode ExitCode;

        /// <summary> Output </summary>
        public IMPointCloud Output;
    };
}

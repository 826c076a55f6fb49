using System.Runtime.CompilerServices;

namespace belleLix.Algo.Extraction.ExtractCylinderFromCloud
{
    /// <summary> Error codes returned by <see cref="ExtractCylinderFromCloud.Compute(Input, Options)"/>. </summary>
    public enum ExitCode
    {
        /// <summary>
        /// Apart from success, the only specific code is InvalidInput. Every other failure is
        /// reported as ExceptionOccurred.
        /// </summary>
        Success = 0,
        InvalidInput,
        ExceptionOccurred
    };

    /// <summary> Result of <see cref="ExtractCylinderFromCloud.Compute(Input, Options)"/>. </summary>
    public struct Result
    {
        /// <summary> Exit code. </summary>
        public ExitCode ExitCode;

        /// <summary> Output. Contains the computed cylinder among other stuff. </summary>
        public Output Output;
    };
}

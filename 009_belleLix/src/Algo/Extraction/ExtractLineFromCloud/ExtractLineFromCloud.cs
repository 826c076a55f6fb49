using System.Runtime.CompilerServices;

namespace belleLix.Algo.Extraction.ExtractLineFromCloud
{
    /// <summary> Error code returned by <see cref="ExtractLineFromCloud.Compute(Input, Options)"/>. </summary>
    public enum ExitCode
    {
        /// <summary>
        /// Success is 0, so a default Result reads as success. The six failure codes take 1 to 6.
        /// </summary>
        Success = 0,
        EmptyCloud,
        WrongParameter,
        NoisePoint,
        EmptySelection,
        InvalidLine,
        ExceptionOccurred
    };

    /// <summary> Result of <see cref="ExtractLineFromCloud.Compute(Input, Options)"/> </summary>
    public struct Result
    {
        /// <summary> Exit code. </summary>
        public ExitCode ExitCode;

        /// <summary> Output. </summary>
        public Output Output;
    };
}

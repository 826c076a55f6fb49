using System.Runtime.CompilerServices;

namespace belleLix.Algo.Extraction.ExtractLineAutomatic
{
    /// <summary> Error code returned by <see cref="ExtractLineAutomatic.Compute(Input, Options)"/>. </summary>
    public enum ExitCode
    {
        /// <summary>
        /// Success is 0. WrongParameter and ComputationError separate rejected input from a failed
        /// run.
        /// </summary>
        Success = 0,
        EmptyCloud,
        WrongParameter,
        ComputationError,
        ExceptionOccurred
    };

    /// <summary> Result of <see cref="ExtractLineAutomatic.Compute(Input, Options)"/> </summary>
    public struct Result
    {
        /// <summary> Exit code. </summary>
        public ExitCode ExitCode;

        /// <summary> Output. </summary>
        public Output Output;
    };
}

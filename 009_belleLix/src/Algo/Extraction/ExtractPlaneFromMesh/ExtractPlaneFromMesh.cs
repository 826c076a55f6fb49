using System.Runtime.CompilerServices;

namespace belleLix.Algo.Extraction.ExtractPlaneFromMesh
{
    /// <summary> Error codes returned by <see cref="ExtractPlaneFromMesh.Compute(Input, Options)"/>. </summary>
    public enum ExitCode
    {
        /// <summary>
        /// This has the same members and order as ExtractPlaneFromCloud.ExitCode, so the integers
        /// match, though the types are distinct.
        /// </summary>
        Success = 0,
        NotEnoughPoints,
        NoSeedCloseToCloud,
        ExceptionOccurred
    };

    /// <summary> Result of <see cref="ExtractPlaneFromMesh.Compute(Input, Options)"/> </summary>
    public struct Result
    {
        /// <summary> Exit code. </summary>
        public ExitCode ExitCode;

        /// <summary> Output </summary>
        public Output Output;
    };
}

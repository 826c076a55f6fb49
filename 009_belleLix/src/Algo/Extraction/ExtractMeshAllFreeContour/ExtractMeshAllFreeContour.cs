using System.Runtime.CompilerServices;

namespace belleLix.Algo.Extraction.ExtractMeshAllFreeContour
{
    /// <summary> Error codes returned by <see cref="ExtractMeshAllFreeContour.Compute(Input, Options)"/>. </summary>
    public enum ExitCode
    {
        /// <summary>
        /// With only EmptyMesh checked specifically, any other failure surfaces as
        /// ExceptionOccurred. Success stays 0.
        /// </summary>
        Success = 0,
        EmptyMesh,
        ExceptionOccurred
    };

    /// <summary> Result of <see cref="ExtractMeshAllFreeContour.Compute(Input, Options)"/> </summary>
    public struct Result
    {
        /// <summary> Exit code. </summary>
        public ExitCode ExitCode;

        /// <summary> Output </summary>
        public Output Output;
    };
}

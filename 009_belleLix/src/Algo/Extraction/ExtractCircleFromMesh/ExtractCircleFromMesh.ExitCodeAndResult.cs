using System.Runtime.CompilerServices;

namespace belleLix.Algo.Extraction.ExtractCircleFromMesh
{
    /// <summary> Error codes returned by <see cref="ExtractCircleFromMesh.Compute(Input, Options)"/>. </summary>
    public enum ExitCode
    {
        /// <summary>
        /// Success is 0. NoCircleFound is distinct from the input-validation codes above it, so a
        /// run can complete and still yield no circle.
        /// </summary>
        Success = 0,
        EmptyMesh,
        InvalidSeedPoint,
        InvalidProjection,
        InvalidNeighbors,
        NoCircleFound,
        ExceptionOccurred
    };

    /// <summary> Result of <see cref="ExtractCircleFromMesh.Compute(Input, Options)"/> </summary>
    public struct Result
    {
        /// <summary> Exit code. </summary>
        public ExitCode ExitCode;

        /// <summary> Output </summary>
        public Output Output;
    };
}

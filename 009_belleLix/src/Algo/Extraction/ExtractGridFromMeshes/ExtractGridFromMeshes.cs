using System.Runtime.CompilerServices;

namespace belleLix.Algo.Extraction.ExtractGridFromMeshes
{
    /// <summary> Error codes returned by <see cref="ExtractGridFromMeshes.Compute(Input, Options)"/>. </summary>
    public enum ExitCode
    {
        /// <summary>
        /// Codes are implicitly numbered, so ToManyGridPoints is 5. Renaming a member keeps its
        /// integer, but reordering changes it.
        /// </summary>
        Success = 0,
        EmptyMeshTable,
        GridDirectionsNotOrthogonal,
        NoIntersectionWithMesh,
        UV_SpaceShouldBePositiveValued,
        ToManyGridPoints,
        CouldNotDetermineContour,
        ExceptionOccurred
    };

    /// <summary> Result of <see cref="ExtractGridFromMeshes.Compute(Input, Options)"/> </summary>
    public struct Result
    {
        /// <summary> Exit code. </summary>
        public ExitCode ExitCode;

        /// <summary> Output. </summary>
        public Output Output;
    };
}

using System.Runtime.CompilerServices;

namespace belleLix.Algo.Extraction.ExtractMeshSingleFreeContour
{
    /// <summary> Specifies the behaviour of triangle extraction from mesh </summary>
    public enum TriangleExtraction
    {
        /// <summary>
        /// The values are pinned to 0, 1 and 2. None is therefore the default.
        /// </summary>
        None = 0,
        OneVertex = 1,
        OneEdge = 2
    };

    /// <summary> Error codes returned by <see cref="ExtractMeshSingleFreeContour.Compute(Input, Options)"/>. </summary>
    public enum ExitCode
    {
        /// <summary>
        /// Success is 0. Both seed-triangle failures precede FailedIterationOnFacet in numbering.
        /// </summary>
        Success = 0,
        NoSeedTriangle,
        SeedTriangleNotOnBorder,
        FailedIterationOnFacet,
        ExceptionOccurred
    };

    /// <summary> Result of <see cref="ExtractMeshSingleFreeContour.Compute(Input, Options)"/> </summary>
    public struct Result
    {
        /// <summary> Exit code. </summary>
        public ExitCode ExitCode;

        /// <summary> Output. </summary>
        public Output Output;
    };
}

using System;
using System.Runtime.CompilerServices;

namespace belleLix.Algo.Extraction.ExtractMeshContourFromView
{
    /// <summary> Enum to designates the type of results we can expect from the algorithm. </summary>
    public enum ResultType
    {
        /// <summary>
        /// No value is pinned, so Projected2D is 0 and is the default. Exact3D is 2.
        /// </summary>
        Projected2D,
        Improved3D,
        Exact3D
    };

    /// <summary> Error codes returned by <see cref="ExtractMeshContourFromView.Compute(Output, Options)"/>. </summary>
    public enum ExitCode
    {
        /// <summary>
        /// Success is 0, so a default Result reads as success. NoContourFound is 3.
        /// </summary>
        Success = 0,
        EmptyMesh,
        InvalidViewDirection,
        NoContourFound,
        ExceptionOccurred
    };

    /// <summary> Result of <see cref="ExtractMeshContourFromView.Compute(Output, Options)"/>. </summary>
    public struct Result
    {
        /// <summary> Exit code. </summary>
        public ExitCode ExitCode;

        /// <summary> Output. </summary>
        public Output Output;
    };
}

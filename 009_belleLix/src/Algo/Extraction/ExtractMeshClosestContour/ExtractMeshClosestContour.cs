using System.Runtime.CompilerServices;

namespace belleLix.Algo.Extraction.ExtractMeshClosestContour
{
    /// <summary> Error codes returned by <see cref="ExtractMeshClosestContour.Compute(Input, Options)"/>. </summary>
    public enum ExitCode
    {
        /// <summary>
        /// ClosedMesh is its own code, so a mesh without free contours is reported separately from
        /// one that is empty.
        /// </summary>
        Success = 0,
        EmptyMesh,
        ClosedMesh,
        InvalidDirection,
        InvalidAperture,
        NoClosestContour,
        ExceptionOccurred
    };

    /// <summary> Result of <see cref="ExtractMeshClosestContour.Compute(Input, Options)"/>. </summary>
    public struct Result
    {
        /// <summary> Exit code. </summary>
        public ExitCode ExitCode;

        /// <summary> Output. </summary>
        public Output Output;
    };
}

using System.Runtime.CompilerServices;

namespace belleLix.Algo.Extraction.ExtractSphereFromMesh
{
    /// <summary> Error codes returned by <see cref="ExtractSphereFromMesh.Compute(Input, Options)"/>. </summary>
    public enum ExitCode
    {
        /// <summary>
        /// Success is 0, so a default Result reads as success. The six failure codes follow in
        /// declared order.
        /// </summary>
        Success = 0,
        EmptyMesh,
        EmptySeedPoints,
        InvalidSeedPoints,
        InvalidRadius,
        InvalidCenter,
        ExceptionOccurred
    };

    /// <summary> Result of <see cref="ExtractSphereFromMesh.Compute(Input, Options)"/> </summary>
    public struct Result
    {
        /// <summary> Exit code. </summary>
        public ExitCode ExitCode;

        /// <summary> Output. </summary>
        public Output Output;
    };
}

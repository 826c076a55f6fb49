using System.Runtime.CompilerServices;
using valradex.Data.Surface;

namespace belleLix.Algo.Deformation.MeshQuickReduce
{
    /// <summary> Error codes returned by <see cref="MeshQuickReduce.Compute(Input, Options)"/>. </summary>
    public enum ExitCode
    {
        /// <summary>
        /// The codes after Success are implicitly numbered 1 to 4. Reordering them changes the
        /// integers any caller stores or compares.
        /// </summary>
        Success = 0,
        EmptyMesh,
        InvalidNumberOfVerticesToKeep,
        InvalidAngle,
        ExceptionOccurred
    };

    /// <summary> Result of <see cref="MeshQuickReduce.Compute(Input, Options)"/> </summary>
    public struct Result
    {
        /// <summary> Exit code. </summary>
        public ExitCode ExitCode;

        /// <summary> Output </summary>
        public Output Output;
    };
}

using System.Runtime.CompilerServices;
using valradex.Data.Surface;

namespace belleLix.Algo.MeshHealing.Experimental.HealMesh
{
    /// <summary> Error code returned by <see cref="HealMesh.Compute(Input, Options)"/>. </summary>
    public enum ExitCode
    {
        /// <summary>
        /// EmptyMesh is 0 and Success is 1, so a default Result reports EmptyMesh, not success.
        /// </summary>
        EmptyMesh = 0,
        Success,
        Error
    };

    /// <summary> Result of <see cref="HealMesh.Compute(Input, Options)"/> </summary>
    public struct Result
    {
        /// <summary> Exit code. </summary>
        public ExitCode ExitCode;

        /// <summary> Output </summary>
        public Output Output;
    };
}

using System.Runtime.CompilerServices;

namespace belleLix.Algo.Extraction.PseudoConvexHull
{
    /// <summary> Error code returned by <see cref="PseudoConvexHull.Compute(Input, Options)"/>. </summary>
    public enum ExitCode
    {
        /// <summary>
        /// Success is 0. NoSpaceTree sits at 3 here but is absent from the cloud variant.
        /// </summary>
        Success = 0,
        WrongParameter,
        EmptyMesh,
        NoSpaceTree,
        HullNotManifold,
        ExceptionOccurred
    };

    /// <summary> Result of <see cref="PseudoConvexHull.Compute(Input, Options)"/> </summary>
    public struct Result
    {
        /// <summary> Exit code. </summary>
        public ExitCode ExitCode;

        /// <summary> Output. </summary>
        public Output Output;
    };
}

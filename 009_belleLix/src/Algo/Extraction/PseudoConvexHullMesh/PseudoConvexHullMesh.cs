using System.Runtime.CompilerServices;

namespace belleLix.Algo.Extraction.PseudoConvexHullMesh
{
    /// <summary> Error code returned by <see cref="PseudoConvexHullMesh.Compute(Input, Options)"/>. </summary>
    public enum ExitCode
    {
        /// <summary>
        /// This has the same members and order as PseudoConvexHull.ExitCode, so their integers
        /// correspond one-to-one.
        /// </summary>
        Success = 0,
        WrongParameter,
        EmptyMesh,
        NoSpaceTree,
        HullNotManifold,
        ExceptionOccurred
    };

    /// <summary> Result of <see cref="PseudoConvexHullMesh.Compute(Input, Options)"/> </summary>
    public struct Result
    {
        /// <summary> Exit code. </summary>
        public ExitCode ExitCode;

        /// <summary> Output. </summary>
        public Output Output;
    };
}

using System.Runtime.CompilerServices;

namespace belleLix.Algo.Extraction.PseudoConvexHullCloud
{
    /// <summary> Error code returned by <see cref="PseudoConvexHullCloud.Compute(Input, Options)"/>. </summary>
    public enum ExitCode
    {
        /// <summary>
        /// This lacks NoSpaceTree, so HullNotManifold is 3 here, against 4 in the mesh variants.
        /// </summary>
        Success = 0,
        WrongParameter,
        EmptyCloud,
        HullNotManifold,
        ExceptionOccurred
    };

    /// <summary> Result of <see cref="PseudoConvexHullCloud.Compute(Input, Options)"/> </summary>
    public struct Result
    {
        /// <summary> Exit code. </summary>
        public ExitCode ExitCode;

        /// <summary> Output. </summary>
        public Output Output;
    };
}

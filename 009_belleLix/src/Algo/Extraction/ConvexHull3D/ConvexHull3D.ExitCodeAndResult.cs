using System.Runtime.CompilerServices;

namespace belleLix.Algo.Extraction.ConvexHull3D
{
    /// <summary> Error codes returned by <see cref="ConvexHull3D.Compute(Input, Options)"/>. </summary>
    public enum ExitCode
    {
        /// <summary>
        /// Success is 0, so a default Result reports success. NoSpaceTree is 1 and HullNotConvex is
        /// 3.
        /// </summary>
        Success = 0,
        NoSpaceTree,
        InitializationError,
        HullNotConvex,
        ExceptionOccurred
    };

    /// <summary> Result of <see cref="ConvexHull3D.Compute(Input, Options)"/> </summary>
    public struct Result
    {
        /// <summary> Exit code. </summary>
        public ExitCode ExitCode;

        /// <summary> Output. </summary>
        public Output Output;
    };
}

using System.Runtime.CompilerServices;

namespace belleLix.Algo.Intersection.IntersectionMultilinePlane
{
    /// <summary> Error codes returned by <see cref="IntersectionMultilinePlane.Compute(Input, Options)"/>. </summary>
    public enum ExitCode
    {
        /// <summary>
        /// Success is 0. InvalidPlane is 2.
        /// </summary>
        Success = 0,
        EmptyMultiline,
        InvalidPlane,
        ExceptionOccurred
    };

    /// <summary> Result of <see cref="IntersectionMultilinePlane.Compute(Input, Options)"/> </summary>
    public struct Result
    {
        /// <summary> Exit code. </summary>
        public ExitCode ExitCode;

        /// <summary> Output </summary>
        public Output Output;
    };
}

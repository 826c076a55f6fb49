using System.Runtime.CompilerServices;

namespace belleLix.Algo.Intersection.IntersectionBetweenPlanes
{
    /// <summary> Error codes returned by <see cref="IntersectionBetweenPlanes.Compute(Input, Options)"/>. </summary>
    public enum ExitCode
    {
        /// <summary>
        /// Success is 0. NoIntersection and SomeSuperimposedPlanes come after ExceptionOccurred, at
        /// 4 and 5.
        /// </summary>
        Success = 0,
        MissingInputPlanes,
        InvalidPlane,
        ExceptionOccurred,
        NoIntersection,
        SomeSuperimposedPlanes
    };

    /// <summary> Result of <see cref="IntersectionBetweenPlanes.Compute(Input, Options)"/> </summary>
    public struct Result
    {
        /// <summary> Exit code. </summary>
        public ExitCode ExitCode;

        /// <summary> Output </summary>
        public Output Output;
    };
}

using System.Runtime.CompilerServices;

namespace belleLix.Algo.Projection.ProjectMultilineOnPlane
{
    /// <summary> Error code returned by <see cref="ProjectMultilineOnPlane.Compute(Input, Options)"/>. </summary>
    public enum ExitCode
    {
        /// <summary>
        /// Success is 0. NoProjection is 3.
        /// </summary>
        Success = 0,
        InvalidPlane,
        InvalidDirection,
        NoProjection,
        ExceptionOccurred
    };
}

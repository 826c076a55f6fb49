using System;
using System.Runtime.CompilerServices;

namespace belleLix.Algo.Projection.ProjectMultilineOnMesh
{
    /// <summary> Enum to select the process used in the algorithm. </summary>
    public enum Selection
    {
        /// <summary> Without selection </summary>
        Without = 0,
        /// <summary> Hard selection </summary>
        Hard = 1,
        /// <summary> Depth tolerance selection </summary>
        Best = 2
    };

    /// <summary> Error code returned by <see cref="ProjectMultilineOnMesh.Compute(Input, Options)"/>. </summary>
    public enum ExitCode
    {
        /// <summary>
        /// ErrorOccurred is last, at 7, after ExceptionOccurred. Appending keeps the integers of
        /// existing codes.
        /// </summary>
        Success = 0,
        EmptyMultiline,
        EmptyMesh,
        InvalidDirection,
        NoProjection,
        ImpossibleToFillHole,
        ExceptionOccurred,
        ErrorOccurred
    };

    /// <summary> Result of <see cref="ProjectMultilineOnMesh.Compute(Input, Options)"/> </summary>
    public struct Result
    {
        /// <summary> Exit code. </summary>
        public ExitCode ExitCode;

        /// <summary> Output </summary>
        public Output Output;
    };
}

using System;
using System.Runtime.CompilerServices;

namespace belleLix.Algo.Fusion.MergeMeshes
{
    /// <summary> Enum class for the fusion option. </summary>
    public enum FusionOption
    {
        /// <summary>
        /// Simple is 0, so default(FusionOption) is Simple. CloseMesh is 3.
        /// </summary>
        Simple = 0,
        LocalRemesh,
        FillHolesExceptBiggestOne,
        CloseMesh
    };

    /// <summary> Error code returned by <see cref="MergeMeshes.Compute(Input, Options)"/>. </summary>
    public enum ExitCode
    {
        /// <summary>
        /// Success is 0. ComputationError is kept apart from ExceptionOccurred.
        /// </summary>
        Success = 0,
        EmptyMesh,
        ComputationError,
        ExceptionOccurred
    };

    /// <summary> Result of <see cref="MergeMeshes.Compute(Input, Options)"/> </summary>
    public struct Result
    {
        /// <summary> Exit code. </summary>
        public ExitCode ExitCode;

        /// <summary> Output </summary>
        public Output Output;
    };
}

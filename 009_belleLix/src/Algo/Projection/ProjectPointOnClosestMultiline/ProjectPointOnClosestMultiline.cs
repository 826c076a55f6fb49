using System.Runtime.CompilerServices;

namespace belleLix.Algo.Projection.ProjectPointOnClosestMultiline
{
    /// <summary> Error code returned by <see cref="ProjectPointOnClosestMultiline.Compute(Input, Options)"/>. </summary>
    public enum ExitCode
    {
        /// <summary>
        /// NoProjection is 1 here, unlike its position in the mesh projection enums.
        /// </summary>
        Success = 0,
        NoProjection,
        NotEnoughMultilines,
        InvalidDirection,
        InvalidScreenNormal,
        InvalidAperture,
        InvalidClippingPlane,
        ExceptionOccurred
    };

    /// <summary> Result of <see cref="ProjectPointOnClosestMultiline.Compute(Input, Options)"/>. </summary>
    public struct Result
    {
        /// <summary> Exit code </summary>
        public ExitCode ExitCode;
        /// <summary> Output </summary>
        public Output Output;
    };
}

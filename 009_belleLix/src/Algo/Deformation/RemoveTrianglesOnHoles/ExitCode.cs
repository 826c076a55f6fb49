using System.Runtime.CompilerServices;

namespace belleLix.Algo.Deformation.RemoveTrianglesOnHoles
{
    /// <summary> Error codes returned by <see cref="RemoveTrianglesOnHoles.Compute(Input, Options)"/>. </summary>
    public enum ExitCode
    {
        /// <summary>
        /// Eight failure codes follow Success = 0 implicitly. Reordering changes the integer of
        /// each later code.
        /// </summary>
        Success = 0,
        EmptyMesh,
        EmptyCloud,
        BadMinHoleSize,
        BadMaxDistToCloud,
        InvalidMaxAngle,
        NoSpaceTreeInCloud,
        MissingScanningDirection,
        ExceptionOccurred
    };
}

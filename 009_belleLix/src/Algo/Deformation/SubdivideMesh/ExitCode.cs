using System.Runtime.CompilerServices;

namespace belleLix.Algo.Deformation.SubdivideMesh
{
    /// <summary> Error codes returned by <see cref="SubdivideMesh.Compute(Input, Options)"/>. </summary>
    public enum ExitCode
    {
        /// <summary>
        /// Unlike most sibling enums, ExceptionOccurred is 1 here, not last. Sharing numeric
        /// handling across these enums would misread it.
        /// </summary>
        Success = 0,
        ExceptionOccurred,
        NegativeMaxSize,
        EmptyMesh,
        EmptySelection,
        ComputationError
    };
}

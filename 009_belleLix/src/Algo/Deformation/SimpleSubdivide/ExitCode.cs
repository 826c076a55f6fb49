using System.Runtime.CompilerServices;

namespace belleLix.Algo.Deformation.SimpleSubdivide
{
    /// <summary> Error codes returned by <see cref="SimpleSubdivide.Compute(Output, Options)"/>. </summary>
    public enum ExitCode
    {
        /// <summary>
        /// A default-valued exit code reads as Success, because Success is 0.
        /// </summary>
        Success = 0,
        EmptyMesh,
        ExceptionOccurred
    };
}

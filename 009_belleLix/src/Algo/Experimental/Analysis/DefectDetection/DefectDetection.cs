using System.Runtime.CompilerServices;

namespace belleLix.Algo.Experimental.Analysis.DefectDetection
{
    /// <summary>
    /// Sensibility of the algorithm.
    /// </summary>
    public enum Flexibility
    {
        /// <summary>
        /// Numbering starts at 1, so default(Flexibility) is 0, which matches no named member.
        /// </summary>
        LOW = 1,
        MEDIUM = 2,
        HIGH = 3
    }

    /// <summary> Error codes returned by <see cref="DefectDetection.Compute(Input, Options)"/>. </summary>
    public enum ExitCode
    {
        /// <summary>
        /// Success is 0. The failure codes take 1 to 3 in declared order.
        /// </summary>
        Success = 0,
        InvalidSelectionRadius,
        InvalidMesh,
        ExceptionOccurred
    };
}

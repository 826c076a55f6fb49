using System.Runtime.CompilerServices;

namespace belleLix.Algo.Filter.CloudReduceNeighborhood
{
    /// <summary> The type of search used for mini-average. </summary>
    public enum SearchMethod
    {
        /// <summary> Search in a sphere of a given radius </summary>
        All = 0,
        /// <summary> Search in a cylinder of a given radius, height and axis </summary>
        ScanDir,
        /// <summary> Search in a disk with a given radius and which normal is the axis </summary>
        Normal
    };

    /// <summary> Error code returned by <see cref="CloudReduceNeighborhood.Compute(Input, Options)"/>. </summary>
    public enum ExitCode
    {
        /// <summary>
        /// Success is 0. InvalidMiniAverageDist is 2.
        /// </summary>
        Success = 0,
        EmptyCloud,
        InvalidMiniAverageDist,
        ExceptionOccurred
    };
}

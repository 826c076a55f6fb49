namespace belleLix.Algo.Analysis.CloudSlope
{
    using valradex;
    using valradex.Data;

    /// <summary>
    /// Arguments to be provided as input.
    /// </summary>
    public class Input
    {
        /// <summary>
        /// Neighbor distance.
        /// </summary>
        public double NeighborDistance;

        /// <summary>
        /// Delegate function for the progress bar.
        /// </summary>
        public ProgressDelegate ProgressBar;
    }
}

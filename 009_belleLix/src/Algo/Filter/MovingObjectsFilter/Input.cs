namespace belleLix.Algo.Filter.MovingObjectsFilter
{
    using valradex;

    /// <summary>
    /// Arguments to be provided as input.
    /// </summary>
    public class Input
    {
        /// <summary>
        /// Fill filtered points.
        /// </summary>
        public bool FillFilteredPoints;

        /// <summary>
        /// DepthMap size.
        /// Default value is 4096.
        /// </summary>
        public uint DepthMapSize = 4096;

        /// <summary>
        /// Depth threshold.
        /// Default value is 0.1.
        /// </summary>
        public double DepthThreshold = 0.1;

        /// <summary>
        /// Delegate function for the progress bar.
        /// </summary>
        public ProgressDelegate ProgressBar;
    }
}

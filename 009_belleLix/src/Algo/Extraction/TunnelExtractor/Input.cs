namespace belleLix.Algo.Extraction.TunnelExtractor
{
    using valradex;
    using valradex.Data;
    using Cloud = valradex.Data.Cloud;
    using Line = valradex.Data.Line;

    /// <summary>
    /// Arguments to be provided as input.
    /// </summary>
    public class Input
    {
        /// <summary>
        /// Cloud from which to extract tunnel.
        /// </summary>
        public Cloud.IMPointCloud InputCloud;

        /// <summary>
        /// Neutral axis reference.
        /// </summary>
        public Line.IMMultiline NeutralAxis;

        /// <summary>
        /// Step size between stations.
        /// </summary>
        public double Step;

        /// <summary>
        /// Strategy choice.
        /// </summary>
        public ExtractionStrategy Strategy;

        /// <summary>
        /// Cloud used as a first approximation of the tunnel for the classic strategy.
        /// </summary>
        public Cloud.IMPointCloud CoarseCloud;

        /// <summary>
        /// Delegate function for the progress bar.
        /// </summary>
        public ProgressDelegate Thermo;
    }
}

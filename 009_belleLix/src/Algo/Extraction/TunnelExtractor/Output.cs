namespace belleLix.Algo.Extraction.TunnelExtractor
{
    using valradex.Data;
    using Cloud = valradex.Data.Cloud;

    /// <summary>
    /// Arguments to be provided as output.
    /// </summary>
    public class Output
    {
        /// <summary>
        /// Cloud of coarse points.
        /// </summary>
        public Cloud.IMPointCloud CoarsePoints;

        /// <summary>
        /// Cloud computed on tunnel.
        /// </summary>
        public Cloud.IMPointCloud CloudOnTunnel;

        /// <summary>
        /// Cloud of noise.
        /// </summary>
        public Cloud.IMPointCloud CloudNoise;
    }
}

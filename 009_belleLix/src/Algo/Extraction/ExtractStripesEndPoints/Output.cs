namespace belleLix.Algo.Extraction.ExtractStripesEndPoints
{
    using valradex.Data;
    using Cloud = valradex.Data.Cloud;

    /// <summary>
    /// Arguments to be provided as output.
    /// </summary>
    public class Output
    {
        /// <summary>
        /// IMPointCloud of end points of each strip.
        /// </summary>
        public Cloud.IMPointCloud EndPointsCloud;
    }
}

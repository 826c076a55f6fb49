namespace belleLix.Algo.Extraction.ExtractPlaneFromCloud
{
    using valradex.Data;
    using Cloud = valradex.Data.Cloud;
    using Feature = valradex.Data.Feature;

    /// <summary>
    /// Arguments to be provided as output.
    /// </summary>
    public class Output
    {
        /// <summary>
        /// Worst point distance.
        /// </summary>
        public double WorstPointDistance;

        /// <summary>
        /// Standard deviation.
        /// </summary>
        public double StandardDeviation;

        /// <summary>
        /// Close cloud.
        /// </summary>
        public Cloud.IMPointCloud CloseCloud;

        /// <summary>
        /// Far cloud.
        /// </summary>
        public Cloud.IMPointCloud FarCloud;

        /// <summary>
        /// Extracted plane.
        /// </summary>
        public Feature.IMFPlane Plane;
    }
}

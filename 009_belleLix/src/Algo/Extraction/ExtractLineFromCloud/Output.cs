namespace belleLix.Algo.Extraction.ExtractLineFromCloud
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
        /// Extracted line.
        /// </summary>
        public Feature.IMFLine ExtractedLine;

        /// <summary>
        /// Extracted cloud.
        /// </summary>
        public Cloud.IMPointCloud ExtractedCloud;

        /// <summary>
        /// Cloud without extracted points.
        /// </summary>
        public Cloud.IMPointCloud CloudWithoutExtractedPoints;
    }
}

namespace belleLix.Algo.Filter.MovingObjectsFilterOnMobileMappingData
{
    using valradex;

    /// <summary>
    /// Arguments to be provided as input.
    /// </summary>
    public class Input
    {
        /// <summary>
        /// Distance to ray.
        /// Default value is 0.005.
        /// </summary>
        public double DistanceToRay = 0.005;

        /// <summary>
        /// Distance to static objects.
        /// Default value is 0.1.
        /// </summary>
        public double DistanceToStaticObjects = 0.1;

        /// <summary>
        /// Similarity percentage.
        /// Default value is 0.8.
        /// </summary>
        public double SimilarityPercentage = 0.8;

        /// <summary>
        /// Timestamp threshold.
        /// Default value is 10000000.
        /// </summary>
        public double TimestampThreshold = 10000000.0;

        /// <summary>
        /// Delegate function for the progress bar.
        /// </summary>
        public ProgressDelegate ProgressBar;
    }
}

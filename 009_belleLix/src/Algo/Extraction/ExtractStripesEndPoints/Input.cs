namespace belleLix.Algo.Extraction.ExtractStripesEndPoints
{
    using valradex.Data;
    using Cloud = valradex.Data.Cloud;

    /// <summary>
    /// Arguments to be provided as input.
    /// </summary>
    public class Input
    {
        /// <summary>
        /// IMPointCloud computed by laser scanner and filtered by software Stripes for example.
        /// </summary>
        public Cloud.IMPointCloud InitialCloud;

        /// <summary>
        /// Continuity threshold.
        /// Default value is -1.0.
        /// </summary>
        public double ContinuityThreshold = -1.0;
    }
}

namespace belleLix.Algo.Extraction.ExtractLineSection
{
    using valradex;
    using valradex.Data;
    using valradex.Point;

    /// <summary>
    /// Arguments to be provided as input.
    /// </summary>
    public class Input
    {
        /// <summary>
        /// PseudoCylindre center.
        /// </summary>
        public MGPointT<double> SeedPoint;

        /// <summary>
        /// Used to fine tune the extraction process.
        /// Default value is 0.03.
        /// </summary>
        public double LinesDiameter = 0.03;

        /// <summary>
        /// Default value is 1.0.
        /// </summary>
        public double AngleInfluence = 1.0;

        /// <summary>
        /// Default value is -1.0.
        /// </summary>
        public double CylinderLength = -1.0;

        /// <summary>
        /// Chaining tolerance.
        /// Default value is -1.0.
        /// </summary>
        public double ChainTolerance = -1.0;

        /// <summary>
        /// Extracted points post treatment.
        /// </summary>
        public PostTreatmentType PostTreatment = PostTreatmentType.ChainSection;

        /// <summary>
        /// Input cloud centered.
        /// Default value is true.
        /// </summary>
        public bool InputCloudCentered = true;

        /// <summary>
        /// Delegate function for the progress bar.
        /// </summary>
        public ProgressDelegate ProgressBar;
    }
}

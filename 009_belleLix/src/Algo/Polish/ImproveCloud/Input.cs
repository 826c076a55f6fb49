namespace belleLix.Algo.Polish.ImproveCloud
{
    using valradex;

    /// <summary>
    /// Arguments to be provided as input.
    /// </summary>
    public class Input
    {
        /// <summary>
        /// Radius displacement.
        /// Default value is 0.5.
        /// </summary>
        public double RadiusDisplacement = 0.5;

        /// <summary>
        /// Default value is 90°.
        /// </summary>
        public Unit.Radian CompatibilityAngle = Unit.Radian.FromDegree(90);

        /// <summary>
        /// Store stats.
        /// Default value is true.
        /// </summary>
        public bool StoreStats = true;

        /// <summary>
        /// Delegate function for the progress bar.
        /// </summary>
        public ProgressDelegate ProgressBar;
    }
}

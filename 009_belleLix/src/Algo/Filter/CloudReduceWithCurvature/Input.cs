namespace belleLix.Algo.Filter.CloudReduceWithCurvature
{
    using valradex;

    /// <summary>
    /// Arguments to be provided as input.
    /// </summary>
    public class Input
    {
        /// <summary>
        /// Sampling distance.
        /// Default value is 0.5.
        /// </summary>
        public double SamplingDistance = 0.5;

        /// <summary>
        /// Default value is 90°.
        /// </summary>
        public Unit.Radian CompatibilityAngle = Unit.Radian.FromDegree(90);

        /// <summary>
        /// Delegate function for the progress bar.
        /// </summary>
        public ProgressDelegate ProgressBar;
    }
}

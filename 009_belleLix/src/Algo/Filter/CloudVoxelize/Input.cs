namespace belleLix.Algo.Filter.CloudVoxelize
{
    using valradex;

    /// <summary>
    /// Arguments to be provided as input.
    /// </summary>
    public class Input
    {
        /// <summary>
        /// Sampling value.
        /// </summary>
        public double SamplingValue;

        /// <summary>
        /// Delegate function for the progress bar.
        /// </summary>
        public ProgressDelegate ProgressBar;
    }
}

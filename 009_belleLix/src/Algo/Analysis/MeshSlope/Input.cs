namespace belleLix.Algo.Analysis.MeshSlope
{
    using valradex;
    using valradex.Data;

    /// <summary>
    /// Arguments to be provided as input.
    /// </summary>
    public class Input
    {
        /// <summary>
        /// Delegate function for the progress bar.
        /// </summary>
        public ProgressDelegate ProgressBar;
    }
}

namespace belleLix.Algo.Analysis.MeshCloudRMSE
{
    using valradex;
    using valradex.Data;
    using Cloud = valradex.Data.Cloud;

    /// <summary>
    /// Arguments to be provided as input.
    /// </summary>
    public class Input
    {
        /// <summary>
        /// Cloud.
        /// </summary>
        public Cloud.IMPointCloud Cloud;

        /// <summary>
        /// Delegate function for the progress bar.
        /// </summary>
        public ProgressDelegate ProgressBar;
    }
}

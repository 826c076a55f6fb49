namespace belleLix.Algo.Polish.ImproveCloud
{
    using valradex.Data;
    using Cloud = valradex.Data.Cloud;

    /// <summary>
    /// Arguments to be provided and modified as input and output.
    /// </summary>
    public class InOut
    {
        /// <summary>
        /// Cloud to be improved.
        /// </summary>
        public Cloud.IMPointCloud Cloud;
    }
}

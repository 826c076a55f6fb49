namespace belleLix.Algo.Extraction.ExtractLineSection
{
    using valradex.Data;
    using Cloud = valradex.Data.Cloud;

    /// <summary>
    /// Arguments to be provided and modified as input and output.
    /// </summary>
    public class InOut

    {
        /// <summary>
        /// Input cloud.
        /// </summary>
        public Cloud.IMPointCloud Cloud;
    }
}

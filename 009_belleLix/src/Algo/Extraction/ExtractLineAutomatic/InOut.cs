namespace belleLix.Algo.Extraction.ExtractLineAutomatic
{
    using valradex.Data;
    using Cloud = valradex.Data.Cloud;

    /// <summary>
    /// Arguments to be provided and modified as input/output.
    /// </summary>
    public class InOut
    {
        /// <summary>
        /// Cloud
        /// </summary>
        public Cloud.IMPointCloud Cloud;
    }
}

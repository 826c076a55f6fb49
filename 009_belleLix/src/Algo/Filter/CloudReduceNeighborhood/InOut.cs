namespace belleLix.Algo.Filter.CloudReduceNeighborhood
{
    using valradex.Data;
    using Cloud = valradex.Data.Cloud;

    /// <summary>
    /// Arguments to be provided and modified as input and output.
    /// </summary>
    public class InOut
    {
        /// <summary>
        /// Cloud to be sampled.
        /// </summary>
        public Cloud.IMPointCloud Cloud;
    }
}

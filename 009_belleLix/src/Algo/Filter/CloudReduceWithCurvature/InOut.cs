namespace belleLix.Algo.Filter.CloudReduceWithCurvature
{
    using valradex.Data;
    using Cloud = valradex.Data.Cloud;

    /// <summary>
    /// Arguments to be provided and modified as input and output.
    /// </summary>
    public class InOut
    {
        /// <summary>
        /// Cloud to be filtered.
        /// </summary>
        public Cloud.IMPointCloud Cloud;
    }
}

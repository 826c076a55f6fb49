namespace belleLix.Algo.Analysis.CloudSlope
{
    using valradex.Data;
    using Cloud = valradex.Data.Cloud;

    /// <summary>
    /// Arguments to be provided and modified as input and output.
    /// </summary>
    public class InOut
    {
        /// <summary>
        /// Cloud from which the results are computed.
        /// </summary>
        public Cloud.IMPointCloud Cloud;
    }
}

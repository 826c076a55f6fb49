namespace belleLix.Algo.Analysis.CloudFloorFlatness
{
    using valradex.Data;
    using Cloud = valradex.Data.Cloud;

    /// <summary>
    /// Arguments to be provided and modified as input and output.
    /// </summary>
    public class InOut
    {
        /// <summary>
        /// Cloud for which the flatness is evaluated.
        /// </summary>
        public Cloud.IMPointCloud Cloud;
    }
}

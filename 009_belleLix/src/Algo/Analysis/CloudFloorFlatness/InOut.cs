namespace belleLix.Algo.Analysis.CloudFloorFlatness
{
    using valradex.Data;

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

namespace belleLix.Algo.Filter.MovingObjectsFilterOnMobileMappingData
{
    using valradex.Data;
    using Cloud = valradex.Data.Cloud;

    /// <summary>
    /// Arguments to be provided and modified as input and output.
    /// </summary>
    public class InOut
    {
        /// <summary>
        /// Cloud from which the moving objects are removed.
        /// </summary>
        public Cloud.IMPointCloud Cloud;
    }
}

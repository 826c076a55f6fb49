namespace belleLix.Algo.Filter.MovingObjectsFilterOnMobileMappingData
{
    using valradex.Data;
    using Cloud = valradex.Data.Cloud;

    /// <summary>
    /// Arguments to be provided as output.
    /// </summary>
    public class Output
    {
        /// <summary>
        /// Cloud containing removed points.
        /// </summary>
        public Cloud.IMPointCloud MobilePoints;
    }
}

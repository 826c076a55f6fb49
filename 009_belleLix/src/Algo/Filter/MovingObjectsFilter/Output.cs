namespace belleLix.Algo.Filter.MovingObjectsFilter
{
    using valradex.Data;
    using Cloud = valradex.Data.Cloud;

    /// <summary>
    /// Arguments to be provided as output.
    /// </summary>
    public class Output
    {
        /// <summary>
        /// Cloud of filtered points.
        /// </summary>
        public Cloud.IMPointCloud FilteredPoints;
    }
}

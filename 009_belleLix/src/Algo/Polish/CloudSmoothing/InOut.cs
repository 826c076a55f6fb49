namespace belleLix.Algo.Polish.CloudSmoothing
{
    using valradex.Data;
    using Cloud = valradex.Data.Cloud;

    /// <summary>
    /// Arguments to be provided and modified as input and output.
    /// </summary>
    public class InOut
    {
        /// <summary>
        /// IMPointCloud which needs to be smoothed.
        /// </summary>
        public Cloud.IMPointCloud Cloud;
    }
}

namespace belleLix.Algo.Analysis.DistancesBetweenMultilines
{
    /// <summary>
    /// Arguments to be provided as output.
    /// </summary>
    public class Output
    {
        /// <summary>
        /// Array of computed distances.
        /// </summary>
        public double[] Distances;

        /// <summary>
        /// Maximum distance.
        /// </summary>
        public double MaximumDistance;
    }
}

namespace belleLix.Algo.Extraction.PseudoConvexHullCloud
{
    using valradex.Data;

    /// <summary>
    /// Arguments to be provided as output.
    /// </summary>
    public class Output
    {
        /// <summary>
        /// Pseudo convex hull.
        /// </summary>
        public Surface.IMMesh PseudoConvexHull;
    }
}

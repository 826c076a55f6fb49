namespace belleLix.Algo.Extraction.PseudoConvexHullCloud
{
    using valradex.Data;
    using Surface = valradex.Data.Surface;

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

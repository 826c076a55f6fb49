namespace belleLix.Algo.Extraction.PseudoConvexHullMesh
{
    using valradex.Data;
    using Surface = valradex.Data.Surface;

    /// <summary>
    /// Arguments to be provided as output.
    /// </summary>
    public class Output
    {
        /// <summary>
        /// Mesh computed as a result.
        /// </summary>
        public Surface.IMMesh PseudoConvexHull;
    }
}

namespace belleLix.Algo.Extraction.ExtractMeshSingleFreeContour
{
    using valradex;
    using valradex.Data;

    /// <summary>
    /// Arguments to be provided as input.
    /// </summary>
    public class Input
    {
        /// <summary>
        /// Extract vertices on border.
        /// </summary>
        public bool ExtractVerticesOnBorder;

        /// <summary>
        /// Mode of triangle extraction.
        /// </summary>
        public TriangleExtraction ExtractTriangleOnBorder;
    }
}

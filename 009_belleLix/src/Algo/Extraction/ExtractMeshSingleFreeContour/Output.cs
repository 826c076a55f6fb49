namespace belleLix.Algo.Extraction.ExtractMeshSingleFreeContour
{
    using valradex.Data;
    using Line = valradex.Data.Line;

    /// <summary>
    /// Arguments to be provided as output.
    /// </summary>
    public class Output
    {
        /// <summary>
        /// Extracted free contour.
        /// </summary>
        public Line.IMMultiline Multiline;
    }
}

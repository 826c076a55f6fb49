namespace belleLix.Algo.Extraction.ExtractMeshAllFreeContour
{
    using valradex.Data;
    using Line = valradex.Data.Line;
    using System.Collections.Generic;

    /// <summary>
    /// Arguments to be provided as output.
    /// </summary>
    public class Output
    {
        /// <summary>
        /// List of extracted free contours.
        /// </summary>
        public IList<Line.IMMultiline> Multilines;
    }
}

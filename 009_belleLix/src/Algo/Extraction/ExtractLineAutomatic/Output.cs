namespace belleLix.Algo.Extraction.ExtractLineAutomatic
{
    using valradex.Data;
    using Cloud = valradex.Data.Cloud;
    using Line = valradex.Data.Line;
    using System.Collections.Generic;

    /// <summary>
    /// Arguments to be provided as output.
    /// </summary>
    public class Output
    {
        /// <summary>
        /// List of extracted points.
        /// </summary>
        public IList<Cloud.IMPointCloud> ExtractedPoints;

        /// <summary>
        /// List of clouds without extracted points.
        /// </summary>
        public IList<Cloud.IMPointCloud> CloudsWithoutExtractedPoints;

        /// <summary>
        /// List of extracted multilines.
        /// </summary>
        public IList<Line.IMMultiline> ExtractedMultilines;
    }
}

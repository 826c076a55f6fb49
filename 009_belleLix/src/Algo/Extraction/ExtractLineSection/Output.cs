namespace belleLix.Algo.Extraction.ExtractLineSection
{
    using valradex.Data;
    using Cloud = valradex.Data.Cloud;
    using Feature = valradex.Data.Feature;
    using Line = valradex.Data.Line;
    using System.Collections.Generic;

    /// <summary>
    /// Arguments to be provided as output.
    /// </summary>
    public class Output
    {
        /// <summary>
        /// List of extracted clouds.
        /// </summary>
        public IList<Cloud.IMPointCloud> Clouds;

        /// <summary>
        /// Cloud without extracted points.
        /// </summary>
        public Cloud.IMPointCloud CloudWithoutExtractedPoints;

        /// <summary>
        /// Extracted points.
        /// </summary>
        public Cloud.IMPointCloud ExtractedPoints;

        /// <summary>
        /// List of extracted lines.
        /// </summary>
        public IList<Feature.IMFLine> ExtractedLines;

        /// <summary>
        /// Extracted multiline.
        /// </summary>
        public Line.IMMultiline ExtractedMultiline;
    }
}

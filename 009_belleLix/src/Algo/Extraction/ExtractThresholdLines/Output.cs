namespace belleLix.Algo.Extraction.ExtractThresholdLines
{
    using valradex.Data;
    using Line = valradex.Data.Line;

    /// <summary>
    /// Arguments to be provided as output.
    /// </summary>
    public class Output
    {
        /// <summary>
        /// Array of orphan points.
        /// </summary>
        public valradex.Point.MGPointT<double>[] OrphanPoints;

        /// <summary>
        /// Gradient lines.
        /// </summary>
        public System.Collections.Generic.IList<Line.IMMultiline> GradientLines;
    }
}

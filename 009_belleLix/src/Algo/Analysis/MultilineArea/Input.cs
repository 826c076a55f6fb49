namespace belleLix.Algo.Analysis.MultilineArea
{
    using valradex.Data;
    using Line = valradex.Data.Line;

    /// <summary>
    /// Arguments to be provided as input.
    /// </summary>
    public class Input
    {
        /// <summary>
        /// Multiline.
        /// </summary>
        public Line.IMMultiline Multiline;

        /// <summary>
        /// Vector in order to project points.
        /// </summary>
        public valradex.Math.MGVectorT<double> ProjectionDirection;

        /// <summary>
        /// Detect self-intersection.
        /// </summary>
        public bool DetectAutoIntersection;
    }
}

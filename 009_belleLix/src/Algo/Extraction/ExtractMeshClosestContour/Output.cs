namespace belleLix.Algo.Extraction.ExtractMeshClosestContour
{
    using valradex.Data;
    using Line = valradex.Data.Line;

    /// <summary>
    /// Arguments to be provided as output.
    /// </summary>
    public class Output
    {
        /// <summary>
        /// The contour.
        /// </summary>
        public Line.IMMultiline Multiline;

        /// <summary>
        /// Projected point.
        /// </summary>
        public valradex.Point.MGPointT<double> ProjectedPoint;

        /// <summary>
        /// The squared distance.
        /// </summary>
        public double SquaredDistance;

        /// <summary>
        /// Index.
        /// </summary>
        public uint IndexClosestSegment = uint.MaxValue;
    }
}

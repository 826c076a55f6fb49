#pragma warning disable CA1720 // Identifier contains type name
namespace belleLix.Algo.Intersection.IntersectionMultilineLine
{
    /// <summary>
    /// Same layout as the plane and mesh versions, but here the multiline is cut by a line.
    /// </summary>
    public class Input
    {
        /// [in] multiline to be intersected with the Line
        public valradex.Data.Line.IMMultiline Multiline;
        /// [in] line to intersect with the Multiline
        public valradex.Data.Feature.IMFLine Line;
        /// [in] A boolean telling if you want to compute the intersection between the line and the first segment of the multiline.
        public bool ComputeFirstSegmentIntersection;
        /// [in] A boolean telling if you want to compute the intersection between the line and the last segment of the multiline. If the multiline is closed, you will have two intersection. One for the first and one for the last (which is in geometry the same)
        public bool ComputeLastSegmentIntersection;
        public valradex.ProgressDelegate ProgressBar;
    }
    /// <summary>
    /// A closed multiline can give the same point in both First and Last.
    /// </summary>
    public class Output
    {
        public valradex.Point.MGPointT<double>[] Intersections;
        public System.Nullable<valradex.Point.MGPointT<double>> FirstSegmentIntersection;
        public System.Nullable<valradex.Point.MGPointT<double>> LastSegmentIntersection;
    }
}
#pragma warning restore CA1720 // Identifier contains type name

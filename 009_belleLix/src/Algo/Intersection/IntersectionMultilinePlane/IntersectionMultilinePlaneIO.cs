/*
 * Holds what a multiline-plane intersection uses. Input carries the multiline, a plane feature,
 * two end-segment flags that are false unless set, and a progress delegate. Output carries the
 * intersection array and optional first- and last-segment points.
 */
#pragma warning disable CA1720 // Identifier contains type name
namespace belleLix.Algo.Intersection.IntersectionMultilinePlane
{
    public class Input
    {
        public valradex.Data.Line.IMMultiline Multiline;
        public valradex.Data.Feature.IMFPlane Plane;
        public bool ComputeFirstSegmentIntersection;
        public bool ComputeLastSegmentIntersection;
        /// No progress on this function
        public valradex.ProgressDelegate Thermo;
    }
    public class Output
    {
        /// <summary>
        /// This field is an array reference, null until something assigns it.
        /// </summary>
        public valradex.Point.MGPointT<double>[] Intersections;
        public System.Nullable<valradex.Point.MGPointT<double>> FirstSegmentIntersection;
        public System.Nullable<valradex.Point.MGPointT<double>> LastSegmentIntersection;
    }
}
#pragma warning restore CA1720 // Identifier contains type name

/*
 * Holds what a multiline-mesh intersection uses. Input carries the multiline, the mesh and two
 * flags for the first and last segments, both false unless set, with no progress delegate. Output
 * carries all intersection points plus separate first- and last-segment points.
 */
#pragma warning disable CA1720 // Identifier contains type name
namespace belleLix.Algo.Intersection.IntersectionMultilineMesh
{
    public class Input
    {
        public valradex.Data.Line.IMMultiline Multiline;
        public valradex.Data.Surface.IMMesh Mesh;
        public bool ComputeFirstSegmentIntersection;
        public bool ComputeLastSegmentIntersection;
    }
    public class Output
    {
        public valradex.Point.MGPointT<double>[] Intersections;
        /// <summary>
        /// This field is nullable and starts null, so "no point" can be told apart from a real
        /// point at the origin.
        /// </summary>
        public System.Nullable<valradex.Point.MGPointT<double>> FirstSegmentIntersection;
        public System.Nullable<valradex.Point.MGPointT<double>> LastSegmentIntersection;
    }
}
#pragma warning restore CA1720 // Identifier contains type name

/*
 * Holds what a mesh-line intersection uses. Input carries a mesh, a line feature and a progress
 * delegate, and Output receives an array of intersection points.
 */
#pragma warning disable CA1720 // Identifier contains type name
namespace belleLix.Algo.Intersection.IntersectionMeshLine
{
    public class Input
    {
        public valradex.Data.Surface.IMMesh Mesh;
        public valradex.Data.Feature.IMFLine Line;
        public valradex.ProgressDelegate ProgressBar;
    }
    public class Output
    {
        public valradex.Point.MGPointT<double>[] Intersections;
    }
}
#pragma warning restore CA1720 // Identifier contains type name

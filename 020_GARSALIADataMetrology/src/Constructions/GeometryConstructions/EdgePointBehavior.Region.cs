using GARSALIA.CAD;
using GARSALIA.Core;
using GARSALIA.Data.Metrology.Physical_Toys;

namespace GARSALIA.Data.Metrology.Constructions.GeometryConstructions
{
    public partial class EdgePointBehavior
    {
        /// <summary>
        /// The box the edge point works in: around the edge point and its primary and neighbour points, grown by the
        /// cloud slice thickness on every side.
        /// </summary>
        private BoundingBox GetBoundingBoxForEdgePoint(CADEdgePoint calcEdgePt)
        {
            var box = new BoundingBox(calcEdgePt.EdgePoint.point, 0);
            foreach (var pn in new[] { calcEdgePt.EdgePointPrimary0, calcEdgePt.EdgePointPrimary1, calcEdgePt.EdgePointPrimary2, calcEdgePt.EdgePointNeighbor0, calcEdgePt.EdgePointNeighbor1 })
            {
                if (pn != null && pn.point.IsValid())
                    box.ExpandToIncludePoint(pn.point);
            }
            box.Grow(new NVector3(EdgePointBehaviorSettings.CloudSliceThickness));
            return box;
        }

        /// <summary>The cloud's points (and directions, null when it has none) in world inside the edge point's box.</summary>
        private (List<NVector3> points, List<NVector3f> directions) GetCloudDataNearEdgePoint(Cloud cloud, CADEdgePoint calcEdgePt)
        {
            List<int> indices = cloud.GetIndicesInWorldBoundingBox(GetBoundingBoxForEdgePoint(calcEdgePt));
            return (cloud.GetPointsInWorldFrame(indices), cloud.GetDirectionsInWorldFrame(indices));
        }
    }
}

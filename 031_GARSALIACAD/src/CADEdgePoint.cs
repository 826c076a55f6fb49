using GARSALIA.Core;

namespace GARSALIA.CAD
{
    /// <summary>  Stores an edge point and up to 6 sample points around it to get the tangent and normal vectors.
    ///  Note this may not be calculated if the caller just does a GetEdgePoint </summary>
    public class CADEdgePoint
    {
        /// <summary> CAD Model of the selected edge </summary>
        public CADModel Model { get; set; }

        /// <summary> Entity path of the entity </summary>
        public string EntityPath { get; set; }

        /// <summary> Main point, tangent and normal </summary>
        public PointAndNormal EdgePoint { get; set; }

        /// <summary> Offsets a given distance along tangent of edge </summary>
        public PointAndNormal EdgePointPrimary0 { get; set; }

        /// <summary> Offsets a given distance along the opposite direction of the tangent vector from EdgePointPrimary0 </summary>
        public PointAndNormal EdgePointPrimary1 { get; set; }

        /// <summary>  Offsets a given distance along the vector of of the tangent vector and the vector from EdgePointPrimary0 </summary>
        public PointAndNormal EdgePointPrimary2 { get; set; }

        /// <summary> Offset from EdgePointPrimary0 on the same plane as point on the owning face by a given distance </summary>
        public PointAndNormal EdgePointNeighbor0 { get; set; }

        /// <summary> Offset from EdgePointPrimary0 on the same plane as point on neighboring edge by a given distance </summary>
        public PointAndNormal EdgePointNeighbor1 { get; set; }

        public CADEdgePoint()
        {
        }

        /// <summary>
        /// Points are copied and null ones stay null; the model reference is shared, and a null rhs
        /// throws.
        /// </summary>
        public CADEdgePoint(CADEdgePoint rhs)
        {
            Model = rhs.Model;
            EntityPath = rhs.EntityPath;
            EdgePoint = rhs.EdgePoint != null ? new PointAndNormal(rhs.EdgePoint) : null;
            EdgePointPrimary0 = rhs.EdgePointPrimary0 != null ? new PointAndNormal(rhs.EdgePointPrimary0) : null;
            EdgePointPrimary1 = rhs.EdgePointPrimary1 != null ? new PointAndNormal(rhs.EdgePointPrimary1) : null;
            EdgePointPrimary2 = rhs.EdgePointPrimary2 != null ? new PointAndNormal(rhs.EdgePointPrimary2) : null;
            EdgePointNeighbor0 = rhs.EdgePointNeighbor0 != null ? new PointAndNormal(rhs.EdgePointNeighbor0) : null;
            EdgePointNeighbor1 = rhs.EdgePointNeighbor1 != null ? new PointAndNormal(rhs.EdgePointNeighbor1) : null;
        }

        /// <summary> Scales all points by scale factor s </summary>
        public void Scale(double s)
        {
            // Only positions and vectors already present are scaled; missing points are skipped.
            EdgePoint?.Scale(s);
            EdgePointPrimary0?.Scale(s);
            EdgePointPrimary1?.Scale(s);
            EdgePointPrimary2?.Scale(s);
            EdgePointNeighbor0?.Scale(s);
            EdgePointNeighbor1?.Scale(s);
        }
    }
}

using GARSALIA.Geometry;

namespace GARSALIA.Core
{
    /// <summary>A point with a direction, e.g. the result of projecting a point on a surface.</summary>
    [Blur("PointAndNormal")]
    public class PointAndNormal : IBlurSerializable
    {
        public NVector3 point;
        public NVector3 normal;

        /// <summary>True when the projection landed on an edge rather than inside a face.</summary>
        public bool edgeProjection;

        public PointAndNormal() { }

        public PointAndNormal(NVector3 point, NVector3 normal)
        {
            this.point = point;
            this.normal = normal;
        }

        public PointAndNormal(PointAndNormal other) : this(other.point, other.normal)
        {
            edgeProjection = other.edgeProjection;
            FaceIndex = other.FaceIndex;
        }

        public PointAndNormal(BlurSerializer s)
        {
            point = s.Read<NVector3>();
            normal = s.Read<NVector3>();
            edgeProjection = s.ReadBool();
            FaceIndex = s.ReadInt();
        }

        public virtual void Serialize(BlurSerializer s)
        {
            s.Write(point);
            s.Write(normal);
            s.Write(edgeProjection);
            s.Write(FaceIndex);
        }

        public NVector3 Pt { get => point; set => point = value; }

        public NVector3 Dir { get => normal; set => normal = value; }

        /// <summary>Index of the mesh face the point lies on, -1 when none.</summary>
        public int FaceIndex { get; set; } = -1;

        /// <summary>Scales the point (units change); the normal is kept.</summary>
        public void Scale(double factor) => point *= factor;

        /// <summary>The line from the point along the normal.</summary>
        public Line ToLine() => new Line(new Ray(point, normal));

        public override string ToString() => $"[{point}] n [{normal}]";
    }
}

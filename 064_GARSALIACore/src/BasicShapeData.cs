using GARSALIA.Geometry;

namespace GARSALIA.Core
{
    /// <summary>
    /// A shape drawn for display and picking, held as its tessellation: a mesh in world placed at
    /// <see cref="GeometryBase.Frame"/>, whose origin is the shape's start and whose Z axis runs
    /// along it. A mesh without faces holds sampled points only (for example rings around an edge).
    /// </summary>
    public class BasicShapeData : GeometryBase
    {
        public BasicShapeData(NMesh mesh, NTransform frame)
        {
            Mesh = mesh;
            Frame = frame;
        }

        public NMesh Mesh { get; }

        /// <summary>Scales the mesh about the frame origin; the origin itself stays.</summary>
        public override void ScaleLength(double s)
        {
            var origin = GetOrigin();
            for (int i = 0; i < Mesh.Vertices.Count; i++)
                Mesh.Vertices[i] = origin + (Mesh.Vertices[i] - origin) * s;
        }

        public override void ScaleAngle(double s)
        {
        }

        /// <summary>A drawn shape is never measured against, so no offset applies to it.</summary>
        public override OffsetHandling OffsetCompensationMethod => OffsetHandling.NotApplicable;
    }
}

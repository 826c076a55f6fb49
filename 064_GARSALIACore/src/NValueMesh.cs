using System.Drawing;

namespace GARSALIA.Core
{
    /// <summary>
    /// Mesh carrying one value (e.g. a deviation) per vertex or per face, used for colour-mapped
    /// display. NaN marks a vertex or face without a value.
    /// </summary>
    [Blur("NValueMesh", 0)]
    public class NValueMesh : NMesh
    {
        public List<double> Values { get; protected set; } = new List<double>();

        public NValueMesh()
        {
        }

        /// <summary>Copies the mesh; values are copied from a value mesh, otherwise NaN per vertex.</summary>
        public NValueMesh(NMesh mesh) : base(mesh)
        {
            Values = mesh is NValueMesh valueMesh ? valueMesh.Values.ToList() : Enumerable.Repeat(double.NaN, Vertices.Count).ToList();
        }

        protected NValueMesh(BlurSerializer s) : base(s)
        {
            Values = s.ReadList<double>();
        }

        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);
            s.Write(Values);
        }

        /// <summary>As <see cref="NMesh.NewMeshFromData(List{NVector3}, List{Color}, List{NVector3}, List{int})"/>;
        /// values are kept with one per vertex or one per face.</summary>
        public static NValueMesh NewMeshFromData(List<NVector3> vertices, List<Color> colors, List<NVector3> normals, List<int> faces, List<double> values)
        {
            var mesh = new NValueMesh();
            if (!mesh.SetData(vertices, colors, normals, faces))
                return null;
            if (values != null && values.Count > 1 && mesh.IsAttributeCount(values.Count))
                mesh.Values = values;
            return mesh;
        }

        protected override NMesh NewEmpty() => new NValueMesh();

        public override NMesh MakeCopy() => new NValueMesh(this);

        protected override void AppendValues(NMesh toAdd, int oldVertexCount, int oldFaceCount)
        {
            var other = (toAdd as NValueMesh)?.Values;
            if (oldVertexCount == 0)
            {
                Values = other?.ToList() ?? Enumerable.Repeat(double.NaN, Vertices.Count).ToList();
                return;
            }
            if (Values.Count == 0)
                return;
            bool perFace = Values.Count != oldVertexCount;
            int added = perFace ? GetNumFaces() - oldFaceCount : Vertices.Count - oldVertexCount;
            Values.AddRange(other?.Count == added ? other : Enumerable.Repeat(double.NaN, added));
        }

        protected override void FilterValues(NMesh result, int[] vertexMap, List<int> keptFaces)
        {
            var target = ((NValueMesh)result).Values;
            if (Values.Count == Vertices.Count)
            {
                target.AddRange(new double[result.Vertices.Count]);
                for (int v = 0; v < vertexMap.Length; v++)
                {
                    if (vertexMap[v] >= 0)
                        target[vertexMap[v]] = Values[v];
                }
            }
            else if (Values.Count > 0)
                target.AddRange(keptFaces.Select(f => Values[f]));
        }
    }
}

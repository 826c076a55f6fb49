using System.Drawing;
using System.IO;

namespace GARSALIA.Core
{
    /// <summary>
    /// Polygon mesh. <see cref="Faces"/> is a flat list where each face is its vertex count followed
    /// by that many vertex indices (a triangle takes four entries). <see cref="Normals"/> holds one
    /// normal per vertex; <see cref="Colors"/> holds one colour per vertex, one per face, or a single
    /// colour for the whole mesh.
    /// </summary>
    [Blur("NMesh", 0)]
    public class NMesh : IBlurSerializable
    {
        public List<NVector3> Vertices { get; protected set; } = new List<NVector3>();
        public List<NVector3> Normals { get; protected set; } = new List<NVector3>();
        public List<int> Faces { get; protected set; } = new List<int>();
        public List<Color> Colors { get; protected set; } = new List<Color>();

        public NMesh()
        {
        }

        /// <summary>Deep copy.</summary>
        public NMesh(NMesh other)
        {
            if (other == null)
                return;
            Vertices = other.Vertices.ToList();
            Normals = other.Normals.ToList();
            Faces = other.Faces.ToList();
            Colors = other.Colors.ToList();
        }

        protected NMesh(BlurSerializer s)
        {
            Vertices = s.ReadList<NVector3>();
            Normals = s.ReadList<NVector3>();
            Faces = s.ReadList<int>();
            Colors = s.ReadList<int>().Select(Color.FromArgb).ToList();
        }

        public virtual void Serialize(BlurSerializer s)
        {
            s.Write(Vertices);
            s.Write(Normals);
            s.Write(Faces);
            s.Write(Colors.Select(c => c.ToArgb()).ToList());
        }

        #region Creation

        public static NMesh NewMeshFromData(List<NVector3> vertices, List<NVector3> normals, List<int> faces)
        {
            return NewMeshFromData(vertices, null, normals, faces);
        }

        /// <summary>
        /// Builds a mesh, or returns null when a face is malformed or indexes a missing vertex.
        /// Normals are kept only with one per vertex (otherwise they are computed from the faces);
        /// colours only with one per vertex, one per face, or a single one.
        /// </summary>
        public static NMesh NewMeshFromData(List<NVector3> vertices, List<Color> colors, List<NVector3> normals, List<int> faces)
        {
            var mesh = new NMesh();
            return mesh.SetData(vertices, colors, normals, faces) ? mesh : null;
        }

        protected bool SetData(List<NVector3> vertices, List<Color> colors, List<NVector3> normals, List<int> faces)
        {
            if (vertices == null)
                return false;
            faces ??= new List<int>();
            int pos = 0;
            while (pos < faces.Count)
            {
                int n = faces[pos];
                if (n < 3 || pos + n >= faces.Count)
                    return false;
                for (int i = pos + 1; i <= pos + n; i++)
                {
                    if (faces[i] < 0 || faces[i] >= vertices.Count)
                        return false;
                }
                pos += n + 1;
            }
            Vertices = vertices;
            Faces = faces;
            Normals = normals?.Count == vertices.Count ? normals : ComputeVertexNormals();
            Colors = colors != null && IsAttributeCount(colors.Count) ? colors : new List<Color>();
            return true;
        }

        /// <summary>An empty mesh of the same kind, used by the filters.</summary>
        protected virtual NMesh NewEmpty() => new NMesh();

        public virtual NMesh MakeCopy() => new NMesh(this);

        #endregion

        #region Queries

        public int GetNumFaces()
        {
            int count = 0;
            for (int pos = 0; pos < Faces.Count; pos += Faces[pos] + 1)
                count++;
            return count;
        }

        /// <summary>Calls action(faceIndex, firstIndexPosition, vertexCount) for every face.</summary>
        protected void ForEachFace(Action<int, int, int> action)
        {
            int face = 0;
            for (int pos = 0; pos < Faces.Count; pos += Faces[pos] + 1)
                action(face++, pos + 1, Faces[pos]);
        }

        /// <summary>True for a per-vertex, per-face or single-value attribute list length.</summary>
        protected bool IsAttributeCount(int count) => count <= 1 || count == Vertices.Count || count == GetNumFaces();

        public BoundingBox GetBoundingBox()
        {
            var min = new NVector3(double.MaxValue);
            var max = new NVector3(double.MinValue);
            foreach (var v in Vertices)
            {
                min = new NVector3(Math.Min(min.x, v.x), Math.Min(min.y, v.y), Math.Min(min.z, v.z));
                max = new NVector3(Math.Max(max.x, v.x), Math.Max(max.y, v.y), Math.Max(max.z, v.z));
            }
            return new BoundingBox(min, max);
        }

        /// <summary>The stored per-vertex normals, or normals computed from the faces when there are none.</summary>
        public List<NVector3> GetNormalsForVertices()
        {
            return Normals.Count == Vertices.Count ? Normals.ToList() : ComputeVertexNormals();
        }

        /// <summary>Area-weighted average of the normals of the faces around each vertex.</summary>
        private List<NVector3> ComputeVertexNormals()
        {
            var sums = new NVector3[Vertices.Count];
            ForEachFace((f, start, n) =>
            {
                var normal = NVector3.Zero;
                var p0 = Vertices[Faces[start]];
                for (int i = 1; i + 1 < n; i++)
                    normal += (Vertices[Faces[start + i]] - p0).Cross(Vertices[Faces[start + i + 1]] - p0);
                for (int i = 0; i < n; i++)
                    sums[Faces[start + i]] += normal;
            });
            return sums.Select(s => s.IsZero() ? s : s.Normalize()).ToList();
        }

        #endregion

        #region Transformation

        public void Scale(double factor)
        {
            for (int i = 0; i < Vertices.Count; i++)
                Vertices[i] *= factor;
        }

        /// <summary>Moves the mesh by the transform (with its scale); normals are only rotated.</summary>
        public void Transform(NScalingTransform transform)
        {
            if (transform == null)
                return;
            Apply(v => transform * v, n => transform.MultiplyRot(n), true);
        }

        /// <summary>Maps the mesh from the frame's local coordinates into world coordinates.</summary>
        public void MapToWorld(NTransform frame, bool parallel)
        {
            Apply(frame.TransformPoint, frame.MultiplyRot, parallel);
        }

        /// <summary>Maps the mesh from world coordinates into the frame's local coordinates.</summary>
        public void MapFromWorld(NTransform frame, bool parallel)
        {
            MapToWorld(frame.Inverse(), parallel);
        }

        private void Apply(Func<NVector3, NVector3> point, Func<NVector3, NVector3> direction, bool parallel)
        {
            void Map(int i)
            {
                Vertices[i] = point(Vertices[i]);
                if (i < Normals.Count)
                    Normals[i] = direction(Normals[i]).Normalize();
            }
            if (parallel)
                Parallel.For(0, Vertices.Count, Map);
            else
                for (int i = 0; i < Vertices.Count; i++)
                    Map(i);
        }

        #endregion

        #region Combining and filtering

        /// <summary>
        /// Adds the other mesh's vertices and faces. With updateMetadata (the compatibility check), attributes the two
        /// meshes do not share in the same layout are dropped (normals are recomputed) instead of
        /// being misaligned.
        /// </summary>
        public void Append(NMesh toAdd, bool updateMetadata = true)
        {
            if (toAdd == null || toAdd.Vertices.Count == 0)
                return;
            int myVertices = Vertices.Count, myFaces = GetNumFaces();
            if (myVertices == 0)
            {
                Vertices = toAdd.Vertices.ToList();
                Normals = toAdd.Normals.ToList();
                Faces = toAdd.Faces.ToList();
                Colors = toAdd.Colors.ToList();
                AppendValues(toAdd, 0, 0);
                return;
            }
            bool normalsOk = Normals.Count == myVertices && toAdd.Normals.Count == toAdd.Vertices.Count;
            bool colorsOk = Colors.Count == 0 && toAdd.Colors.Count == 0
                || Colors.Count == myVertices && toAdd.Colors.Count == toAdd.Vertices.Count
                || Colors.Count == myFaces && toAdd.Colors.Count == toAdd.GetNumFaces();
            bool sameSingleColor = Colors.Count == 1 && toAdd.Colors.Count == 1 && Colors[0] == toAdd.Colors[0];

            Vertices.AddRange(toAdd.Vertices);
            for (int pos = 0; pos < toAdd.Faces.Count; pos += toAdd.Faces[pos] + 1)
            {
                Faces.Add(toAdd.Faces[pos]);
                for (int i = 1; i <= toAdd.Faces[pos]; i++)
                    Faces.Add(toAdd.Faces[pos + i] + myVertices);
            }
            if (!updateMetadata || normalsOk)
                Normals.AddRange(toAdd.Normals);
            else
                Normals = ComputeVertexNormals();
            if (!updateMetadata || colorsOk)
                Colors.AddRange(toAdd.Colors);
            else if (!sameSingleColor)
                Colors.Clear();
            AppendValues(toAdd, myVertices, myFaces);
        }

        /// <summary>Hook for per-vertex/per-face data of derived meshes, called at the end of <see cref="Append"/>.</summary>
        protected virtual void AppendValues(NMesh toAdd, int oldVertexCount, int oldFaceCount)
        {
        }

        /// <summary>A new mesh holding only the faces whose vertices all pass the test.</summary>
        public NMesh GetFilteredMesh(Func<NVector3, bool> keepVertex)
        {
            var keep = new bool[Vertices.Count];
            Parallel.For(0, Vertices.Count, i => keep[i] = keepVertex(Vertices[i]));
            return Filter(keep);
        }

        /// <summary>
        /// A new mesh holding only the faces whose vertices all lie in one of the boxes. Without boxes
        /// the whole mesh is copied.
        /// </summary>
        public NMesh GetMeshFilteredToBoundingBoxes(IList<BoundingBox> boxes)
        {
            if (boxes == null || boxes.Count == 0)
                return MakeCopy();
            return GetFilteredMesh(v => boxes.Any(b => b.IsPointInBox(v)));
        }

        private NMesh Filter(bool[] keepVertex)
        {
            var result = NewEmpty();
            var map = new int[Vertices.Count];
            Array.Fill(map, -1);
            var keptFaces = new List<int>();
            bool colorPerVertex = Colors.Count == Vertices.Count, colorPerFace = !colorPerVertex && Colors.Count > 1;
            ForEachFace((f, start, n) =>
            {
                for (int i = 0; i < n; i++)
                {
                    if (!keepVertex[Faces[start + i]])
                        return;
                }
                keptFaces.Add(f);
                result.Faces.Add(n);
                for (int i = 0; i < n; i++)
                {
                    int v = Faces[start + i];
                    if (map[v] < 0)
                    {
                        map[v] = result.Vertices.Count;
                        result.Vertices.Add(Vertices[v]);
                        if (Normals.Count == Vertices.Count)
                            result.Normals.Add(Normals[v]);
                        if (colorPerVertex)
                            result.Colors.Add(Colors[v]);
                    }
                    result.Faces.Add(map[v]);
                }
                if (colorPerFace)
                    result.Colors.Add(Colors[f]);
            });
            if (Colors.Count == 1)
                result.Colors.Add(Colors[0]);
            FilterValues(result, map, keptFaces);
            return result;
        }

        /// <summary>Hook for derived meshes to carry their data into a filtered copy.</summary>
        protected virtual void FilterValues(NMesh result, int[] vertexMap, List<int> keptFaces)
        {
        }

        #endregion

        #region STL

        /// <summary>
        /// Replaces the mesh with the triangles of a binary STL file; shared corners become shared
        /// vertices. Returns false when the file is not a complete binary STL.
        /// </summary>
        public bool ImportBinarySTL(string path)
        {
            try
            {
                using var reader = new BinaryReader(File.OpenRead(path));
                if (reader.BaseStream.Length < 84)
                    return false;
                reader.ReadBytes(80);
                uint count = reader.ReadUInt32();
                if (reader.BaseStream.Length < 84 + 50L * count)
                    return false;
                var vertices = new List<NVector3>();
                var faces = new List<int>((int)count * 4);
                var index = new Dictionary<NVector3, int>();
                for (uint t = 0; t < count; t++)
                {
                    reader.ReadBytes(12);
                    faces.Add(3);
                    for (int c = 0; c < 3; c++)
                    {
                        var v = new NVector3(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
                        if (!index.TryGetValue(v, out int i))
                        {
                            index[v] = i = vertices.Count;
                            vertices.Add(v);
                        }
                        faces.Add(i);
                    }
                    reader.ReadUInt16();
                }
                return SetData(vertices, null, null, faces);
            }
            catch (IOException)
            {
                return false;
            }
        }

        /// <summary>Writes the mesh as binary STL; polygons are split into triangle fans.</summary>
        public bool SaveAsSTLFile(string path)
        {
            var triangles = new List<(int, int, int)>();
            ForEachFace((f, start, n) =>
            {
                for (int i = 1; i + 1 < n; i++)
                    triangles.Add((Faces[start], Faces[start + i], Faces[start + i + 1]));
            });
            using var writer = new BinaryWriter(File.Create(path));
            writer.Write(new byte[80]);
            writer.Write((uint)triangles.Count);
            foreach (var (a, b, c) in triangles)
            {
                var normal = (Vertices[b] - Vertices[a]).Cross(Vertices[c] - Vertices[a]);
                foreach (var v in new[] { normal.IsZero() ? normal : normal.Normalize(), Vertices[a], Vertices[b], Vertices[c] })
                {
                    writer.Write((float)v.x);
                    writer.Write((float)v.y);
                    writer.Write((float)v.z);
                }
                writer.Write((ushort)0);
            }
            return true;
        }

        #endregion
    }
}

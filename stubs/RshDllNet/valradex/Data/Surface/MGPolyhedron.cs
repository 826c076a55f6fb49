// Stand-in for RshDllNet: the kernel's polyhedron. Vertices, triangles and normals are kept here
// (with binary STL output); inspection needs the native kernel.
using System.Text;
using RshDllNet;
using valradex.Data.Cloud;
using valradex.Math;
using valradex.Math.Algebra;
using valradex.Point;

namespace valradex.Data.Surface
{
    public class MGPolyhedron : Wrapper, IMGPolyhedron
    {
        internal double[] Vertices = [];
        internal uint[] Triangles = [];
        internal float[] Normals = [];

        public MGPolyhedron()
        {
        }

        public MGPolyhedron(IMGPolyhedron iPolyhedron, bool iShare = false)
        {
            var other = (MGPolyhedron)iPolyhedron;
            Vertices = iShare ? other.Vertices : (double[])other.Vertices.Clone();
            Triangles = iShare ? other.Triangles : (uint[])other.Triangles.Clone();
            Normals = iShare ? other.Normals : (float[])other.Normals.Clone();
        }

        public uint GetVertexNumber() => (uint)(Vertices.Length / 3);

        public uint GetTriangleNumber() => (uint)(Triangles.Length / 3);

        /// <summary>
        /// Vertex normals as the normalized sum of the adjacent triangles' normals.
        /// </summary>
        public void UpdateCompressedNormal(int iOption)
        {
            var sums = new double[Vertices.Length];
            for (int t = 0; t < Triangles.Length; t += 3)
            {
                var n = FaceNormal(t);
                for (int k = 0; k < 3; k++)
                {
                    long v = Triangles[t + k] * 3L;
                    sums[v] += n.X;
                    sums[v + 1] += n.Y;
                    sums[v + 2] += n.Z;
                }
            }
            Normals = new float[Vertices.Length];
            for (int v = 0; v < sums.Length; v += 3)
            {
                double len = System.Math.Sqrt(sums[v] * sums[v] + sums[v + 1] * sums[v + 1] + sums[v + 2] * sums[v + 2]);
                for (int k = 0; k < 3 && len > 0; k++)
                {
                    Normals[v + k] = (float)(sums[v + k] / len);
                }
            }
        }

        public void GetDisplayTables(double[] oVertices, float[] oNormals, uint[] oTriangles, uint[] oColors, ProgressDelegate iThermo = null)
        {
            if (iThermo != null && iThermo(0))
            {
                throw new MEscapeException();
            }
            Vertices.CopyTo(oVertices, 0);
            Triangles.CopyTo(oTriangles, 0);
            if (Normals.Length == Vertices.Length)
            {
                Normals.CopyTo(oNormals, 0);
            }
        }

        public bool Transform(IMMatrix3x4 MatToMult)
        {
            var rotation = MatToMult.GetRotationMatrix();
            for (int v = 0; v < Vertices.Length; v += 3)
            {
                var p = MatToMult.Transform(new MGPointT<double>(Vertices[v], Vertices[v + 1], Vertices[v + 2]));
                (Vertices[v], Vertices[v + 1], Vertices[v + 2]) = (p.X, p.Y, p.Z);
            }
            for (int v = 0; v + 2 < Normals.Length; v += 3)
            {
                var n = rotation.Transform(new MGVectorT<double>(Normals[v], Normals[v + 1], Normals[v + 2]));
                (Normals[v], Normals[v + 1], Normals[v + 2]) = ((float)n.X, (float)n.Y, (float)n.Z);
            }
            return true;
        }

        public void Translate(MGVectorT<double> VectorToAdd)
        {
            for (int v = 0; v < Vertices.Length; v += 3)
            {
                Vertices[v] += VectorToAdd.X;
                Vertices[v + 1] += VectorToAdd.Y;
                Vertices[v + 2] += VectorToAdd.Z;
            }
        }

        /// <summary>
        /// Writes a binary STL file; 0 on success.
        /// </summary>
        public int SaveStlBin(string iFileName, ProgressDelegate iThermo = null)
        {
            using var writer = new BinaryWriter(File.Create(iFileName));
            writer.Write(Encoding.ASCII.GetBytes("binary STL".PadRight(80)));
            writer.Write(GetTriangleNumber());
            for (int t = 0; t < Triangles.Length; t += 3)
            {
                var n = FaceNormal(t);
                double len = System.Math.Max(System.Math.Sqrt(n.X * n.X + n.Y * n.Y + n.Z * n.Z), double.Epsilon);
                writer.Write((float)(n.X / len));
                writer.Write((float)(n.Y / len));
                writer.Write((float)(n.Z / len));
                for (int k = 0; k < 3; k++)
                {
                    long v = Triangles[t + k] * 3L;
                    writer.Write((float)Vertices[v]);
                    writer.Write((float)Vertices[v + 1]);
                    writer.Write((float)Vertices[v + 2]);
                }
                writer.Write((ushort)0);
            }
            return 0;
        }

        public IMGPolyhedron CompareInspectWithCloud(IMGCloud iCloud, float iMaxDeviation, int iOption, ProgressDelegate iThermo = null) => throw Kernel.Missing();

        private MGVectorT<double> FaceNormal(int t)
        {
            long a = Triangles[t] * 3L, b = Triangles[t + 1] * 3L, c = Triangles[t + 2] * 3L;
            var u = new MGVectorT<double>(Vertices[b] - Vertices[a], Vertices[b + 1] - Vertices[a + 1], Vertices[b + 2] - Vertices[a + 2]);
            var w = new MGVectorT<double>(Vertices[c] - Vertices[a], Vertices[c + 1] - Vertices[a + 1], Vertices[c + 2] - Vertices[a + 2]);
            return u.crossAndNormalize(w);
        }
    }
}

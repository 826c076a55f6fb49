// Stand-in for RshDllNet: bulk access to the kernel's polyhedron.
namespace valradex.Data.Surface
{
    public class MGPolyhedronExt
    {
        private readonly MGPolyhedron _polyhedron;

        public MGPolyhedronExt(IMGPolyhedron iPolyhedron) => _polyhedron = (MGPolyhedron)iPolyhedron;

        /// <summary>
        /// Replaces the vertices (x, y, z per vertex) and triangles (three vertex indices each).
        /// </summary>
        public short SetVerticesAndTriangles(double[] iVertices, uint[] iTriangles)
        {
            if (iVertices == null || iTriangles == null || iVertices.Length % 3 != 0 || iTriangles.Length % 3 != 0 || iTriangles.Any(i => i >= iVertices.Length / 3))
            {
                return (short)ExtensionResultCode.EXT_BADARG;
            }
            _polyhedron.Vertices = iVertices;
            _polyhedron.Triangles = iTriangles;
            _polyhedron.Normals = [];
            return (short)ExtensionResultCode.EXT_OK;
        }

        /// <summary>
        /// Per-vertex deviations exist only on a polyhedron the kernel has inspected, so none is
        /// found here.
        /// </summary>
        public short GetDeviationValuesVrtx(List<double> oValues, ref double oMin, ref double oMax) => (short)ExtensionResultCode.EXT_BADARG;
    }
}

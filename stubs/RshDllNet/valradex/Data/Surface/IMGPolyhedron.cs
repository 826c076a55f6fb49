// Stand-in for RshDllNet: the kernel's polyhedron (triangle mesh) interface, with the members the callers use.
using valradex.Data.Cloud;

namespace valradex.Data.Surface
{
    public interface IMGPolyhedron : IMGComp, IDisposable
    {
        uint GetVertexNumber();

        uint GetTriangleNumber();

        void UpdateCompressedNormal(int iOption);

        void GetDisplayTables(double[] oVertices, float[] oNormals, uint[] oTriangles, uint[] oColors, ProgressDelegate iThermo = null);

        int SaveStlBin(string iFileName, ProgressDelegate iThermo = null);

        IMGPolyhedron CompareInspectWithCloud(IMGCloud iCloud, float iMaxDeviation, int iOption, ProgressDelegate iThermo = null);
    }
}

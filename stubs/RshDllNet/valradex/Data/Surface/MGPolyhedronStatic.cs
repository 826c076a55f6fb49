// Stand-in for RshDllNet: the kernel's meshing functions (they need the native kernel).
using RshDllNet;
using valradex.Data.Cloud;
using valradex.Math;

namespace valradex.Data.Surface
{
    public class MGPolyhedronStatic
    {
        /// <summary>
        /// Neither method meshes or reads parameters here; each throws from Kernel.Missing.
        /// </summary>
        public IMGPolyhedron MeshIn2DWithDirection(IMGCloud iCloud, MGVectorT<double> iDirection, float iTolerance, ProgressDelegate iThermo = null) => throw Kernel.Missing();

        public int GetDirect3DMeshParameters(IMPointCloud iCloud, MTokenParam<double> oDensity, MTokenParam<double> oGridX, MTokenParam<double> oGridY, MTokenParam<double> oStepX, MTokenParam<double> oStepY, MTokenParam<double> oAverageEdgeLength) => throw Kernel.Missing();
    }
}

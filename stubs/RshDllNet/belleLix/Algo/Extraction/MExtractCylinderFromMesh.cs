// Stand-in for RshDllNet: the kernel's ExtractCylinderFromMesh (needs the native kernel).
using RshDllNet;

namespace belleLix.Algo.Extraction
{
    public static class MExtractCylinderFromMesh
    {
        public static ExtractCylinderFromMesh.Result Compute(ExtractCylinderFromMesh.Input iData) => throw Kernel.Missing();
    }
}

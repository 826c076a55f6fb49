// Stand-in for RshDllNet: the kernel's ExtractSphereFromMesh (needs the native kernel).
using RshDllNet;

namespace belleLix.Algo.Extraction
{
    public static class MExtractSphereFromMesh
    {
        public static ExtractSphereFromMesh.Result Compute(ExtractSphereFromMesh.Input iData) => throw Kernel.Missing();
    }
}

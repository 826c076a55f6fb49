// Stand-in for RshDllNet: the kernel's ExtractPlaneFromMesh (needs the native kernel).
using RshDllNet;

namespace belleLix.Algo.Extraction
{
    public static class MExtractPlaneFromMesh
    {
        public static ExtractPlaneFromMesh.Result Compute(ExtractPlaneFromMesh.Input iData) => throw Kernel.Missing();
    }
}

// Stand-in for RshDllNet: the kernel's ExtractMeshAllFreeContour (needs the native kernel).
using RshDllNet;

namespace belleLix.Algo.Extraction
{
    public static class MExtractMeshAllFreeContour
    {
        public static ExtractMeshAllFreeContour.Result Compute(ExtractMeshAllFreeContour.Input iData) => throw Kernel.Missing();
    }
}

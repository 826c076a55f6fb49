// Stand-in for RshDllNet: the kernel's ExtractCylinderFromCloud (needs the native kernel).
using RshDllNet;

namespace belleLix.Algo.Extraction
{
    public static class MExtractCylinderFromCloud
    {
        public static ExtractCylinderFromCloud.Result Compute(ExtractCylinderFromCloud.Input iData) => throw Kernel.Missing();
    }
}

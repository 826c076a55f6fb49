// Stand-in for RshDllNet: the kernel's BK edge point extraction (needs the native kernel).
using belleLix.AutomotiveFeature.Data;
using RshDllNet;

namespace belleLix.AutomotiveFeature.Contour.Trim
{
    public static class MBK
    {
        public static BK.Result Compute(BK.Input iData, NonMeasurableParameters iParameters) => throw Kernel.Missing();
    }
}

// Stand-in for RshDllNet: the kernel's BH edge point extraction (needs the native kernel).
using belleLix.AutomotiveFeature.Data;
using RshDllNet;

namespace belleLix.AutomotiveFeature.Contour.HighestPoint
{
    public static class MBH
    {
        public static BH.Result Compute(BH.Input iData, NonMeasurableParameters iParameters) => throw Kernel.Missing();
    }
}

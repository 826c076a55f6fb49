// Stand-in for RshDllNet: the kernel's EGnm square slot fit (needs the native kernel).
using belleLix.AutomotiveFeature.Data;
using RshDllNet;

namespace belleLix.AutomotiveFeature.SquareSlot
{
    public static class MEGnm
    {
        public static EGnm.Result Compute(EGnm.Input iData, NonMeasurableParameters iParameters) => throw Kernel.Missing();
    }
}

// Stand-in for RshDllNet: the kernel's DGnm round slot hole fit (needs the native kernel).
using belleLix.AutomotiveFeature.Data;
using RshDllNet;

namespace belleLix.AutomotiveFeature.RoundSlot.Hole
{
    public static class MDGnm
    {
        public static DGnm.Result Compute(DGnm.Input iData, NonMeasurableParameters iParameters) => throw Kernel.Missing();
    }
}

// Stand-in for RshDllNet: the kernel's CAnm circle hole fit (needs the native kernel).
using belleLix.AutomotiveFeature.Data;
using RshDllNet;

namespace belleLix.AutomotiveFeature.Circle.Hole
{
    public static class MCAnm
    {
        public static CAnm.Result Compute(CAnm.Input iData, NonMeasurableParameters iParameters) => throw Kernel.Missing();
    }
}

// Stand-in for RshDllNet: the kernel's meshing service (needs the native kernel).
using belleLix.MeshingService.MeshingServiceExecutor;
using RshDllNet;

namespace belleLix.MeshingService
{
    public static class MMeshingServiceExecutor
    {
        public static Result Compute(Input iData, InOut ioData) => throw Kernel.Missing();
    }
}

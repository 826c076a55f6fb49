// Stand-in for RshDllNet: the kernel's projection of a multiline on a plane (needs the native kernel).
using RshDllNet;

namespace belleLix.Algo.Projection
{
    public static class MProjectMultilineOnPlane
    {
        public static ProjectMultilineOnPlane.ExitCode Compute(ProjectMultilineOnPlane.Input iData, ProjectMultilineOnPlane.InOut ioData) => throw Kernel.Missing();
    }
}

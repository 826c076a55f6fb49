// Stand-in for RshDllNet, the .NET wrapper of the point-cloud/mesh kernel (native, not available here).
namespace RshDllNet
{
    /// <summary>
    /// Reports calls that only the native kernel can answer, as the real wrapper does when its
    /// native library cannot be loaded.
    /// </summary>
    public static class Kernel
    {
        public const string Name = "point-cloud kernel";

        public static DllNotFoundException Missing() =>
            new DllNotFoundException($"The native {Name} is not present; this is the RshDllNet stand-in.");
    }
}

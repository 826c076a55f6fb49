// Stand-in for RshDllNet: the kernel's 4x4 matrix interface (named by an alias only).
namespace valradex.Math.Algebra
{
    public interface IMMatrix4x4 : IWrapper, IDisposable
    {
    }
}

// Stand-in for RshDllNet: common base of the kernel's managed wrappers (no native object behind them).
using valradex;

namespace RshDllNet
{
    /// <summary>
    /// Holds the disposed state that every wrapper reports; there is no native pointer.
    /// </summary>
    public abstract class Wrapper : IWrapper
    {
        public bool IsDisposed { get; private set; }

        public unsafe void* get() => null;

        public void releasePtr() => IsDisposed = true;

        public void Dispose()
        {
            IsDisposed = true;
            GC.SuppressFinalize(this);
        }
    }
}

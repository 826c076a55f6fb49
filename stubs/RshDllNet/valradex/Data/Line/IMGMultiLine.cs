// Stand-in for RshDllNet: the kernel's general multiline interface.
namespace valradex.Data.Line
{
    public interface IMGMultiLine : IWrapper, IDisposable
    {
    }
}

// Stand-in for RshDllNet: the kernel's multiline (polyline) interface, with the members the callers use.
using valradex.Point;

namespace valradex.Data.Line
{
    public interface IMMultiline : IWrapper, IDisposable
    {
        IMGMultiLine Convert();

        uint GetPointCount();

        MGPointT<double> GetPoint(uint iIndex);
    }
}

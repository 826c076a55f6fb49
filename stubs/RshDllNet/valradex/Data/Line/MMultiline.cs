// Stand-in for RshDllNet: the kernel's multiline, kept over a general multiline.
using RshDllNet;
using valradex.Point;

namespace valradex.Data.Line
{
    public class MMultiline : Wrapper, IMMultiline
    {
        private readonly IMGMultiLine _line;

        public MMultiline(IMGMultiLine iLine) => _line = iLine;

        public IMGMultiLine Convert() => _line;

        public uint GetPointCount() => throw Kernel.Missing();

        public MGPointT<double> GetPoint(uint iIndex) => throw Kernel.Missing();
    }
}

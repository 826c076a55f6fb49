// Stand-in for RshDllNet: creates the kernel's grid tables (they need the native kernel).
using RshDllNet;

namespace valradex.Scanner
{
    public class MIGridTableStatic : IMIGridTableStatic
    {
        #region Kernel calls (no native kernel here)
        public Scanner.IMIGridTable Create(double iGridCellSize, Scanner.IMGridOptions iGridOptions) => throw Kernel.Missing();
        public Scanner.IMIGridTable Create(double iGridSize) => throw Kernel.Missing();
        #endregion
    }
}

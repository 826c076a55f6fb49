// Stand-in for RshDllNet: options of the kernel's grid table (a native object; not available here).
using RshDllNet;

namespace valradex.Scanner
{
    public class MGridOptions : Wrapper, IMGridOptions
    {
        #region Kernel calls (no native kernel here)
        public void SetPrimaryOptions(double iMergeDist = 1.0, double iMaxAreaRatio = 10.0, int iSmoothing = 5, int iOverlapDistance = 1) => throw Kernel.Missing();
        public void SetIsMisalignedOptions(Scanner.IMIsMisalignedOptions iIsMisalignedOptions) => throw Kernel.Missing();
        public void SetHoleSize(double iHoleSize) => throw Kernel.Missing();
        public void SetExtendBorder(int iNbCellExtend) => throw Kernel.Missing();
        public void SetOptionFlags(Scanner.MGridOptionsFlags iFlag) => throw Kernel.Missing();
        #endregion
    }
}

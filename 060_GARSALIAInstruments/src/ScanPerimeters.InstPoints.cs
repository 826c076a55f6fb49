using GARSALIA.Core;

namespace GARSALIA.Instruments
{
    public partial class ScanPerimeters
    {
        /// <summary>
        /// Maps a selected world point into instrument coordinates.
        /// </summary>
        private NVector3 SetInstScanPointFromSelectedScanPoint(NVector3 pt)
        {
            return WorldToInst == null ? pt : WorldToInst.TransformPoint(pt);
        }
    }
}

using GARSALIA.Core;

namespace GARSALIA.Instruments;

public static partial class AddPointsToScanActionHelper
{
    /// <summary>
    /// Maps a selected world point (metres) into instrument coordinates and scales it to the
    /// instrument's length unit.
    /// </summary>
    private static NVector3 SetInstScanPointFromSelectedScanPoint(NVector3 pt, NTransform worldToInstrument, double conversionRatio)
    {
        var instPt = worldToInstrument == null ? pt : worldToInstrument.TransformPoint(pt);
        return instPt * conversionRatio;
    }
}

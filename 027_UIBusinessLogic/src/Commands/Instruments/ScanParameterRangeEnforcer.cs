using GARSALIA.Core;
using GARSALIA.Instruments;

namespace UI.BusinessLogic.Commands.Instruments
{
    /// <summary>
    /// Scan spacing defaults and ranges for an instrument model, and the reset of settings that fall
    /// outside them.
    /// </summary>
    public static class ScanParameterRangeEnforcer
    {
        /// <summary>ATS800 defaults for ATS800 instruments, ATS600 defaults for any other id.</summary>
        public static (AreaScanActionBuilder.Defaults area, LineScanActionBuilder.Defaults line) GetDefaults(string instId)
        {
            return instId?.Contains("ATS800") == true
                ? (AreaScanActionBuilder.ATS800, LineScanActionBuilder.ATS800)
                : (AreaScanActionBuilder.ATS600, LineScanActionBuilder.ATS600);
        }

        /// <summary>
        /// Resets every spacing value outside the given ranges to its default; true when any was reset.
        /// </summary>
        public static bool CorrectOutOfRangeParameters(IScanAreaParameter area, IScanLinesParameter line,
            AreaScanActionBuilder.Defaults areaDefaults, LineScanActionBuilder.Defaults lineDefaults)
        {
            var changed = Correct(area?.ptToPt, areaDefaults.PtToPt, areaDefaults.PtToPtMin, areaDefaults.PtToPtMax);
            changed |= Correct(area?.growShrinkWidth, areaDefaults.GrowShrink, areaDefaults.GrowShrinkMin, areaDefaults.GrowShrinkMax);
            changed |= Correct(line?.ptToPt, lineDefaults.PtToPt, lineDefaults.PtToPtMin, lineDefaults.PtToPtMax);
            changed |= Correct(line?.lineToLine, lineDefaults.LineToLine, lineDefaults.LineToLineMin, lineDefaults.LineToLineMax);
            changed |= Correct(line?.lineWidth, lineDefaults.LineWidth, lineDefaults.LineWidthMin, lineDefaults.LineWidthMax);
            return changed;
        }

        private static bool Correct(IRangedDoubleWithUnits param, double defaultValue, double min, double max)
        {
            if (param == null || (param.value >= min && param.value <= max))
                return false;
            param.value = defaultValue;
            return true;
        }
    }
}

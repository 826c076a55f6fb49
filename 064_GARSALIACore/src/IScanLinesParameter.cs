/*
 * Describes a scan along poly-lines: the lines themselves, the spacing between neighbouring lines,
 * the width of each line and the chosen scan mode.
 */
namespace GARSALIA.Core
{
    /// <summary>
    /// Poly-lines to scan along.
    /// </summary>
    public interface IScanLinesParameter : IScanInstruction
    {
        IRangedDoubleWithUnits lineToLine { get; set; }
        IRangedDoubleWithUnits lineWidth { get; set; }
        List<IPolyLineParameter> lines { get; set; }
        IActionParamStringList lineScanModes { get; }
        eLineScanMode lineScanMode { get; set; }
    }
}

/*
 * Cell layout and status colouring for a GD&T criteria row. Empty or dashed cells are used when
 * results are missing or not evaluated. Because NeedToColorAmtOutCell here always returns true,
 * the renderer always writes the amount-out cell from the status.
 */
using System.Windows.Media;
using GARSALIA.Data.Metrology;
using GARSALIA.GDT;
using static GARSALIA.GDT.GDTResults_old;
using UI.Localization;
using UI.Reporting.Wpf.ReportGenerator;

namespace UI.Reporting.Wpf.Reports;

public class GDTCriteriaRowInfo : CriteriaRowInfo
{
    public CriteriaGDT CriteriaGDT { get; set; }
    public Status? GDTStatus { get; set; }

    protected override object[] GetCellsInternal()
    {
        // The name cell holds the CriteriaGDT object itself unless a name override is set, so the
        // table receives an object rather than a string.
        var name = (object)NameOverride ?? CriteriaGDT;
        if (IsInvalid)
        {
            return
            [
                name, "", "---", "---", "---", "---"
            ];
        }

        if (GDTStatus == Status.NotEvaluated)
        {
            return
            [
                name, "", "---", "---", "---", Tolerance
            ];
        }
        else
        {
            // Only five cells are returned, so the amount-out column is filled by the renderer
            // through SetCell at the index from GetCells.
            return
            [
                name, Nominal, Actual, Delta, Tolerance
            ];
        }
    }

    /// <summary>
    /// Pass shows the pass text with the in-tolerance colour, and Fail shows AmtOut with the
    /// out-of-tolerance colour. Any other status, including null when results were missing, shows
    /// the invalid text with the unknown colour.
    /// </summary>
    public override bool NeedToColorAmtOutCell(out string amtOutText, out Color cellColor)
    {
        switch (GDTStatus)
        {
            case Status.Pass:
                amtOutText = PropertyStrings.Pass_Status;
                cellColor = UI.Reporting.Wpf.ReportGenerator.ReportGenerator.InToleranceColor;
                break;
            case Status.Fail:
                amtOutText = AmtOut;
                cellColor = UI.Reporting.Wpf.ReportGenerator.ReportGenerator.OutOfToleranceColor;
                break;
            default:
                amtOutText = PropertyStrings.Invalid;
                cellColor = UI.Reporting.Wpf.ReportGenerator.ReportGenerator.UnknownColor;
                break;
        }
        return true;
    }
}

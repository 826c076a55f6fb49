/*
 * Holds the text values of one criteria table row and turns them into cells. The cell order is
 * name, nominal, actual, delta, tolerance and amount out, with an optional characteristic ID cell.
 * It also decides whether the amount-out cell needs a pass or fail colour. CriteriaRowRenderer
 * calls GetCells and then NeedToColorAmtOutCell. GDTCriteriaRowInfo overrides both.
 */
using System.Linq;
using System.Windows.Media;
using GARSALIA.Data.Metrology;
using UI.Interfaces;
using UI.Localization;
using UI.Reporting.Wpf.ReportGenerator;

namespace UI.Reporting.Wpf.Reports;

public class CriteriaRowInfo
{
    public string Name { get; set; }
    public string NameOverride { get; set; }
    public string Nominal { get; set; }
    public string Actual { get; set; }
    public string Delta { get; set; }
    public string Tolerance { get; set; }
    public string AmtOut { get; set; }
    public bool IsInvalid { get; set; }
    public string CharacteristicsId { get; set; }
    public ICriteriaDetail CriteriaDetail { get; set; }

    /// <summary>
    /// The base layout has six cells. NameOverride wins over Name when set.
    /// </summary>
    protected virtual object[] GetCellsInternal()
    {
        var ret = new[]
        {
            NameOverride ?? Name,
            Nominal,
            Actual,
            Delta,
            Tolerance,
            AmtOut
        };
        return ret;
    }

    

    /// <summary>
    /// Gives the cells plus the index of the amount-out column. The index is 5 in the base layout,
    /// and inserting the ID at position 1 shifts it to 6. The index is fixed and does not depend on
    /// how many cells the override returns.
    /// </summary>
    public object[] GetCells(bool includeCharacteristicIds, out int amtOutCellNum)
    {
        var ret = GetCellsInternal().ToList();
        amtOutCellNum = 5;
        if (includeCharacteristicIds)
        {
            ret.Insert(1, CharacteristicsId);
            amtOutCellNum++;
        }
        return ret.ToArray();
    }

    /// <summary>
    /// Only InTolerance and OutOfTolerance states ask for colouring. In-tolerance shows the pass
    /// text instead of the amount. Any other state returns false with null text and a default
    /// colour.
    /// </summary>
    public virtual bool NeedToColorAmtOutCell(out string amtOutText, out Color cellColor)
    {
        if (CriteriaDetail.CriteriaDeviationState == CriteriaDeviationState.InTolerance)
        {
            amtOutText = PropertyStrings.Pass_Status;
            cellColor = ReportGenerator.ReportGenerator.InToleranceColor;
            return true;
        }
        else if (CriteriaDetail.CriteriaDeviationState == CriteriaDeviationState.OutOfTolerance)
        {
            amtOutText = AmtOut;
            cellColor = ReportGenerator.ReportGenerator.OutOfToleranceColor;
            return true;
        }
        amtOutText = null;
        cellColor = default;
        return false;
    }
}

/*
 * Builds the linear or angular tolerance grid. Every table row is cast to a length and angle row
 * and wrapped in a row view model that shares the single display property builder. The base class
 * then reaches these rows through GenericRows for refresh and culture changes.
 */
using GARSALIA.Data.Metrology.Tolerance.GeneralTolerance.ToleranceTables;

using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Tolerance.ToleranceRow;
using UI.Interfaces;

namespace UI.BusinessLogic.ViewModels.Tolerance.ToleranceTable;

/// <summary>
/// View model for the linear or angular tolerance grid
/// </summary>
public class LengthAndAngleToleranceTableViewModel : ToleranceTableViewModelBase<LengthAndAngleToleranceTable>
{
    public LengthAndAngleToleranceTableViewModel(LengthAndAngleToleranceTable toleranceTable,
        IDisplayPropertyBuilder displayPropertyBuilder) : base(toleranceTable)
    {
        Rows = CreateToleranceRowViewModels(toleranceTable, displayPropertyBuilder);
    }

    public List<LengthAndAngleToleranceRowViewModel> Rows { get; }

    protected override List<RefreshableVmBase> GenericRows => Rows.Cast<RefreshableVmBase>().ToList();

    private static List<LengthAndAngleToleranceRowViewModel> CreateToleranceRowViewModels(LengthAndAngleToleranceTable toleranceTable,
        IDisplayPropertyBuilder displayPropertyBuilder)
    {
        // Cast throws InvalidCastException if the table holds a row that is not a length and angle
        // row.
        return toleranceTable.ToleranceRows
            .Cast<LengthAndAngleToleranceRow>()
            .Select(row => new LengthAndAngleToleranceRowViewModel(row, displayPropertyBuilder))
            .ToList();
    }
}

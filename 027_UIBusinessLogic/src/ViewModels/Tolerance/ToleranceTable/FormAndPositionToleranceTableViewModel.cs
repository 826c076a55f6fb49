/*
 * Builds the form and position tolerance grid. Every row of the table is cast to a form and
 * position row and wrapped in its own row view model, and all of them share one display property
 * builder. The base class then refreshes these rows through GenericRows.
 */
using GARSALIA.Data.Metrology.Tolerance.GeneralTolerance.ToleranceTables;

using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Tolerance.ToleranceRow;
using UI.Interfaces;

namespace UI.BusinessLogic.ViewModels.Tolerance.ToleranceTable;

/// <summary>
/// View model for the form and position tolerance grid
/// </summary>
public class FormAndPositionToleranceTableViewModel : ToleranceTableViewModelBase<FormAndPositionToleranceTable>
{
    public FormAndPositionToleranceTableViewModel(FormAndPositionToleranceTable toleranceTable,
        IDisplayPropertyBuilder displayPropertyBuilder) : base(toleranceTable)
    {
        Rows = CreateToleranceRowViewModels(toleranceTable, displayPropertyBuilder);
    }

    public List<FormAndPositionToleranceRowViewModel> Rows { get; }

    /// <summary>
    /// A new upcast list is built on each read, so adding to it does not change Rows.
    /// </summary>
    protected override List<RefreshableVmBase> GenericRows => Rows.Cast<RefreshableVmBase>().ToList();

    private static List<FormAndPositionToleranceRowViewModel> CreateToleranceRowViewModels(FormAndPositionToleranceTable toleranceTable,
        IDisplayPropertyBuilder displayPropertyBuilder)
    {
        return toleranceTable.ToleranceRows
            .Cast<FormAndPositionToleranceRow>()
            .Select(row => new FormAndPositionToleranceRowViewModel(row, displayPropertyBuilder))
            .ToList();
    }
}

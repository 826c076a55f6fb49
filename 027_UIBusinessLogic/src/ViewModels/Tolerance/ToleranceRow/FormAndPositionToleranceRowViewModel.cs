/*
 * Binds one row of a form and position tolerance table to the UI by wrapping its H, K and L values
 * as display values built by the base class, each labelled by the matching tolerance class.
 */
using GARSALIA.Data.Metrology.Tolerance.GeneralTolerance.ToleranceTables;

using UI.Interfaces;
using UI.Interfaces.Attributes;

namespace UI.BusinessLogic.ViewModels.Tolerance.ToleranceRow;

/// <summary>
/// View model for a tolerance configuration row
/// </summary>
public class FormAndPositionToleranceRowViewModel : ToleranceRowViewModelBase<FormAndPositionToleranceClass, FormAndPositionToleranceRow>
{
    public FormAndPositionToleranceRowViewModel(FormAndPositionToleranceRow toleranceRow, IDisplayPropertyBuilder displayPropertyBuilder) : base(toleranceRow, displayPropertyBuilder)
    {
        // Each value is paired with its enum member so that its label comes from that member's
        // localized name.
        H = CreateDoubleDisplay(FormAndPositionToleranceClass.H, _toleranceRow.H);
        K = CreateDoubleDisplay(FormAndPositionToleranceClass.K, _toleranceRow.K);
        L = CreateDoubleDisplay(FormAndPositionToleranceClass.L, _toleranceRow.L);
    }

    [Refreshable]
    public IDoubleDisplayValue H { get; }

    [Refreshable]
    public IDoubleDisplayValue K { get; }

    [Refreshable]
    public IDoubleDisplayValue L { get; }
}

/*
 * Binds one row of a length and angle tolerance table to the UI, wrapping its Fine, Medium, Coarse
 * and VeryCoarse values as display values built by the base class.
 */
using GARSALIA.Data.Metrology.Tolerance.GeneralTolerance.ToleranceTables;

using UI.Interfaces;
using UI.Interfaces.Attributes;

namespace UI.BusinessLogic.ViewModels.Tolerance.ToleranceRow;

/// <summary>
/// General tolerance row view model
/// </summary>
public class LengthAndAngleToleranceRowViewModel : ToleranceRowViewModelBase<LengthAndAngleToleranceClass, LengthAndAngleToleranceRow>
{
    public LengthAndAngleToleranceRowViewModel(LengthAndAngleToleranceRow toleranceRow, IDisplayPropertyBuilder displayPropertyBuilder) : base(toleranceRow, displayPropertyBuilder)
    {
        // The enum member passed with each value is what that display value's label is later
        // resolved from.
        Fine = CreateDoubleDisplay(LengthAndAngleToleranceClass.Fine, _toleranceRow.Fine);

        Medium = CreateDoubleDisplay(LengthAndAngleToleranceClass.Medium, _toleranceRow.Medium);

        Coarse = CreateDoubleDisplay(LengthAndAngleToleranceClass.Coarse, _toleranceRow.Coarse);

        VeryCoarse = CreateDoubleDisplay(LengthAndAngleToleranceClass.VeryCoarse, _toleranceRow.VeryCoarse);
    }

    [Refreshable]
    public IDoubleDisplayValue Fine { get; }

    [Refreshable]
    public IDoubleDisplayValue Medium { get; }

    [Refreshable]
    public IDoubleDisplayValue Coarse { get; }

    [Refreshable]
    public IDoubleDisplayValue VeryCoarse { get; }
}

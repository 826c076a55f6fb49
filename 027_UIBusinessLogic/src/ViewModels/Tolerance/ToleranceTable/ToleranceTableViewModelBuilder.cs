/*
 * Creates the view model for any supported tolerance table. A display property builder is chosen
 * by whether the table's tolerance type uses angular units, and then the table's runtime type
 * selects the length and angle or the form and position view model.
 */
using GARSALIA.Core.Tolerance;
using GARSALIA.Data.Metrology.Tolerance.GeneralTolerance.ToleranceTables;
using GARSALIA.Data.Metrology.Tolerance.GeneralTolerance.Data;

using UI.Interfaces;
using UI.Interfaces.Data;
using UI.BusinessLogic.DisplayProperties.Builder;

namespace UI.BusinessLogic.ViewModels.Tolerance.ToleranceTable;

/// <summary>
/// Builds bindable tolerance table from any <see cref="IToleranceTable"/>
/// </summary>
public static class ToleranceTableViewModelBuilder
{
    public static IToleranceTableViewModel Create(IFacade facade, IToleranceTable toleranceTable)
    {
        var displayPropertyBuilder = GetDisplayPropertyBuilder(facade, toleranceTable);

        // Unsupported table types throw ArgumentOutOfRangeException; the display property builder
        // has already been created by then.
        return toleranceTable switch
        {
            LengthAndAngleToleranceTable lengthLinear => new LengthAndAngleToleranceTableViewModel(
                lengthLinear, displayPropertyBuilder),
            FormAndPositionToleranceTable angularLinear => new FormAndPositionToleranceTableViewModel(
                angularLinear, displayPropertyBuilder),
            _ => throw new ArgumentOutOfRangeException(),
        };
    }

    private static IDisplayPropertyBuilder GetDisplayPropertyBuilder(IFacade facade, IToleranceTable toleranceTable)
    {
        // Angular tolerance types get the angle builder, and every other type gets length units.
        if (toleranceTable.ToleranceType.UsesAngularUnits())
        {
            return new AngleValueDisplayPropertyBuilder(facade);
        }

        return new LengthValueDisplayPropertyBuilder(facade);
    }
}

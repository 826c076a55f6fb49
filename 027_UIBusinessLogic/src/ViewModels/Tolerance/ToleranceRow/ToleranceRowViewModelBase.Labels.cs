/*
 * Supplies display text for a tolerance row. The nominal range label is built by
 * NominalRangeLabelBuilder from the row's range.
 */
using GARSALIA.Data.Metrology.Tolerance.GeneralTolerance.ToleranceTables;
using UI.BusinessLogic.Helpers;

namespace UI.BusinessLogic.ViewModels.Tolerance.ToleranceRow;

public abstract partial class ToleranceRowViewModelBase<TToleranceClass, TToleranceRow>
{
    /// <summary>
    /// Localized label of the row's nominal range, bounds in display units.
    /// </summary>
    public string NominalRange => NominalRangeLabelBuilder.Create(_toleranceRow.NominalRange, dfa);

    /// <summary>
    /// Length-and-angle and form-and-position classes yield their localization key; any other class
    /// falls back to ToString.
    /// </summary>
    private static string GetLocalizedName(TToleranceClass toleranceClass) => toleranceClass switch
    {
        LengthAndAngleToleranceClass c => c.GetLocalizationKey(),
        FormAndPositionToleranceClass c => c.GetLocalizationKey(),
        _ => toleranceClass.ToString()
    };
}

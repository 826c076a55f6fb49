/*
 * Base for a tolerance table row view model: it keeps the row and the display property builder,
 * and turns one nullable building value and its tolerance class into a labelled display value.
 */
using GARSALIA.Core.Tolerance;

using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces;

namespace UI.BusinessLogic.ViewModels.Tolerance.ToleranceRow;

/// <summary>
/// View model for a tolerance configuration row
/// </summary>
public abstract partial class ToleranceRowViewModelBase<TToleranceClass, TToleranceRow> : RefreshableVmBase
    where TToleranceClass : Enum
    where TToleranceRow : IToleranceRow<TToleranceClass>
{
    private readonly IDisplayPropertyBuilder _displayPropertyBuilder;

    protected readonly TToleranceRow _toleranceRow;

    protected ToleranceRowViewModelBase(TToleranceRow toleranceRow, IDisplayPropertyBuilder displayPropertyBuilder)
    {
        _toleranceRow = toleranceRow;
        _displayPropertyBuilder = displayPropertyBuilder;
    }

    protected IDoubleDisplayValue CreateDoubleDisplay(TToleranceClass toleranceClass, double? buildingValue)
    {
        return _displayPropertyBuilder.CreateDisplayValue(buildingValue, getAttribute);

        // The label is supplied as a function, so the builder reads the localized class name when
        // it asks for it rather than once at construction.
        string getAttribute()
        {
            return GetLocalizedName(toleranceClass);
        }
    }

    public override void OnCultureChanged()
    {
        base.OnCultureChanged();
        // Raising NominalRange after a culture change lets the range label be re-read in the new
        // language.
        RaisePropertyChanged(nameof(NominalRange));
    }

    private double? dfa(double val)
    {
        return _displayPropertyBuilder.DoubleToDisplay(val);
    }
}

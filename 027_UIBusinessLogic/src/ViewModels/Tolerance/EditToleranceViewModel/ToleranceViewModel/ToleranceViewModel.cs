/*
 * Edits a tolerance that has only an upper value: the constructor asks the factory for that single
 * display value, and validity is left to the base class check of text-entry display values.
 */
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces;
using UI.Interfaces.Attributes;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.ViewModels.Tolerance.EditToleranceViewModel.ToleranceViewModel;

public class ToleranceViewModel : RefreshableVmBase, IEditToleranceViewModel
{
    private readonly IToleranceDisplayFactory _factory;
    public ICheckIfToleranceChanges Factory => _factory;

    public ToleranceViewModel(IToleranceDisplayFactory factory)
    {
        _factory = factory;

        Upper = factory.CreateUpperDisplayProperty();
    }

    [Refreshable]
    public IDoubleDisplayValue Upper { get; }

    public bool DisplayPropertiesAreValid()
    {
        return TextEntryValueDisplayPropertiesAreValid();
    }
}

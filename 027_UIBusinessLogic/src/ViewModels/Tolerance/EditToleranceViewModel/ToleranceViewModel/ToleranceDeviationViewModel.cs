/*
 * Presents an editable tolerance with optional upper and lower limits plus a symmetric value, and
 * the injected factory builds every bindable value. The constructor creates the five display
 * values and registers a listener on the factory that passes this view model to the onUpdate
 * callback whenever the tolerance changes. Refreshing also re-announces the label, and disposal
 * releases the listener.
 */
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces;
using UI.Interfaces.Attributes;
using UI.Interfaces.Data;
using UI.Interfaces.Tolerance;

namespace UI.BusinessLogic.ViewModels.Tolerance.EditToleranceViewModel.ToleranceViewModel;

public class ToleranceDeviationViewModel : RefreshableVmBase, IEditToleranceViewModel
{
    private readonly IToleranceDeviationDisplayFactory _factory;
    private readonly IDisposable _listenForToleranceChanges;

    public ICheckIfToleranceChanges Factory => _factory;

    public ToleranceDeviationViewModel(IToleranceDeviationDisplayFactory factory, Action<IRefreshable> onUpdate)
    {
        _factory = factory;

        UseUpper = factory.CreateUseUpperDisplayProperty();

        Upper = factory.CreateUpperDisplayProperty();

        UseLower = factory.CreateUseLowerDisplayProperty();

        Lower = factory.CreateLowerDisplayProperty();

        SymmetricValue = factory.CreateSymmetricValueDisplayProperty();

        // The handle is kept so OnDispose can end the subscription; the callback hands this
        // instance back so the caller knows which view model to refresh.
        _listenForToleranceChanges = _factory.CreateListenerForToleranceChanges(() => onUpdate(this));
    }

    public string ToleranceLabel => _factory.GetToleranceStringInDisplayUnits();

    public bool AllowLowTolerance => _factory.AllowLowTolerance;

    [Refreshable]
    public IBoolValue UseUpper { get; }

    [Refreshable]
    public IDoubleDisplayValue Upper { get; }

    [Refreshable]
    public IBoolValue UseLower { get; }

    [Refreshable]
    public IDoubleDisplayValue Lower { get; }

    [Refreshable]
    public IDoubleDisplayValue SymmetricValue { get; }

    public override void ProcessorRefresh()
    {
        // ToleranceLabel is computed from the factory on each read, so it is announced explicitly
        // before the base refresh runs.
        RaisePropertyChanged(nameof(ToleranceLabel));
        base.ProcessorRefresh();
    }

    public bool DisplayPropertiesAreValid()
    {
        return TextEntryValueDisplayPropertiesAreValid();
    }

    protected override void OnDispose()
    {
        base.OnDispose();
        _listenForToleranceChanges.Dispose();
    }
}

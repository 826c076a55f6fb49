/*
 * Checkable menu action that shows or hides the color bar for one colorized toy's working
 * colorizer settings. IsChecked is read live from the overlay, and executing runs a toggle command
 * with the opposite of that state. ProcessorRefresh lets callers raise a change notice for
 * IsChecked after the overlay changes, because the computed property cannot notify on its own.
 */
using UI.Data.Data;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands.UserActions.ColorBar;

public class ToggleColorBarGraphicsMenuUserAction : CheckableUserAction
{
    private readonly IColorBarOverlay _colorBarOverlay;

    public ToggleColorBarGraphicsMenuUserAction(IFacade facade, IProvideValuesForColorizedOutputVm colorizedToyVm,
                                                IColorBarOverlay? colorBarOverlay = null)
        : base(facade)
    {
        // Without an injected overlay, the overlay of the main graphics pane is used.
        _colorBarOverlay = colorBarOverlay ?? Facade.MainGraphicsViewModel.GraphicsPaneViewModel.ColorBarOverlay;
        ColorizedToyVm = colorizedToyVm;
        WorkingColorizerSettingsVm = colorizedToyVm.WorkingColorizerSettingsVm;
    }

    protected override bool IsSupportedInSpcSampleContext => true;

    protected override bool IsSupportedInInspireViewer => true;

    protected override async Task OnExecute()
    {
        var toggleShowCommand = new ToggleShowColorbarCommand(Facade, [WorkingColorizerSettingsVm], !IsChecked,
                                                              _colorBarOverlay);
        await toggleShowCommand.Run();
    }

    public override bool IsChecked => _colorBarOverlay.IsColorBarVisible(WorkingColorizerSettingsVm.GetColorizableOutput());

    public IWorkingColorizerSettingsViewModel WorkingColorizerSettingsVm { get; }

    public IProvideValuesForColorizedOutputVm ColorizedToyVm { get; }

    public override string MenuTitle => Strings.ShowColorbar;

    public override int Priority => 600;

    public void ProcessorRefresh()
    {
        OnPropertyChanged(nameof(IsChecked));
    }
}

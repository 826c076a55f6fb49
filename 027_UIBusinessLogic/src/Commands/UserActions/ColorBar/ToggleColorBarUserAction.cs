/*
 * Checkable action that toggles the color bar for every colorizer settings view model found among
 * the context toy view models. It is offered and enabled only when at least one such view model
 * exists. It reads as checked only when every non-null colorizable output already shows its bar.
 * The two ShouldCreateUserAction overloads test a single toy view model or a group against a given
 * overlay, and return an action when the test passes.
 */
using UI.Data.Data;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology.Interfaces;

namespace UI.BusinessLogic.Commands.UserActions.ColorBar;

public class ToggleColorBarUserAction : CheckableUserAction
{
    private readonly IColorBarOverlay _colorBarOverlay;

    public static void AddUserActionsForContext(IFacade facade, List<IUserAction> actionList, List<ICubbyViewModel> _,
                                                List<IToyViewModel> toyVms, List<Toy> ____)
    {
        var colorizerSettingsVms = toyVms.GetAllColorizerSettingsViewModels();

        if (colorizerSettingsVms.Any())
        {
            actionList.Add(new ToggleColorBarUserAction(facade));
        }
    }

    public ToggleColorBarUserAction(IFacade facade, IColorBarOverlay? colorBarOverlay = null) : base(facade)
    {
        _colorBarOverlay = colorBarOverlay ?? Facade.MainGraphicsViewModel.GraphicsPaneViewModel.ColorBarOverlay;
    }

    protected override bool IsSupportedInSpcSampleContext => true;

    protected override bool IsSupportedInInspireViewer => true;

    protected override bool CanExecute()
    {
        var colorizerSettingsVms = ContextToyViewModels.GetAllColorizerSettingsViewModels();

        return colorizerSettingsVms.Any();
    }

    protected override async Task OnExecute()
    {
        var colorizerSettingsVms = ContextToyViewModels.GetAllColorizerSettingsViewModels();

        // Passes !IsChecked, so a mixed state, with some bars visible and some not, shows all
        // bars. Only when every bar is visible does the command hide them.
        var toggleShowCommand = new ToggleShowColorbarCommand(Facade, colorizerSettingsVms, !IsChecked, _colorBarOverlay);
        await toggleShowCommand.Run();
    }

    /// <summary>
    /// Null outputs are dropped first, and All returns true on an empty sequence. So when no output
    /// is colorizable, the item reads as checked.
    /// </summary>
    public override bool IsChecked => ContextToyViewModels
                                     .GetAllColorizerSettingsViewModels()
                                     .Select(c => c.GetColorizableOutput())
                                     .Where(c => c is not null)
                                     .All(colorizedOutput => _colorBarOverlay.IsColorBarVisible(colorizedOutput));

    public override string MenuTitle => Strings.ShowColorbar;

    public override int Priority => 600;

    public static bool ShouldCreateUserAction(IToyViewModel toyVm, IColorBarOverlay overlay, out ToggleColorBarUserAction? userAction)
    {
        userAction = null;
        // True when at least one settings view model has a non-null colorizable output.
        var result = toyVm
                    .GetAllColorizerSettingsViewModels()
                    .Any(c => c.GetColorizableOutput() is not null);

        if (result)
        {
            userAction = new ToggleColorBarUserAction(toyVm.Facade, overlay);
        }

        return result;
    }

    public static bool ShouldCreateUserAction(IEnumerable<IToyViewModel> toyVms, IColorBarOverlay overlay,
                                              out ToggleColorBarUserAction? userAction)
    {
        userAction = null;
        var toyVmList = toyVms.ToList();

        // An empty group returns false here, instead of the true that All would give on no
        // elements.
        if (!toyVmList.Any())
        {
            return false;
        }
        var result = toyVmList.All(toyVm => ShouldCreateUserAction(toyVm, overlay, out _));

        if (result)
        {
            userAction = new ToggleColorBarUserAction(toyVmList.First().Facade, overlay);
        }

        return result;
    }
}

/*
 * Adds an export menu action when any context toy view model passes ExportableThingsFactory's
 * test, and applies the same test again in CanExecute. Execution opens the export dialog over all
 * context toy view models, using the default tolerances from the application settings profile.
 */
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Models.QDAS;
using UI.BusinessLogic.ViewModels;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;
using UI.Settings;
using UI.Settings.Base;
using UI.Injection;
using UI.Interfaces.UI;
using UI.Interfaces.Managers;

namespace UI.BusinessLogic.Commands.UserActions;

public class ExportToQDASUserAction : UserAction
{
	public static void AddUserActionsForContext(IFacade facade, List<IUserAction> actionList, List<ICubbyViewModel> _,
												List<IToyViewModel> toyVms, List<Toy> ____)
	{
		// Any stops at the first exportable view model; one is enough for the action to appear.
		if (toyVms.Any(ThingIsExportable))
		{
			actionList.Add(new ExportToQDASUserAction { Facade = facade });
		}
	}

	protected override async Task OnExecute()
    {
        ExportDialog.ShowAndExport(Facade, ContextToyViewModels,
                                   OverwriteSettingsProfile<ApplicationSettings>.Instance.DefaultTolerances,
                                   out var lastSavedFileName);
    }

    protected override bool IsSupportedInSpcSampleContext => true;

    protected override bool CanExecute()
    {
        return ContextToyViewModels.Any(ThingIsExportable);
    }

    /// <summary>
    /// Shared by AddUserActionsForContext and CanExecute, so the offer check and the enable check
    /// use the same rule.
    /// </summary>
    public static bool ThingIsExportable(IToyViewModel toyVm)
    {
        return ExportableThingsFactory.IsThingExportable(toyVm);
    }

    public override string MenuTitle => Strings.Export_to_QDAS;
}

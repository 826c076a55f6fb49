/*
 * Opens the properties panel with the selected view models. It then reuses PushToCriteriaPanel
 * with forceOpen false, so criteria are loaded only into a criteria panel that already exists, and
 * that panel is never opened just for this.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UI.Interfaces.Data;
using UI.Interfaces.Managers;
using UI.Localization;

namespace UI.BusinessLogic.Commands;

public class PushToPropertiesAndCriteriaPanelUserAction : UserAction
{
	protected override bool IsSupportedInSpcSampleContext => true;

	protected override bool IsSupportedInInspireViewer => true;

	protected override async Task OnExecute()
	{
		// The selection is read once, so both panels receive the same list.
		List<IToyViewModel> contextToyViewModels = ContextToyViewModels;
		Injector.GetInstance<IWorkspaceManager>().OpenPanel(PaneType.Properties);
		Facade.PropertyPanelViewModel.LoadItems(contextToyViewModels);
		((PushToCriteriaPanelUserAction)Facade.UserActions.PushToCriteriaPanelUserAction).PushToCriteriaPanel(contextToyViewModels, forceOpen: false);
	}

	protected override bool CanExecute()
	{
		return ContextToyViewModels.Any();
	}

	public override int Priority => 10;

	public override string MenuTitle => CommandStrings.View_Properties___Criteria;
}

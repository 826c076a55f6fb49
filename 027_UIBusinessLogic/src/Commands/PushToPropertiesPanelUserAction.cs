/*
 * Opens the properties panel and loads the selected view models into it, also reachable with
 * Ctrl+P. Its Selection subscription ties the action to selection changes through
 * SubscribingUserAction.
 */
using System.Threading.Tasks;
using UI.Interfaces.Data;
using UI.Interfaces.Managers;
using UI.Localization;

namespace UI.BusinessLogic.Commands;

public class PushToPropertiesPanelUserAction : SubscribingUserAction
{
	public PushToPropertiesPanelUserAction(IFacade facade) : base(facade)
	{
	}

	protected override async Task OnExecute()
	{
		Injector.GetInstance<IWorkspaceManager>().OpenPanel(PaneType.Properties);
		Facade.PropertyPanelViewModel.LoadItems(ContextToyViewModels);
	}

	protected override bool IsSupportedInSpcSampleContext => true;

	protected override bool IsSupportedInInspireViewer => true;

	public override int Priority => 10;

	public override string MenuTitle => Strings.Properties;

	public override string IconResource => "PushToPropertiesIcon";

	public override string InputGestureText => "Ctrl+P";

	/// <summary>
	/// Same subscription as RecomputeUserAction, so both react to selection changes.
	/// </summary>
	protected override Subscriptions Subscription => Subscriptions.Selection;
}

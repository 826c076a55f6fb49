/*
 * Runs RecomputeCommand on the selected computable items, or passes null when nothing is selected.
 * CanExecute mirrors this. With no context toys, it is true if any toy view model wraps an
 * IComputable. Otherwise every selected toy must be IComputable. SelectionCanExecute reuses the
 * same check for the Selection subscription.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DryIoc;
using GARSALIA.Data.Framework;
using UI.Interfaces;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Settings;
using UI.Localization;

namespace UI.BusinessLogic.Commands;

public class RecomputeUserAction : SubscribingUserAction, IMenuUserAction
{
	public static void AddUserActionsForContext(IFacade facade, List<IUserAction> actionList, List<ICubbyViewModel> _, List<IToyViewModel> __, List<Toy> toys)
	{
		// All is true for an empty list, so the action is also offered when nothing is selected.
		if (toys.All(t => t is IComputable))
		{
			actionList.Add(new RecomputeUserAction(facade));
		}
	}

	public RecomputeUserAction(IFacade facade) : base(facade)
	{
	}

	protected override Subscriptions Subscription => Subscriptions.Selection;

	protected override async Task OnExecute()
	{
		RecomputeCommand command = new RecomputeCommand(Facade, GetComputablesForCommand());
		await command.Run();
	}

	protected override bool CanExecute()
	{
		if (ContextToys.Count == 0)
		{
			// With an empty selection, one computable toy anywhere among the view models is enough
			// to enable the action.
			return Facade.ViewModelManager.AllToyViewModels.Any(tvm => tvm.GetToy() is IComputable);
		}
		return ContextToys.All(ct => ct is IComputable);
	}

	protected override bool SelectionCanExecute()
	{
		return CanExecute();
	}

	private List<IComputable> GetComputablesForCommand()
	{
		if (!ContextToys.Any())
		{
			// Null rather than an empty list is handed to RecomputeCommand when nothing is
			// selected.
			return null;
		}
		// OfType filters again, although CanExecute has already required every context toy to be
		// IComputable.
		return ContextToys.OfType<IComputable>().ToList();
	}

	public override string MenuTitle => CommandStrings.RecomputeSelectedItemsMenuTitle;

	public override string InputGestureText => "Ctrl+Alt+Shift+R";

	protected override bool IsSupportedInSpcSampleContext => true;

	protected override bool IsSupportedInInspireViewer => true;
}

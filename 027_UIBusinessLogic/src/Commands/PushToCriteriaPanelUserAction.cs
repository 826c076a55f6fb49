/*
 * Collects criteria view models from selected items and loads them into the criteria panel.
 * TransformCandidatesForCriteriaPanel maps candidates to ICriteria: the item itself, the view
 * model of the construction it is nominal or actual for, and criteria among a folder's children.
 * PushToCriteriaPanel opens the panel and loads that set, and it is public so other actions can
 * reuse it. CanExecute uses the same mapping and is true only when it yields at least one
 * criterion.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Managers;
using UI.Localization;

namespace UI.BusinessLogic.Commands;

public class PushToCriteriaPanelUserAction : UserAction, IMenuUserAction
{
	public PushToCriteriaPanelUserAction(IFacade facade) : base(facade)
	{
	}

	public static void AddUserActionsForContext(IFacade facade, List<IUserAction> actionList, List<ICubbyViewModel> _, List<IToyViewModel> toyVms, List<Toy> __)
	{
		// All is true for an empty list, so the action is added to the menu even with no selected
		// view models. CanExecute then reports false because nothing maps to a criterion.
		if (toyVms.All(tvm => tvm is ICriteria || ((MetrologyBuildingToy)tvm.GetToy()).GetConstructionForWhichIAmTheNominalOrActual().GetViewModel(facade) is ICriteria))
		{
			actionList.Add(new PushToCriteriaPanelUserAction(facade));
		}
	}

	private HashSet<ICriteria> TransformCandidatesForCriteriaPanel(IEnumerable<IExposeToy> original)
	{
		// A HashSet drops duplicates, so a criterion reached twice is loaded once. This happens,
		// for example, when the nominal and actual of one construction are both selected.
		HashSet<ICriteria> criteria = new HashSet<ICriteria>();
		foreach (IExposeToy item in original)
		{
			if (item is ICriteria itemCriteria)
			{
				criteria.Add(itemCriteria);
				continue;
			}
			// There is no continue after this branch, so a folder item can contribute its
			// construction's criterion and also its children's. The ?. makes items without such a
			// construction contribute nothing.
			if (item.GetToy() is MetrologyBuildingToy metrologyBuildingToy && metrologyBuildingToy.GetConstructionForWhichIAmTheNominalOrActual()?.GetViewModel(Facade) is ICriteria constructionCriteria)
			{
				criteria.Add(constructionCriteria);
			}
			if (item is FolderToyViewModel folderToyViewModel)
			{
				foreach (Toy childToysAndDrillContainer in folderToyViewModel.Toy.GetChildToysAndDrillContainers())
				{
					// Children whose view model is not a criterion are skipped.
					if (Facade.ViewModelManager.ViewModelForToy(childToysAndDrillContainer) is ICriteria childCriteria)
					{
						criteria.Add(childCriteria);
					}
				}
			}
		}
		return criteria;
	}

	protected override async Task OnExecute()
	{
		PushToCriteriaPanel(ContextToyViewModels);
	}

	protected override bool IsSupportedInSpcSampleContext => true;

	protected override bool IsSupportedInInspireViewer => true;

	public void PushToCriteriaPanel(IEnumerable<IExposeToy> candidatesForLoading, bool forceOpen = true)
	{
		// With forceOpen false, the push happens only when a criteria panel view model already
		// exists. The default of true always opens the panel.
		if (Facade.CriteriaPanelViewModel == null && !forceOpen)
		{
			return;
		}
		Injector.GetInstance<IWorkspaceManager>().OpenPanel(PaneType.Criteria);
		HashSet<ICriteria> criteria = TransformCandidatesForCriteriaPanel(candidatesForLoading);
		// The ?. covers the case where no criteria panel view model exists even after opening, in
		// which case the collected criteria are not loaded anywhere.
		Facade.CriteriaPanelViewModel?.LoadCriteriaItems(criteria);
	}

	protected override bool CanExecute()
	{
		return TransformCandidatesForCriteriaPanel(ContextToyViewModels).Any();
	}

	public override string MenuTitle => Strings.Criteria;

	public override string InputGestureText => "Ctrl+K";

	public override int Priority => 20;
}

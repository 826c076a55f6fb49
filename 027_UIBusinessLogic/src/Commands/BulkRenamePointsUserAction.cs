/*
 * Offers a bulk point rename in the context menu when exactly one toy is in context and it is a
 * PointGroupToy, InputBucket or Node. Running it opens a BulkRenameViewModel on the point toys
 * found under the single context view model. Availability reuses BulkRenameCommand's check.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.ViewModels;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
	/// <summary>
	/// Bulk renames selected points or selected pointGroups
	/// </summary>
	public class BulkRenamePointsUserAction : UserAction
	{
		public static void AddUserActionsForContext(IFacade facade, List<IUserAction> actionList,
			List<ICubbyViewModel> activeCubbies, List<IToyViewModel> contextToyViewModels, List<Toy> toys)
		{
			if (toys.Count != 1) return;

			var toy = toys[0];
			if(toy is PointGroupToy or InputBucket  or Node)
				actionList.Add(new BulkRenamePointsUserAction(facade));
		}
		
		public BulkRenamePointsUserAction(IFacade facade) : base(facade)
		{
		}

		protected override async Task OnExecute()
		{
			var viewModel = new BulkRenameViewModel(Facade, new List<Toy>(GetChildPointToys()));
			viewModel.ShowAndForget();
		}

		/// <summary>
		/// Gives null unless exactly one context view model exists. BulkRenameCommand.CanExecute
		/// treats null as not executable.
		/// </summary>
		private HashSet<PointToy> GetChildPointToys()
		{
			var cubbyViewModels = ContextToyViewModels;
			if (cubbyViewModels.Count == 1)
				return cubbyViewModels.First().GetToy().GetChildToysOfTypeAndDrillContainers<PointToy>();
			return null;
		}

		protected override bool CanExecute()
		{
			return BulkRenameCommand.CanExecute(GetChildPointToys());
		}

		public override string MenuTitle
		{
			get { return CommandStrings.Rename_Points; }
		}

		public override int Priority => 185;
	}
}

/*
 * Forces the app's visuals to catch up. It demands a sweep and waits for the building change
 * queue, then refreshes the property and criteria panels. Next it queues refreshes for the view
 * models of any given toys and waits for them. Finally it updates graphics for all toy view
 * models. Each wait comes before the step that reads the results.
 */
using System;
using System.Collections.Generic;
using GARSALIA.Data.Framework;
using GARSALIA.GraphicsPanes;
using UI.BusinessLogic.Base;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
	/// <summary>
	/// Forces a refresh of the visual components of the app: Graphics pane and property panel.
	/// Use this command when things appear out of date
	/// </summary>
	public class ForceRefreshCommand : CommandBase
	{
		private readonly List<Toy> _optionalToys;
		public override Exception CanExecuteException
		{
			get { return null; }
		}

		public ForceRefreshCommand(IFacade facade, List<Toy> optionalToys = null) : base(facade)
		{
			_optionalToys = optionalToys;
		}

		public override void Do(System.Threading.CancellationToken cancelToken = default)
		{
			Facade.DemandSweep();
			Facade.WaitForBuildingChangeQueueToCatchUp();
			(Facade.PropertyPanelViewModel as IRefreshable)?.ProcessorRefresh();
			(Facade.CriteriaPanelViewModel as IRefreshable)?.ProcessorRefresh();

			// The toy list is optional, and toys without a view model are skipped.
			if (_optionalToys != null)
			{
				foreach (var toy in _optionalToys)
				{
					var viewModel = toy.GetViewModel(Facade);
					if (viewModel != null)
					{
						Facade.RequestRefresh(viewModel);
					}
				}
			}
			
			Facade.WaitForRefreshesToComplete();
			Facade.GraphicsPaneMgr.UpdateGraphicsForObjects(Facade.ViewModelManager.AllToyViewModels, GraphicsPaneUpdateLevels.UPDATELEVEL_NOT_SPECIFIED, false);
		}

		protected override bool Undoable => false;

		public override string Description
		{
			get { return Strings.ForceRefreshMenuTitle; }
			// The setter ignores assigned values, so the description stays the localized menu
			// title.
			set { }
		}
	}
}

/*
 * Backs the spreadsheet window. It lists the cubby view models whose toys expose dynamic data,
 * keeps the selected cubby's fields in AvailableDynamicDataFields, and binds picked fields to that
 * cubby's toy view model. Field lists come from DynamicDataFieldGenerator and are cached per
 * cubby. The constructor fills the cubby list and the selection before creating the cell
 * synchronizer and the UI collection manager.
 */
using GARSALIA.Core;
using System.Reactive.Concurrency;
using UI.BusinessLogic.Commands.Spreadsheet.SynchronizeTelerikCommands;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.DynamicFields;
using UI.BusinessLogic.ViewModels.Spreadsheet.ProjectSettings;
using UI.BusinessLogic.ViewModels.Spreadsheet.UiCollectionManager;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Injection;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.Spreadsheet;
using UI.Interfaces.UI;
using UI.Settings;

namespace UI.BusinessLogic.ViewModels.Spreadsheet
{
	public class SpreadsheetViewModel : ViewBoss
	{
		private ICubbyViewModel _selectedItem;
		/// <summary>
		/// Cache filled on first access to each cubby and never cleared, so fields reflect the toy
		/// as it was when first looked up.
		/// </summary>
		private readonly Dictionary<ICubbyViewModel, List<IDynamicData>> _cubbyVmDynamicDataMap = new();

		public SpreadsheetToyViewModel ToyVm { get; }
		public IAsyncObservableCollection<IDynamicData> AvailableDynamicDataFields { get; }
		public List<ICubbyViewModel> CubbyViewModelsWithData { get; }
		public DynamicFieldExpandedStateManager DynamicFieldExpandedStateManager { get; } = new();
		public DynamicCellOperationsSynchronizer CommandSynchronizer { get; }
		public DynamicCellsUiCollectionManager DynamicCellsUiCollectionManager { get; }

		public ICubbyViewModel SelectedItem
		{
			get => _selectedItem;
			set
			{
				// Reassigning the current cubby does nothing, so the field list is not rebuilt.
				if (Equals(value, _selectedItem))
				{
					return;
				}
				_selectedItem = value;
				UpdateAvailableDynamicDataFields(value);
			}
		}

		public SpreadsheetViewModel(IFacade facade, SpreadsheetToyViewModel toyVm, IScheduler scheduler) :
			base(new WindowParameters(), facade: facade)
		{
			this.ToyVm = toyVm;
			CubbyViewModelsWithData = GetCubbyVmsWithDynamicData(facade.DataNode);
			// Inserted first and after filtering, so project settings always appear at the top
			// whatever their dynamic data.
			CubbyViewModelsWithData.Insert(0, new ProjectSettingsCubbyViewModel(facade));
			AvailableDynamicDataFields = AsyncObservableCollection.Create<IDynamicData>();
			// Scans Facade.DataNode.Children directly rather than CubbyViewModelsWithData; if none
			// has fields, SelectedItem stays null.
			SetSelectedToFirstItemWithDynamicData();
			CommandSynchronizer = new DynamicCellOperationsSynchronizer(ToyVm.DynamicCells);
			DynamicCellsUiCollectionManager = new DynamicCellsUiCollectionManager(ToyVm.DynamicCells, scheduler);

		}

		private void SetSelectedToFirstItemWithDynamicData()
		{
			foreach (var cubbyVm in Facade.DataNode.Children)
			{
				if (GetFromCache(cubbyVm).Any())
				{
					SelectedItem = cubbyVm;
					return;
				}
			}
		}

		private void UpdateAvailableDynamicDataFields(ICubbyViewModel newSelected)
		{
			var fields = GetFromCache(newSelected);
			// The clear and the refill both run inside the PauseCollectionUiUpdates scope, which
			// ends only after both are done.
			using (AvailableDynamicDataFields.PauseCollectionUiUpdates)
			{
				AvailableDynamicDataFields.Clear();
				AvailableDynamicDataFields.AddRange(fields);
			}
		}

		private List<ICubbyViewModel> GetCubbyVmsWithDynamicData(ICubbyViewModel parentCubVm)
		{
			var result = new List<ICubbyViewModel>();

			foreach (var cubVm in parentCubVm.Children)
			{
				var allowAdd = false;
				foreach (var child in cubVm.Children)
				{
					// A cubby qualifies if its own toy has fields, any direct child's toy has
					// fields, or the recursion finds a qualifying cubby deeper down.
					if (DynamicDataFieldGenerator.HasAnyDynamicFields(child.ToyViewModel) || GetCubbyVmsWithDynamicData(child).Any())
					{
						allowAdd = true;
					}
				}

				if (DynamicDataFieldGenerator.HasAnyDynamicFields(cubVm.ToyViewModel))
				{
					allowAdd = true;
				}

				if (allowAdd)
				{
					result.Add(cubVm);
				}
			}

			// Spreadsheet toys are removed only here, after the checks, so they can still make
			// their parent qualify.
			result = result.Where(cubbyVm => cubbyVm.ToyViewModel is not SpreadsheetToyViewModel).ToList();
			return result;
		}

		private List<IDynamicData> GetFromCache(ICubbyViewModel newSelected)
		{
			if (_cubbyVmDynamicDataMap.TryGetValue(newSelected, out var result))
			{
				// A cache hit returns the same list instance each time.
				return result;
			}
			result = GetDynamicDataFields(newSelected.ToyViewModel);
			_cubbyVmDynamicDataMap[newSelected] = result;
			return result;
		}

		private List<IDynamicData> GetDynamicDataFields(IToyViewModel toyVm)
		{
			var reflectionDynamicData = DynamicDataFieldGenerator.RetrieveDynamicDataFields(toyVm);
			var fields = reflectionDynamicData.ToList();
			if (DynamicDataFieldGenerator.HasCriteriaDynamicDataFields(Facade, toyVm, out var criteriaGrouped))
			{
				// The criteria group, when present, is appended after all reflection-discovered
				// fields.
				fields.Add(criteriaGrouped);
			}
			return fields;
		}

		public IDynamicDataFieldWithInstance GetDynamicFieldWithInstance(IDynamicDataField dynamicDataField)
		{
			// Fields that are already bound are returned unchanged; any other field is bound to
			// the selected cubby's toy, which requires SelectedItem to be set.
			if (dynamicDataField is IDynamicDataFieldWithInstance result)
			{
				return result;
			}
			return dynamicDataField.DecorateWithToyVm(SelectedItem.ToyViewModel);
		}

		public override void Load(IGarsaliaWindow window = null)
		{
			base.Load(window);
			// Clears the workbook history after the base load.
			IoC.Current.Container.GetInstance<ISpreadsheetService>().ClearHistory(ToyVm.Workbook);
		}

		public override bool Closing()
		{
			try
			{
				// Exceptions from clearing history or unloading the synchronizer are swallowed, so
				// base.Closing always runs.
				IoC.Current.Container.GetInstance<ISpreadsheetService>().ClearHistory(ToyVm.Workbook);
				CommandSynchronizer.OnUnload();
			}
			catch
			{ }
			return base.Closing();
		}
	}
}

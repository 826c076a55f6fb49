/*
 * Builds and maintains the list of geometric characteristic options shown for the currently
 * selected checks, and the chosen entry. On construction it picks a single-type entry when all
 * checks share one type, or a "Multiple" entry when they differ. It then fills the list with the
 * check types that every check's first GDT bucket holder can accept. `ProcessorRefresh` later
 * re-syncs the selection on the dispatcher. Setting `SelectedGeomCharacteristic` drops any
 * leftover "Multiple" entry and notifies `SelectionChangedAction`.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces;
using UI.Settings;

namespace UI.BusinessLogic.Bindables.Components;

public class FeatureOptionsGDTWrapper : RefreshableVmBase
{
	#region Private Fields
	private GDTCheckWrapperItem _selectedGeomCharacteristic;
	private IAsyncObservableCollection<GDTCheckWrapperItem> _geomCharacteristicsList;
	private readonly Func<IList<GDTCheckToy>> _getCheckToys;
	#endregion

	#region Public Props

	/// <summary>
	/// The supplier delegate is invoked on every read, so each access, including those inside the
	/// lambdas below, sees whatever checks it returns at that moment.
	/// </summary>
	public IList<GDTCheckToy> CheckToys => _getCheckToys.Invoke();
	#endregion

	#region Overridden Methods

	public override void ProcessorRefresh()
	{
		base.ProcessorRefresh();
		// The sync runs on a thread-pool task that is not awaited; all list and selection changes
		// inside it are marshalled back through `Dispatcher`.
		_ = Task.Run(SetSelectedGeomCharacteristicAsync);
	}
	#endregion
	public FeatureOptionsGDTWrapper(Func<IList<GDTCheckToy>> getCheckToys)
	{
		_getCheckToys = getCheckToys;
		CreateWrapperItems();
	}
	private async Task SetSelectedGeomCharacteristicAsync()
	{
		if (GeomCharacteristicsList == null)
		{
			return;
		}
		await Dispatcher.BeginInvoke(() =>
		{
			using var _ = GeomCharacteristicsList.PauseCollectionUiUpdates;
			GDTCheckWrapperItem wrapper = null;
			// `CheckToys.FirstOrDefault()` is re-read for each element, so the test compares every
			// check's type against the current first check's type.
			if (CheckToys.All(c => c.GetType() == CheckToys.FirstOrDefault()?.GetType()))
			{
				wrapper = GeomCharacteristicsList.First(g => g.CheckToy.GetType() == CheckToys.First().GetType());
			}
			else
			{
				wrapper = new MultiGDTCheckWrapperItem(CheckToys.FirstOrDefault());

				// If there are no multi checks, and all the selected checks are not the same, show our "Multiple" option
				if (!GeomCharacteristicsList.Any(g => g is MultiGDTCheckWrapperItem))
				{
					GeomCharacteristicsList.Insert(0, wrapper);
				}
			}
			// When the selection is already a "Multiple" entry and the checks still differ, the
			// existing entry is kept rather than swapped for the new instance.
			if (_selectedGeomCharacteristic is MultiGDTCheckWrapperItem && wrapper is MultiGDTCheckWrapperItem)
			{
				return;
			}
			if (_selectedGeomCharacteristic == wrapper)
			{
				return;
			}
			// The backing field is written directly, so a refresh-driven change neither calls
			// `SelectionChangedAction` nor schedules a removal through `UsingMultiCheck`.
			_selectedGeomCharacteristic = wrapper;

			// A leftover "Multiple" entry is removed only when the new selection is a single type.
			var lastMulti = GeomCharacteristicsList.FirstOrDefault(g => g is MultiGDTCheckWrapperItem);
			if (lastMulti != null && !(wrapper is MultiGDTCheckWrapperItem))
			{
				GeomCharacteristicsList.Remove(lastMulti);
			}

			RaisePropertyChanged(nameof(GeomCharacteristicsList));
			RaisePropertyChanged(nameof(SelectedGeomCharacteristic));
		});
	}
	private void CreateWrapperItems()
	{
		GDTCheckWrapperItem currentlySelected = null;
		if (CheckToys.All(c => c.GetType() == CheckToys.FirstOrDefault()?.GetType()))
		{
			currentlySelected = new GDTCheckWrapperItem(CheckToys.FirstOrDefault());
		}
		else
		{
			currentlySelected = new MultiGDTCheckWrapperItem(CheckToys.FirstOrDefault());
		}
		// The list is still null here, so `UsingMultiCheck` returns early.
		// `SelectionChangedAction` cannot have been assigned yet during construction.
		SelectedGeomCharacteristic = currentlySelected;
		GeomCharacteristicsList = AsyncObservableCollection.Create<GDTCheckWrapperItem>();

		using (GeomCharacteristicsList.PauseCollectionUiUpdates)
		{
			GeomCharacteristicsList.Add(currentlySelected);
			// Only checks with a non-null first bucket holder take part. The first holder seeds
			// the options and the rest are used to prune them.
			var bucketsHeld = CheckToys.Select(c => c.GetFirstGDTBucketHolder()).Where(c => c != null).ToList();
			var firstBucketHolder = bucketsHeld.FirstOrDefault();
			GeomCharacteristicsList.AddRange(GetValidWrappedGDTItemsForBucket(firstBucketHolder));

			foreach (var wrappedItem in GeomCharacteristicsList.ToList())
			{
				// Example: the first holder allows types A, B and C, and the current selection is
				// A. The list starts as [A, B, C]. If a second holder allows only A and B, C is
				// removed, leaving [A, B]. The current entry is tested too and is removed when
				// another holder rejects its type.
				if (!bucketsHeld.Skip(1).All(c => GetValidWrappedGDTItemsForBucket(c, ignoreCurrentSelected: true).Any(wrapped => wrapped.CheckToy.GetType() == wrappedItem.CheckToy.GetType())))
				{
					GeomCharacteristicsList.Remove(wrappedItem);
				}
			}
		}

		List<GDTCheckWrapperItem> GetValidWrappedGDTItemsForBucket(IGDTBucket bucket, bool ignoreCurrentSelected = false)
		{
			List<GDTCheckWrapperItem> wrapped = new();
			var checksOnBucket = GeometryBehavior.ValidGdtCheckTypesForGDTBucketHolders(bucket.Yield());
			foreach (var gdtCheckType in checksOnBucket)
			{
				// A type equal to the current single selection is skipped, because that entry
				// already sits at index 0. A "Multiple" selection or `ignoreCurrentSelected`
				// admits every valid type.
				if ((currentlySelected is MultiGDTCheckWrapperItem || ignoreCurrentSelected) || (!(currentlySelected is MultiGDTCheckWrapperItem) && currentlySelected.CheckToy.GetType() != gdtCheckType))
				{
					// A fresh check instance is made by the type's parameterless constructor just
					// to carry the type for display and comparison.
					var checkToy = (GDTCheckToy)Activator.CreateInstance(gdtCheckType);
					wrapped.Add(new GDTCheckWrapperItem(checkToy));
				}
			}
			return wrapped;
		}
	}
	public GDTCheckWrapperItem SelectedGeomCharacteristic
	{
		get => _selectedGeomCharacteristic;
		set
		{
			// A null selection is rejected with an exception rather than ignored.
			if (value == null)
			{
				throw new InvalidOperationException();
			}
			if (_selectedGeomCharacteristic == value)
			{
				return;
			}
			_selectedGeomCharacteristic = value;
			// Side effects run in order: stale "Multiple" removal is scheduled, then the callback
			// fires, then the binding is notified.
			UsingMultiCheck(value);
			SelectionChanged(value);
			RaisePropertyChanged(nameof(SelectedGeomCharacteristic));
		}
	}
	private void UsingMultiCheck(GDTCheckWrapperItem value)
	{
		if (GeomCharacteristicsList == null)
		{
			return;
		}
		var noLongerMulti = GeomCharacteristicsList.FirstOrDefault(g => g is MultiGDTCheckWrapperItem);
		// Any "Multiple" entry other than the new value is removed later on the dispatcher, so
		// picking a concrete type clears it from the list.
		if (noLongerMulti != value)
		{
			_ = Dispatcher.BeginInvoke(() =>
			{
				using var _ = GeomCharacteristicsList.PauseCollectionUiUpdates;
				GeomCharacteristicsList.Remove(noLongerMulti);
			});
		}
	}
	public IAsyncObservableCollection<GDTCheckWrapperItem> GeomCharacteristicsList
	{
		get => _geomCharacteristicsList;
		set
		{
			_geomCharacteristicsList = value;
			RaisePropertyChanged(nameof(GeomCharacteristicsList));
		}
	}
	private void SelectionChanged(GDTCheckWrapperItem newItem)
	{
		SelectionChangedAction?.Invoke(newItem);
	}

	public Action<GDTCheckWrapperItem> SelectionChangedAction { get; set; }
}

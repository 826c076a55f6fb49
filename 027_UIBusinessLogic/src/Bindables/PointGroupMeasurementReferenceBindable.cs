/*
 * Shows the reference points held in a point group measurement's touchstone bucket as a selectable
 * list of point view models, and keeps that list's selection in step with the facade's selection.
 * The constructor reads the bucket once and subscribes to selection events, and disposal releases
 * that subscription. The remove command deletes the bucket child that holds a point, unless the
 * point lies under a point group; its can-execute check also sets the tooltip. The instrument is
 * found by matching the measurement's instrument against connected instruments, and
 * ProcessorRefresh re-raises the command and drive flag for bindings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Prism;
using System.Threading.Tasks;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Toys.PhysicalToys;
using UI.Interfaces.Attributes;
using UI.Interfaces.Data;
using UI.Localization;
using GARSALIA.Logging;
using GARSALIA.Core;
using UI.BusinessLogic.ViewModels.Toys;

namespace UI.BusinessLogic.Bindables
{

	public class PointGroupMeasurementReferenceBindable : RefreshableVmBase
	{
		private readonly IFacade _facade;
		private readonly PointGroupMeasurement _pointGroupMeasurement;
		private readonly IDisposable _selectionChangedToken;
		/// <summary>
		/// Read only in the constructor, so a bucket the measurement returns later is not picked up
		/// here.
		/// </summary>
		private InputBucket _touchstoneBucket;
		private CollectionValue<PointToyViewModel> _touchstonePointsDisplay;
		private string _canRemoveReferencePointTooltip;
		private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("PointGroupMeasurementReferenceBindable");
		private Func<IList<PointGroupMeasurementCycle>> _cyclesGetter;

		public string DateTimeStamp { get; }

		public PointGroupMeasurementReferenceBindable(IFacade facade, PointGroupMeasurement pointGroupMeasurement, Func<IList<PointGroupMeasurementCycle>> cycles)
		{
			_facade = facade;
			_pointGroupMeasurement = pointGroupMeasurement;
			_cyclesGetter = cycles;
			// The "g" format gives the current culture's short date and time, taken when this
			// object is built.
			DateTimeStamp = DateTime.Now.ToString("g");
			_touchstoneBucket = pointGroupMeasurement.GetTouchstoneBucket();
			_selectionChangedToken = facade.SelectionManager.Events.Register(SelectionEvents.SelectionChanged, input =>
				{
					// Events with any other payload type are ignored.
					if (!(input is FacadeSelectionPayload payload))
						return;
					if (payload.Added.Any() || payload.Removed.Any())
					{
						var addedItems = payload.Added.Select(p => p.ToyViewModel).OfType<PointToyViewModel>();
						// Additions are applied before removals, as in the main selection.
						if (addedItems.Any())
						{
							// Only points already shown in this list are selected, so selecting a
							// point elsewhere adds no foreign items.
							var toSelect = addedItems.Intersect(TouchstonePointsDisplay.Items);
							TouchstonePointsDisplay.SelectedItems.AddRange(toSelect);
						}
						if (payload.Removed.Any())
						{
							var rem = payload.Removed.Select(p => p.ToyViewModel).OfType<PointToyViewModel>();
							rem.ForEach((PointToyViewModel t) => { TouchstonePointsDisplay.SelectedItems.Remove(t); });
						}
					}
				});

		}

		protected override void OnDispose()
		{
			// Without this the handler keeps changing this list's selection after disposal.
			_selectionChangedToken.Dispose();
			base.OnDispose();
		}

		/// <summary>
		/// Built once on first access; items are rebuilt from the bucket's direct children, and
		/// editing is allowed only while the measurement is unlocked.
		/// </summary>
		[Refreshable]
		public CollectionValue<PointToyViewModel> TouchstonePointsDisplay => _touchstonePointsDisplay ?? (_touchstonePointsDisplay = new CollectionValue<PointToyViewModel>(
				() => ParseReferenceForPoints(_touchstoneBucket?.GetDirectChildToys().ToList()), () => null,
				() => !_pointGroupMeasurement.Locked, null)
			{
				// A null Items list makes the comparison false, so the list is hidden as when it
				// is empty.
				VisibilityCheck = () => _touchstonePointsDisplay.Items?.Count > 0
			});

		/// <summary>
		/// Direct point children come first, then the children of each point group, expanded one
		/// level; for example [P1, G{P2,P3}, P4] gives [P1, P4, P2, P3]. A null list gives an empty
		/// list.
		/// </summary>
		private List<PointToyViewModel> ParseReferenceForPoints(List<Toy> list)
		{
			if (list != null)
			{
				var toReturn = list.Where(e => e is PointToy).Select(e => e.GetViewModel<PointToyViewModel>(_facade)).ToList();
				toReturn.AddRange(list.OfType<PointGroupToy>().SelectMany(g => g.Children.Select(c => c.GetToy().GetViewModel<PointToyViewModel>(_facade)).ToList()));
				return toReturn;
			}

			return new List<PointToyViewModel>();
		}

		public string CanRemoveReferencePointTooltip
		{
			get => _canRemoveReferencePointTooltip;
			set
			{
				_canRemoveReferencePointTooltip = value;
				RaisePropertyChanged(nameof(CanRemoveReferencePointTooltip));
			}
		}

		private void SetCanRemoveReferencePointTooltip(bool value)
		{
			if (value)
				CanRemoveReferencePointTooltip = PropertyStrings.Click_to_delete_reference_point_;
			else
				CanRemoveReferencePointTooltip = PropertyStrings.Can_t_remove_child_of_PointGroup_;
		}

		public AsyncDelegateCommand<PointToyViewModel> OnRemoveReferencePoint
		{
			get
			{
				// A new command is built on each get, so raising the property in ProcessorRefresh
				// makes bindings fetch a command whose can-execute is evaluated again.
				return new AsyncDelegateCommand<PointToyViewModel>(
					async point =>
					{
						var references = point.Toy.WhoHoldsMe;
						// Deletes the bucket entry that refers to the point rather than the point
						// itself; if no bucket child holds it, nothing is deleted.
						var groupCube = _touchstoneBucket?.Children.FirstOrDefault(c => references.Contains(c));
						if (groupCube != null)
							await new DeleteCommand(_facade, groupCube.Yield(), DeletionMode.Default).Run();
					},
					model =>
					{
						// Removal is refused when any path to the root passes through a point
						// group; the tooltip is updated as a side effect of this check.
						bool returnVal = model != null && !model.Toy.GetAllPathsToRoot(false).SelectMany(cubList => cubList).Any(c => c.Data is PointGroupToy);
						SetCanRemoveReferencePointTooltip(returnVal);
						return returnVal;
					}
				);
			}
		}

		public async Task PointAt(PointToy pointToy)
		{
			var command = new PointInstrumentCommand(_facade, _pointGroupMeasurement.GetInstrument(), pointToy.Point);
			await command.Run();
		}

		public bool CanDriveToPoint
		{
			get
			{
				// False when the instrument is not connected or has no drive-to-point profile.
				return Instrument?.LiveInstrumentVM?.DriveToPointProfileBind != null;
			}
		}

		public InstrumentToyViewModel Instrument
		{
			get
			{
				var inst = _pointGroupMeasurement.GetInstrument();
				// Yields null if no connected instrument matches or the match is not an
				// InstrumentToyViewModel.
				return (_facade.InstManager.ConnectedInstruments.FirstOrDefault(i => i.GetToy() == inst)) as InstrumentToyViewModel;
			}
		}

		public override void ProcessorRefresh()
		{
			base.ProcessorRefresh();
			RaisePropertyChanged(nameof(OnRemoveReferencePoint));
			RaisePropertyChanged(nameof(CanDriveToPoint));
		}
	}
}

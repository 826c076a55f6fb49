/*
 * An abstract base for steps that select regions of point clouds. Each click or geometry selection
 * returns individual points; hover selection is turned off, and selection repeats with multiple
 * picks allowed. Subclasses call SetVolumeFromSelection, which turns picks into
 * CloudSelectionVolume objects. Those volumes are appended, together with SelectionInversion
 * entries added by ToggleInverted, to a per-cloud list in _selectionOperations. GetBoundaryMode
 * decides whether a volume or inversion applies only to boundary points: it returns Show when the
 * cloud, or a composite that uses it as input, is hidden with a boundary mode other than Only.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UI.BusinessLogic.Managers;
using UI.BusinessLogic.ViewModels.Toys.PhysicalToys;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Settings;
using UI.Settings.Base;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Graphics;
using GARSALIA.Data.Metrology.Physical_Toys;
using static UI.BusinessLogic.ViewModels.Toys.PhysicalToys.CloudViewModel;

namespace UI.BusinessLogic.Prompting.Steps;

public abstract class CloudPointSelectionStep : SelectionStep
{
	/// <summary>
	/// Keys are clouds or scan passes; each list keeps operations in the order they were added. A
	/// list is created only together with its first operation, so no list is ever empty.
	/// </summary>
	protected readonly Dictionary<Toy, List<SelectionOperation>> _selectionOperations;

	protected CloudPointSelectionStep(IFacade facade, Func<string> prompt) : base(facade, prompt)
	{
		_selectionOperations = new Dictionary<Toy, List<SelectionOperation>>();
	}

	public override SelectionManager.SelectionModes AllowedSelectionModes => SelectionManager.SelectionModes.CloudComponent;
	public override bool AllowMultipleSelection => true;
	protected override bool RepeatAfterSelection => true;

	public override SelectionModeFeatures MouseOverSelectionFeatures => new ()
	 {
		 Enabled = false
	 };

	public override SelectionModeFeatures MouseClickSelectionFeatures
	{
		get {
			var features = base.MouseClickSelectionFeatures;
			features.CloudSelectionReturnIndividualPoints = true;

			return features;
		}
	}

	public override SelectionModeFeatures MouseGeomSelectionFeatures
	{
		get {
			var features = base.MouseGeomSelectionFeatures;
			features.CloudSelectionReturnIndividualPoints = true;

			return features;
		}
	}

	// we want to be able to select locked clouds (so we can inspect them), but we can't select locked clouds while the SPC side panel is open (so we don't override values that haven't been committed yet).
	protected override bool IsSelectable(CloudSelection cloudSelection)
	{
		// Unlocked clouds are always selectable; locked ones only while the SPC control node is
		// inactive.
		return !cloudSelection.Cloud.Locked || !Facade.SPCManager.ControlNodeIsActive;
	}

	public void ToggleInverted()
	{
		// Repeated toggles cancel out. If an entry's last operation is an inversion with the same
		// boundary flag, it is removed; otherwise a new inversion is appended. Operations.Last()
		// is safe because no list is empty.
		foreach (var (scanPassOrCloud, operations) in _selectionOperations)
		{
			var showBoundary = GetBoundaryMode(scanPassOrCloud) == BoundaryRenderMode.Only;
			var lastOp = operations.Last() as SelectionInversion;
			if (lastOp != null && lastOp.ShowingBoundariesOnly == showBoundary)
				operations.RemoveAt(operations.Count - 1);
			else
				operations.Add(new SelectionInversion(showBoundary));
		}
	}

	private BoundaryRenderMode GetBoundaryMode(Toy scanPassOrCloud)
	{
		// Starts as Only and switches to Show in two cases: when the cloud's own view model is
		// hidden with a non-Only boundary mode, or when any CloudWithInputs whose nested inputs
		// contain it is. For example, a scan pass feeding a hidden composite whose mode is Show
		// yields Show.
		var boundaryModeToUse = BoundaryRenderMode.Only;
		if (scanPassOrCloud is Cloud cloud)
		{
			var vm = (CloudViewModel) Facade.ViewModelManager.ViewModelForToy(cloud);
			if (vm is { VisibilityState: VisibilityState.Hidden } && vm.BoundaryMode != BoundaryRenderMode.Only)
				return BoundaryRenderMode.Show;
		}

		// Every CloudWithInputs under the data node is scanned, and the first match stops the
		// loop.
		foreach (var otherCloud in Facade.Building.DataNode.GetDescendentToysOfType<CloudWithInputs>())
		{
			if (otherCloud.GetInputCloudsAndScanPassesNested().Contains(scanPassOrCloud))
			{
				var otherVm = (CloudWithInputsViewModel) Facade.ViewModelManager.ViewModelForToy(otherCloud);
				if (otherVm is { VisibilityState: VisibilityState.Hidden } && otherVm.BoundaryMode != BoundaryRenderMode.Only)
				{
					boundaryModeToUse = BoundaryRenderMode.Show;
					break;
				}
			}
		}

		return boundaryModeToUse;
	}

	protected void SetVolumeFromSelection(List<object> selectedObjects, bool isAdditive)
	{
		// A non-additive selection removes from existing volumes, so with no operations there is
		// nothing to remove and the call returns before the null check.
		if (!isAdditive && _selectionOperations.Count == 0)
			return;

		if (selectedObjects == null)
		{
			// A null selection discards every stored operation.
			_selectionOperations.Clear();
			return;
		}

		var cameraDirection = TargetedGraphicsPaneViewModel.GraphicsPane.GetCameraState()
		                                                   .GetCameraTransform()
		                                                   .GetXAxis();

		// When view-direction filtering is off, a threshold of 0 is passed instead of the settings
		// value.
		var angleThreshold = UI.Settings.Base.OverwriteSettingsProfile<ApplicationSettings>.Instance.FilterSelectionBasedOnViewDirection
			                     ? UI.Settings.Base.OverwriteSettingsProfile<ApplicationSettings>.Instance.SelectionAngleFilterThreshold
			                     : 0;

		var newVolumesToShareAmongInputClouds = new Dictionary<Toy, CloudSelectionVolume>();

		foreach (var selectedObject in selectedObjects.Cast<CloudSelection>())
		{
			// A NaN x coordinate marks a pick with no hit point, and that pick is skipped.
			if (double.IsNaN(selectedObject.SelectedPoint.x))
				continue;

			if (selectedObject.SelectionRaysInWorld.Count == 1)
				selectedObject.SelectionRaysInWorld[0]
					.startPoint = selectedObject.SelectedPoint;

			var hitCloud = selectedObject.Cloud;
			var boundaryModeToUse = GetBoundaryMode(hitCloud);

			CloudSelectionVolume sharedNewVolume = null;
			// A pick on a composite is applied to its upstream inputs, obtained with
			// includeThisAndUpstreamCloudsWithInputs false; any other cloud receives the volume
			// itself.
			var cloudsToApplyTo = hitCloud is CloudWithInputs hitAsComposite
				                      ? hitAsComposite.GetUpstreamInputs(includeThisAndUpstreamCloudsWithInputs: false)
				                      : [hitCloud];

			foreach (var targetCloud in cloudsToApplyTo)
			{
				// The volume is built once per pick, only when there is at least one target, and
				// uses the hit cloud's boundary mode for every target. Each target gets its own
				// clone, so the stored volumes are separate objects.
				sharedNewVolume ??= CloudSelectionVolume.MakeWorldSelectionVolumeFromBoundingRays(
					                      cameraDirection, angleThreshold, isAdditive, 
					                      selectedObject.SelectionRaysInWorld,
					                      boundaryModeToUse == BoundaryRenderMode.Only);
				// The indexer overwrites, so if two picks in one call reach the same cloud, only
				// the later volume for that cloud is kept.
				newVolumesToShareAmongInputClouds[targetCloud] = (CloudSelectionVolume) sharedNewVolume.Clone();
			}
		}

		// Only after all picks are processed is each new volume appended to its cloud's list,
		// creating the list on first use.
		foreach (var (cloud, newVolumeToShare) in newVolumesToShareAmongInputClouds)
		{
			if (!_selectionOperations.TryGetValue(cloud, out var operations))
			{
				operations = [];
				_selectionOperations.Add(cloud, operations);
			}

			operations.Add(newVolumeToShare);
		}
	}
}

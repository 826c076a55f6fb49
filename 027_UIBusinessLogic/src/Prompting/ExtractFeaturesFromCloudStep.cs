/*
 * A repeating selection step that extracts geometry from picked cloud points, in a mode read from
 * a delegate. Before the first click the prompt depends on the mode; after it, a generic continue
 * prompt is shown. Additive intermediate selections decide the first-click state: a single point
 * in a mode other than circle, line, round slot or square slot from cloud requests an immediate
 * end, while any other case clears _firstClick. On final selection ExtractGeometryFromCloudCommand
 * runs with that flag, and the actual geometries it creates are kept out of ghosting.
 */
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Physical_Toys;
using GARSALIA.Graphics;
using System;
using System.Collections.Generic;
using System.Linq;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Managers;
using UI.BusinessLogic.Prompting.Steps;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Localization;
using GARSALIA.Data.Framework;

namespace UI.BusinessLogic.Prompting;

public class ExtractFeaturesFromCloudStep : SelectionStep
{
	private readonly Func<ExtractGeometryFromCloudCommand.ExtractionMode> _extractionModeFunc;
	/// <summary>
	/// Starts true and is cleared only in OnIntermediateSelection. It is never set back, but copies
	/// start with true because they are built through the constructor.
	/// </summary>
	private bool _firstClick = true;

	/// <summary>
	/// The prompt delegate passes beforeAnyClicks as true, so the initial prompt is chosen by mode.
	/// The mode delegate is read again each time the prompt is fetched.
	/// </summary>
	public ExtractFeaturesFromCloudStep(IFacade facade, Func<ExtractGeometryFromCloudCommand.ExtractionMode> extractionModeFunc) : base(facade, () =>
		GetPromptTextBasedOnExtractionMode(extractionModeFunc, true))
	{
		_extractionModeFunc = extractionModeFunc;
	}

	protected override IPromptStep OnMakeCopy()
	{
		return new ExtractFeaturesFromCloudStep(Facade, _extractionModeFunc);
	}

	/// <summary>
	/// Point-feature mode allows only a single selection; every other mode allows several.
	/// </summary>
	public override bool AllowMultipleSelection => _extractionModeFunc() != ExtractGeometryFromCloudCommand.ExtractionMode.PointFeatureFromCloud;

	public override SelectionManager.SelectionModes AllowedSelectionModes => 
		SelectionManager.SelectionModes.CloudComponent;

	public override SelectionModeFeatures MouseOverSelectionFeatures
	{
		get
		{
			// Hover selection is turned off completely in this step.
			return new SelectionModeFeatures { Enabled = false };
		}
	}

	public override SelectionModeFeatures MouseClickSelectionFeatures
	{
		get
		{
			var v = base.MouseClickSelectionFeatures;
			v.CloudSelectionReturnIndividualPoints = true;
			return v;
		}
	}

	public override SelectionModeFeatures MouseGeomSelectionFeatures
	{
		get
		{
			var v = base.MouseGeomSelectionFeatures;
			v.CloudSelectionReturnIndividualPoints = true;
			return v;
		}
	}

	public override bool IsToyValidForComponentSelection(Toy toy)
	{
		if (!base.IsToyValidForComponentSelection(toy))
		{
			return false;
		}
		// Besides the base checks, only clouds without the Volume metadata flag qualify.
		return toy is Cloud c && !c.Metadata.HasFlag(CloudMetadata.Volume);	// Volumes can't be used to extract features
	}

	protected override bool IsSelectable(CloudSelection cloudSelection)
	{
		return true;
	}

	protected override bool RepeatAfterSelection => true;

	public override void OnIntermediateSelection(List<object> selectedObjects, SelectionSource source,
		bool isAdditive)
	{
		// Non-additive intermediate selections are ignored and leave _firstClick unchanged.
		if (!isAdditive)
		{
			return;
		}
		var mode = _extractionModeFunc();
		// Assumes at least one object and that the first is a CloudSelection; any other type
		// throws InvalidCastException.
		var cselection = (CloudSelection) selectedObjects[0];
		if (_firstClick)
		{
			// Example: in Plane mode, a first pick of one point requests the step end and
			// _firstClick stays true. In CircleFromCloud mode, or with two or more points,
			// _firstClick becomes false and the continue prompt appears.
			if (cselection.SelectedPointsInCloudFrame.Count == 1 && mode != ExtractGeometryFromCloudCommand.ExtractionMode.CircleFromCloud
				&& mode != ExtractGeometryFromCloudCommand.ExtractionMode.LineFromCloud
				&& mode != ExtractGeometryFromCloudCommand.ExtractionMode.RoundSlotFromCloud
				&& mode!= ExtractGeometryFromCloudCommand.ExtractionMode.SquareSlotFromCloud)
			{
				Facade.PromptingManager.RequestPromptStepEnd();
			}
			else
			{
				_firstClick = false;
				UpdateCursor(GetPromptTextBasedOnExtractionMode(_extractionModeFunc, false));
			}
		}
	}
	
	protected override IEnumerable<IPromptStep> OnSelected(List<object> selectedObjects, SelectionSource selectionSource)
	{
		var cSelections = selectedObjects.Cast<CloudSelection>().ToList();
		// Every object must be a CloudSelection, or Cast throws. _firstClick is still true only if
		// no additive intermediate selection cleared it.
		var cmd = new ExtractGeometryFromCloudCommand(Facade, cSelections, _extractionModeFunc(), _firstClick);
		// A custom name is set only when the projection plane selector has next-feature naming
		// enabled.
		if (Facade.ProjectionPlaneSelector.DataContext.NextFeatureNameControlIsEnabled)
		{
			cmd.CustomName = Facade.ProjectionPlaneSelector.DataContext.GetNextUniqueFeatureName();
		}
		cmd.Run().Wait();
		// Only new cubbies whose data is a GeometryConstruction contribute, each through its
		// actual geometry.
		ToysToExcludeFromGhosting.AddRange(cmd.NewCubbiesCreated.Select(c => c.Data).OfType<GeometryConstruction>().Select(gc => gc.GetActual()));
		return null;
	}

	private static string GetPromptTextBasedOnExtractionMode(Func<ExtractGeometryFromCloudCommand.ExtractionMode> extractionModeFunc,
		bool beforeAnyClicks)
	{
		// After the first click, every mode shares the same continue prompt.
		if (!beforeAnyClicks)
		{
			return PromptingStrings.ContinueSelectingSeedFitPointsPrompt;
		}

		switch (extractionModeFunc())
		{
			case ExtractGeometryFromCloudCommand.ExtractionMode.Plane:
				return PromptingStrings.ExtractPlaneInitialPrompt;
			case ExtractGeometryFromCloudCommand.ExtractionMode.Cylinder:
				return PromptingStrings.ExtractCylinderInitialPrompt;
			case ExtractGeometryFromCloudCommand.ExtractionMode.Sphere:
				return PromptingStrings.ExtractSphereInitialPrompt;
			case ExtractGeometryFromCloudCommand.ExtractionMode.CircleFromCylinder:
				return PromptingStrings.ExtractCircleFromCylinderInitialPrompt;
			case ExtractGeometryFromCloudCommand.ExtractionMode.CircleFromPlane:
				return PromptingStrings.ExtractCircleFromPlaneInitialPrompt;
			case ExtractGeometryFromCloudCommand.ExtractionMode.CirclesFromPlane:
				return PromptingStrings.ExtractCirclesFromPlaneInitialPrompt;
			case ExtractGeometryFromCloudCommand.ExtractionMode.RoundSlotFromPlane:
				return PromptingStrings.ExtractRoundSlotFromPlanePrompt;
			case ExtractGeometryFromCloudCommand.ExtractionMode.SquareSlotFromPlane:
				return PromptingStrings.ExtractSquareSlotFromPlanePrompt;
			case ExtractGeometryFromCloudCommand.ExtractionMode.PointFeatureFromCloud:
				return PromptingStrings.ExtractPointFromCloudPrompt;
			case ExtractGeometryFromCloudCommand.ExtractionMode.CircleFromCloud:
				return PromptingStrings.ExtractCircleFromCloudPrompt;
			case ExtractGeometryFromCloudCommand.ExtractionMode.LineFromCloud:
				return PromptingStrings.ExtractLineFromCloudPrompt;
			case ExtractGeometryFromCloudCommand.ExtractionMode.RoundSlotFromCloud:
				return PromptingStrings.ExtractRoundSlotFromCloudPrompt;
			case ExtractGeometryFromCloudCommand.ExtractionMode.SquareSlotFromCloud:
				return PromptingStrings.ExtractSquareSlotFromCloudPrompt;
			// Modes without a case here, including any added later, show an empty prompt.
			default:
				return string.Empty;
		}
	}
}

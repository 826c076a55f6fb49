/*
 * Lets the user pick one or more objects to act as triggers for the measurement trigger toy in the
 * holder. It then copies the holders of the picked toys into that toy's triggers bucket.
 * MeasurementTriggerToy.CanBeATrigger decides selectability. Ambiguity resolution offers
 * construction outputs and mesh makers with their meshes, the same way in basic and advanced
 * prompting.
 */
using GARSALIA.Data.Metrology.Instruments;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Managers;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Localization;
using GARSALIA.Data.Metrology;
using GARSALIA.Graphics;
using System;
using System.Collections.Generic;
using System.Linq;

namespace UI.BusinessLogic.Prompting.Steps;

public class SelectTriggersForMeasurementTriggerStep : SelectionStep
{
	private readonly ToyHolder<MeasurementTriggerToy> _triggerHolder;

	public SelectTriggersForMeasurementTriggerStep(IFacade facade, ToyHolder<MeasurementTriggerToy> holder)
		: base(facade, () => PromptingStrings.SelectProjectableObjectsToServeAsTriggers)
	{
		_triggerHolder = holder;
	}

	protected override IPromptStep OnMakeCopy() => new SelectTriggersForMeasurementTriggerStep(Facade, _triggerHolder);
	public override SelectionManager.SelectionModes AllowedSelectionModes => SelectionManager.SelectionModes.Object;
	public override bool AllowMultipleSelection => true;
	protected override AmbiguityResolutionBehavior BasicPromptingBehaviors => AmbiguityResolutionBehavior.ProvideConstructionOutputsOnlyAsOptions | AmbiguityResolutionBehavior.ProvideMeshMakerAndMeshAsOptions;
	protected override AmbiguityResolutionBehavior AdvancedPromptingBehaviors => BasicPromptingBehaviors;

	public override SelectionModeFeatures MouseOverSelectionFeatures
	{
		get
		{
			var p = base.MouseOverSelectionFeatures;
			// Changing the copy returned by the base getter leaves the base features unchanged for
			// other steps.
			p.PointSelection = false;	// tough to debug when we map to a subentity vertex in certain scenarios with a Cloud
			return p;
		}
	}

	/// <summary>
	/// Click and geometry selection reuse the hover features, so point selection is off in all
	/// three modes.
	/// </summary>
	public override SelectionModeFeatures MouseClickSelectionFeatures => MouseOverSelectionFeatures;
	public override SelectionModeFeatures MouseGeomSelectionFeatures => MouseOverSelectionFeatures;

	protected override bool IsSelectable(GARSALIA.Data.Framework.Toy toy) => MeasurementTriggerToy.CanBeATrigger(toy);

	protected override IEnumerable<IPromptStep> OnSelected(List<object> selectedObjects, SelectionSource selectionSource)
	{
		var toyVms = selectedObjects.Cast<IToyViewModel>();
		// The holder must already contain a toy when the selection arrives, because its triggers
		// bucket is read here.
		var triggersBucket = _triggerHolder.Toy.GetTriggersBucket();
		// Each toy's first holder is copied rather than the toy itself, so the picked objects
		// remain where they are in the model.
		var cmd = new CopyCommand(Facade, toyVms.Select(tvm => tvm.GetToy().GetFirstHolderOfMe()), triggersBucket);
		cmd.Run().Wait();
		return null;
	}
}

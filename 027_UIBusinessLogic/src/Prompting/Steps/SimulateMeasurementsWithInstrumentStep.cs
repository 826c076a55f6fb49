/*
 * Simulates measurements of a chosen target with an instrument. OnBegin takes the settings view
 * model from the supplied factory. If the factory returns null, it shows a new settings dialog,
 * ends the step on cancel, and caches the dialog for later copies. It then copies the settings
 * into fields. Valid targets are whole CAD toys, geometry constructions with a valid nominal, and
 * CAD surface or facet components. Each selection runs a SimulateMeasurementsCommand with the
 * stored settings, and the step repeats after every selection.
 */
using GARSALIA.Core;
using GARSALIA.CAD;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Commands.Instruments;
using UI.BusinessLogic.Managers;
using UI.BusinessLogic.ViewModels.Dialogs;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Data;
using UI.Interfaces.Dialogs;
using UI.Interfaces.Prompting;
using UI.Interfaces.UI;
using UI.Localization;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Physical_Toys;
using GARSALIA.Graphics;
using System;
using System.Collections.Generic;
using System.Linq;

namespace UI.BusinessLogic.Prompting.Steps;

public class SimulateMeasurementsWithInstrumentStep : SelectionStep
{
	private readonly Func<Instrument> _inst;
	/// <summary>
	/// Not readonly because OnBegin replaces it with a delegate that returns the dialog just shown;
	/// OnMakeCopy passes it on, so repeated steps reuse those settings.
	/// </summary>
	private Func<SimulateMeasurementSettingsViewModel> _simVm;
	/// <summary>
	/// These fields are filled in OnBegin and passed unchanged to every command this step runs.
	/// </summary>
	private GARSALIA.Core.Interfaces.SimulationType _dlgSimulationType;
	private double _dlgMeasurementSpacing;
	private double _dlgNoiseMagnitude;
	private double _dlgPlanarOffset;
    private double _dlgRadialOffset;

    public SimulateMeasurementsWithInstrumentStep(IFacade facade, Func<Instrument> inst, Func<SimulateMeasurementSettingsViewModel> vm)
        : base(facade, () => CommandStrings.Simulated_Measurements_Select_Target_to_Measure)
	{
		_inst = inst;
		_simVm = vm;
	}

	protected override IPromptStep OnMakeCopy() => new SimulateMeasurementsWithInstrumentStep(Facade, _inst, _simVm);

	public override SelectionManager.SelectionModes AllowedSelectionModes => SelectionManager.SelectionModes.Object | SelectionManager.SelectionModes.CADComponent;

	public override SelectionModeFeatures MouseOverSelectionFeatures
	{
		get
		{
			var p = base.MouseOverSelectionFeatures;
			p.GeomExtract = true;
			p.GeomExtractSlotSearch = true;
			return p;
		}
	}

	public override SelectionModeFeatures MouseClickSelectionFeatures
	{
		get
		{
			var p = base.MouseClickSelectionFeatures;
			p.GeomExtract = true;
			p.GeomExtractSlotSearch = true;
			return p;
		}
	}

	protected override AmbiguityResolutionBehavior BasicPromptingBehaviors => AmbiguityResolutionBehavior.None;
	protected override AmbiguityResolutionBehavior AdvancedPromptingBehaviors => AmbiguityResolutionBehavior.None;

	protected override bool RepeatAfterSelection => true;

	protected override void OnBegin()
	{
		var simVm = _simVm();
		if (simVm == null)
		{
			// Enter and Escape are disabled while the modal dialog is open and re-enabled
			// afterwards, whatever the dialog result.
			KeyboardShortcuts.ApplicationShortcuts.SetShortcutEnabled(false, Key.Enter, ModifierKeys.None, true, false);
			KeyboardShortcuts.ApplicationShortcuts.SetShortcutEnabled(false, Key.Escape, ModifierKeys.None, false, false);

			simVm = new SimulateMeasurementSettingsViewModel(Facade);
			simVm.Show().Wait();

			KeyboardShortcuts.ApplicationShortcuts.SetShortcutEnabled(true, Key.Enter, ModifierKeys.None, true, false);
			KeyboardShortcuts.ApplicationShortcuts.SetShortcutEnabled(true, Key.Escape, ModifierKeys.None, false, false);
			if (simVm.DialogResult == DialogButton.Cancel)
			{
				// On cancel, the step asks the prompting manager to end and returns before
				// caching, so _simVm still returns null.
				Facade.PromptingManager.RequestPromptStepEnd();
				return;
			}
			_simVm = () => simVm;
		}

		// Any result other than Ok gives Perfect with double.MaxValue spacing, noise and offsets;
		// this includes a Cancel on a view model that the factory supplied, since that path is not
		// checked.
		_dlgSimulationType = simVm.DialogResult == DialogButton.Ok ? simVm.SimulationType.BuildingValue : GARSALIA.Core.Interfaces.SimulationType.Perfect;
		_dlgMeasurementSpacing = simVm.DialogResult == DialogButton.Ok ? simVm.MeasurementSpacing.BuildingValue : double.MaxValue;
		_dlgNoiseMagnitude = simVm.DialogResult == DialogButton.Ok ? simVm.NoiseMagnitude.BuildingValue : double.MaxValue;
		_dlgPlanarOffset = simVm.DialogResult == DialogButton.Ok ? simVm.PlanarOffset.BuildingValue : double.MaxValue;
		_dlgRadialOffset = simVm.DialogResult == DialogButton.Ok ? simVm.RadialOffset.BuildingValue : double.MaxValue;
	}

	protected override bool IsSelectable(GARSALIA.Data.Framework.Toy toy)
	{
		// CAD toys are accepted before the mesh and cloud check below.
		if (toy is CADToy)
		{
			return true;	// cad toys are always possible
		}
		if (toy is Cloud or MeshToy)
		{
			return false;	// mesh toys do NOT represent simulation targets
		}
		// The construction needs a non-null nominal whose Valid is true; any other toy falls
		// through to false.
		if (toy is GeometryConstruction gc && gc.GetNominal() is not null && gc.GetNominal().Valid)
		{
			return true;	// all other cases... must be a construction that CAN report a nominal feature
		}
		return false;
	}

	protected override bool IsSelectable(CadComponentSelection cadSelection)
	{
		// Only surface and facet sub-entities can be picked; every other entity type of a CAD
		// component is refused.
		return cadSelection.ComponentInfo.SubEntity.Entity.TypeOfEntity == CADModelEntity.EntityType.Surface || cadSelection.ComponentInfo.SubEntity.Entity.TypeOfEntity == CADModelEntity.EntityType.Facet;
	}

	protected override IEnumerable<IPromptStep> OnSelected(List<object> selectedObjects, SelectionSource selectionSource)
	{
        // The branches are tried in order: a geometry construction, then a whole CAD toy, then a
        // CAD component selection.
        if (selectedObjects[0] is IToyViewModel vm && vm.GetToy() is GeometryConstruction toy)
		{
			var cmd = new SimulateMeasurementsCommand(Facade, _inst(), toy, _dlgSimulationType, _dlgMeasurementSpacing, _dlgNoiseMagnitude, _dlgPlanarOffset, _dlgRadialOffset);
			cmd.Run().Wait();
		}
		else if (selectedObjects[0] is IToyViewModel cadToyVm && cadToyVm.GetToy() is CADToy wholeCadToy)
		{
			var cmd = new SimulateMeasurementsCommand(Facade, _inst(), wholeCadToy, _dlgSimulationType, _dlgMeasurementSpacing, _dlgNoiseMagnitude, _dlgPlanarOffset, _dlgRadialOffset);
			cmd.Run().Wait();
		}
		else if (selectedObjects.Cast<CadComponentSelection>().FirstOrDefault() is CadComponentSelection cadSelection)
		{
			var cadToy = cadSelection.Toy;
			var cadFaceEntityPath = cadSelection.ComponentInfo.SubEntity.Entity.EntityPath;
			// The component's toy is cast to CADToy, and its single entity path is wrapped in a
			// one-item list as CadFacePaths.
			var cmd = new SimulateMeasurementsCommand(Facade, _inst(), (CADToy)cadToy, _dlgSimulationType, _dlgMeasurementSpacing, _dlgNoiseMagnitude, _dlgPlanarOffset, _dlgRadialOffset) { CadFacePaths = cadFaceEntityPath.YieldList() };
			cmd.Run().Wait();
		}

		return null;
	}
}

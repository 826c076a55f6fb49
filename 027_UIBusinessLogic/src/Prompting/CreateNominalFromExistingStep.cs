using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Physical_Toys;
using System;
using System.Collections.Generic;
using System.Linq;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Managers;
using UI.BusinessLogic.Prompting.Steps;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Localization;

namespace UI.BusinessLogic.Prompting;

/// <summary>
/// Selection step that sets an existing physical feature as the nominal of the given constructions.
/// </summary>
public class CreateNominalFromExistingStep : SelectionStep
{
	private readonly IEnumerable<Construction> _constructions;

	public CreateNominalFromExistingStep(IFacade facade, IEnumerable<Construction> parents) : base(facade, () => 
		string.Format(PromptingStrings.Choose_an_existing_feature_to_set_as_the_nominal__ESC_to_cancel__))
	{
		_constructions = parents;
	}

	protected override IPromptStep OnMakeCopy()
	{
		return new CreateNominalFromExistingStep(Facade, _constructions);
	}
	
	public override SelectionManager.SelectionModes AllowedSelectionModes => SelectionManager.SelectionModes.Object;

	/// <summary>
	/// Both prompting modes offer only construction outputs when a pick is ambiguous.
	/// </summary>
	protected override AmbiguityResolutionBehavior BasicPromptingBehaviors => AmbiguityResolutionBehavior.ProvideConstructionOutputsOnlyAsOptions;

	protected override AmbiguityResolutionBehavior AdvancedPromptingBehaviors => AmbiguityResolutionBehavior.ProvideConstructionOutputsOnlyAsOptions;
	
	protected override bool IsSelectable(Toy toy)
	{
		// If it's a physical toy, and NOT already being used as a nominal for an existing feature,
		// then it can be set as the nominal of another feature.
		var pt = toy as PhysicalToy;
		if (pt == null)
		{
			return false;
		}
		if (toy is CADToy	// CAD isn't a valid source for feature creation
			    || toy is Cloud	// Clouds are never nominals
		    || toy is MeshToy)	// Mesh toys never become nominals
		{
			return false;
		}
		// A toy already serving any of these constructions as actual, nominal or computed nominal
		// is rejected, so a construction never becomes its own nominal.
		return !_constructions.Any(con => con.GetActualPhysicalToy() == toy || con.GetNominal() == toy || con.GetComputedNominal() == toy);
	}

	protected override IEnumerable<IPromptStep> OnSelected(List<object> selectedObjects,
		SelectionSource selectionSource)
	{
		// Only the first selection is used, and it must be a toy view model holding a physical toy
		// or the cast throws.
		var selectedToy = (PhysicalToy)((IToyViewModel) selectedObjects[0]).GetToy();
		var cmd = new SetNominalCommand(Facade, _constructions, selectedToy);
		cmd.Run().Wait();
		return null;
	}
}

/*
 * Runs a repeating prompt in which each picked plane is copied into the section-plane input bucket
 * of a cross-section analysis. The analysis is supplied as a function and evaluated on every check
 * and selection. Planes already present in that bucket, directly or as a counterpart or candidate,
 * cannot be selected again.
 */
using System;
using System.Collections.Generic;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Managers;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Localization;
using GARSALIA.Data.Framework;


namespace UI.BusinessLogic.Prompting {
  public class AddPlanesToCrossSectionStep : SelectionStep {
    private readonly Func<CrossSectionAnalysis> _crossSection;

    public AddPlanesToCrossSectionStep(IFacade facade, Func<CrossSectionAnalysis> crossSection)
      : base(facade, () => PromptingStrings.Select_Plane_to_Create_New_Cross_Section_Cut) {
      _crossSection = crossSection;
    }

    protected override IPromptStep OnMakeCopy() {
      return new AddPlanesToCrossSectionStep(Facade, _crossSection);
    }

    /// <summary>
    /// Basic and advanced modes both offer only construction outputs as options.
    /// </summary>
    protected override AmbiguityResolutionBehavior AdvancedPromptingBehaviors => AmbiguityResolutionBehavior.ProvideConstructionOutputsOnlyAsOptions;

    protected override AmbiguityResolutionBehavior BasicPromptingBehaviors => AmbiguityResolutionBehavior.ProvideConstructionOutputsOnlyAsOptions;

    protected override bool RepeatAfterSelection => true;

    public override SelectionManager.SelectionModes AllowedSelectionModes => SelectionManager.SelectionModes.Object;

    protected override bool IsSelectable(Toy toy) {
      if (!(toy is PlaneToy))
        return false;

      return !AmbiguityResolver.IsCounterpartOrCandidateAlreadyInBuckets(_crossSection().GetSectionPlaneInputBucket().Yield(), toy);
    }

    protected override IEnumerable<IPromptStep> OnSelected(List<object> selectedObjects, SelectionSource selectionSource) {
      // The copy takes the holder of the first selected toy, not the toy itself, and waits for
      // completion before returning.
      var selectedToyCubby = ((IToyViewModel)selectedObjects[0]).GetToy().GetFirstHolderOfMe();
      var cmd = new CopyCommand(Facade, selectedToyCubby.Yield(), _crossSection().GetSectionPlaneInputBucket());
      cmd.Run().Wait();

      return null;
    }
  }
}

/*
 * Runs a repeating prompt that copies picked points, point groups, spheres or input buckets into
 * the touchstone bucket of a point-group measurement supplied as a function. Selectability rejects
 * other kinds, the measurement's own cycle and touchstone buckets, and toys already present there
 * as a counterpart or candidate. Each selection copies the toy's holder into the touchstone bucket
 * and waits for the copy.
 */
using System;
using System.Collections.Generic;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Managers;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Localization;

namespace UI.BusinessLogic.Prompting {
  public class AddTouchstoneInputsStep : SelectionStep {

    private readonly Func<PointGroupMeasurement> _ptGroupMeasurementFunc;

    public AddTouchstoneInputsStep(IFacade facade, Func<PointGroupMeasurement> ptGroupMeasurementFunc) : base(facade, () => PromptingStrings.SelectDriftCheckReferencesPrompt) {
      _ptGroupMeasurementFunc = ptGroupMeasurementFunc;
    }

    protected override IPromptStep OnMakeCopy() {
      return new AddTouchstoneInputsStep(Facade, _ptGroupMeasurementFunc);
    }
    public override SelectionManager.SelectionModes AllowedSelectionModes => SelectionManager.SelectionModes.Object;

    /// <summary>
    /// Basic and advanced modes share one set of options: construction outputs only, plus point
    /// groups and their points.
    /// </summary>
    protected override AmbiguityResolutionBehavior BasicPromptingBehaviors => (AmbiguityResolutionBehavior.ProvideConstructionOutputsOnlyAsOptions | AmbiguityResolutionBehavior.ProvidePointGroupAndPointsAsOptions);

    protected override AmbiguityResolutionBehavior AdvancedPromptingBehaviors => (AmbiguityResolutionBehavior.ProvideConstructionOutputsOnlyAsOptions | AmbiguityResolutionBehavior.ProvidePointGroupAndPointsAsOptions);

    protected override bool RepeatAfterSelection => true;

    protected override bool IsSelectable(Toy toy) {
      if (!IsValidTouchstoneInput(toy))
        return false;

      // Evaluated per call, so the check follows whichever measurement the function currently
      // returns.
      var pgm = _ptGroupMeasurementFunc();
      if (toy == pgm.GetCycleBucket() || toy == pgm.GetTouchstoneBucket()) //The two input buckets in a ptGroupMeasurement can't be a part of themselves
        return false;

      if (AmbiguityResolver.IsCounterpartOrCandidateAlreadyInBuckets(pgm.GetTouchstoneBucket().Yield(), toy))
        return false;

      return true;
    }

    /// <summary>
    /// Checks only the toy's kind; the bucket and duplicate rules are applied in IsSelectable.
    /// </summary>
    public static bool IsValidTouchstoneInput(Toy toy) {
      return (toy is PointToy || toy is PointGroupToy || toy is SphereToy || toy is InputBucket);
    }

    protected override IEnumerable<IPromptStep> OnSelected(List<object> selectedObjects, SelectionSource selectionSource) {
      var selectedToyCubby = ((IToyViewModel)selectedObjects[0]).GetToy().GetFirstHolderOfMe();
      // A toy with no holder is skipped and nothing is copied.
      if (selectedToyCubby != null) {
        var cmd = new CopyCommand(Facade, selectedToyCubby.Yield(), _ptGroupMeasurementFunc().GetTouchstoneBucket());
        cmd.Run().Wait();
      }
      return null;
    }
  }
}

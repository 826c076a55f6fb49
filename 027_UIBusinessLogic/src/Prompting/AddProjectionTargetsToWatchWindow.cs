/*
 * Runs a repeating object-selection prompt that copies picked projection targets into the
 * reference bucket of every watch window returned by a supplied function. A toy is offered only if
 * it is a projection target and the ambiguity resolver does not report it as already present
 * across those buckets. Each selection is copied into each window in turn.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Geometry;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Managers;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Localization;

namespace UI.BusinessLogic.Prompting {
  public class AddProjectionTargetsToWatchWindow : SelectionStep {
    private readonly Func<IEnumerable<WatchWindowToy>> _wwFunc;

    public AddProjectionTargetsToWatchWindow(IFacade facade, Func<IEnumerable<WatchWindowToy>> wwFunc)
      : base(facade, () => PromptingStrings.SelectItemsToWatch) {
      _wwFunc = wwFunc;
    }

    protected override IPromptStep OnMakeCopy() {
      return new AddProjectionTargetsToWatchWindow(Facade, _wwFunc);
    }

    public override SelectionManager.SelectionModes AllowedSelectionModes => SelectionManager.SelectionModes.Object;



    /// <summary>
    /// Advanced mode reuses the basic behaviors: construction outputs only, plus the output mesh
    /// assumed from a mesh maker.
    /// </summary>
    protected override AmbiguityResolutionBehavior AdvancedPromptingBehaviors => BasicPromptingBehaviors;

    protected override AmbiguityResolutionBehavior BasicPromptingBehaviors => (AmbiguityResolutionBehavior.ProvideConstructionOutputsOnlyAsOptions | AmbiguityResolutionBehavior.AssumeOutputMeshFromMeshMaker);

    protected override bool RepeatAfterSelection => true;

    protected override bool IsSelectable(Toy toy) {
      if (!(toy is IProjectionTarget)) return false;

      // The reference buckets of all watch windows are gathered and checked together.
      return !AmbiguityResolver.IsCounterpartOrCandidateAlreadyInAllBuckets(_wwFunc().Select(wt => wt.GetReferenceBucket()), toy);
    }

    protected override IEnumerable<IPromptStep> OnSelected(List<object> selectedObjects, SelectionSource selectionSource) {
      // Unlike the single-item steps, every selected object is used; the holders are gathered once
      // and the same list is copied into each window's bucket, waiting on each copy before the
      // next.
      var selectedCubbies = selectedObjects.Cast<IToyViewModel>().Select(t => t.GetToy().GetFirstHolderOfMe()).ToList();
      foreach (var wt in _wwFunc()) {
        var cmd = new CopyCommand(Facade, selectedCubbies, wt.GetReferenceBucket());
        cmd.Run().Wait();
      }

      return null;
    }
  }
}

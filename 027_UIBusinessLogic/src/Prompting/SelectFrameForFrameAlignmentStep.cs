/*
 * Asks for one frame for a frame alignment and copies its holder into the alignment's input
 * bucket, which the function yields at each use. Both prompting modes offer only construction
 * outputs as options when a pick is ambiguous. A frame that is already in the bucket, directly or
 * as a counterpart, is not offered. Confirming with no selection empties the bucket by deleting
 * its children.
 */
using System;
using System.Collections.Generic;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Managers;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Localization;

namespace UI.BusinessLogic.Prompting
{
  public class SelectFrameForFrameAlignmentStep : SelectionStep
  {
    private readonly Func<InputBucket> _inputBucket;

    public SelectFrameForFrameAlignmentStep(IFacade facade, Func<InputBucket> inputBucket) : base(facade, () => PromptingStrings.SelectAlignmentFramePrompt)
    {
      _inputBucket = inputBucket;
    }

    public override SelectionManager.SelectionModes AllowedSelectionModes { get { return SelectionManager.SelectionModes.Object; } }
    protected override AmbiguityResolutionBehavior AdvancedPromptingBehaviors => AmbiguityResolutionBehavior.ProvideConstructionOutputsOnlyAsOptions;
    protected override AmbiguityResolutionBehavior BasicPromptingBehaviors =>AmbiguityResolutionBehavior.ProvideConstructionOutputsOnlyAsOptions;
    protected override IPromptStep OnMakeCopy()
    {
      return new SelectFrameForFrameAlignmentStep(Facade, _inputBucket);
    }

    public override IEnumerable<IPromptStep> PromptConfirmedWithNoSelection()
    {
      // Every child of the bucket is deleted, and Wait blocks until the deletion is done before
      // returning null.
      var cmd = new DeleteCommand(Facade, _inputBucket().GetChildCubbies(), DeletionMode.Default);
      cmd.Run().Wait();
      return null;
    }

    protected override bool IsSelectable(Toy toy)
    {
      if (!(toy is FrameToy))
        return false;
      // The bucket is wrapped as a one-item sequence because the resolver checks a collection of
      // buckets.
      return !AmbiguityResolver.IsCounterpartOrCandidateAlreadyInBuckets(_inputBucket().Yield(), toy);
    }

    protected override IEnumerable<IPromptStep> OnSelected(List<object> selectedObjects, SelectionSource selectionSource)
    {
      var toy = ((IToyViewModel)selectedObjects[0]).GetToy();
      // Only the first selected object is used, and its holder rather than the frame itself is
      // copied into the bucket.
      var cmd = new CopyCommand(Facade, toy.GetFirstHolderOfMe().Yield(), _inputBucket(), true);
      cmd.Run().Wait();
      return null;
    }

  }
}

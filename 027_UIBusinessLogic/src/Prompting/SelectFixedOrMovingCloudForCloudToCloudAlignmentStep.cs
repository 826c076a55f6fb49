/*
 * Picks one cloud for a cloud-to-cloud alignment and copies its holder into the bucket the
 * destination function returns when the selection is made. An optional function can exclude a set
 * of clouds from selection. When no exclusion function is given, every cloud is selectable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Physical_Toys;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Managers;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;

namespace UI.BusinessLogic.Prompting
{
  public class SelectFixedOrMovingCloudForCloudToCloudAlignmentStep : SelectionStep
  {
    private readonly Func<InputBucket> _inputBucketDestination;
    /// <summary>
    /// Optional, and null means nothing is excluded. It is called again on every IsSelectable
    /// check, so the excluded set can change while the step is active.
    /// </summary>
    private readonly Func<HashSet<Cloud>> _cloudsThatShouldntBeSelectable;

    public SelectFixedOrMovingCloudForCloudToCloudAlignmentStep(IFacade facade, Func<string> promptText, Func<InputBucket> destination, Func<HashSet<Cloud>> cloudsThatShouldntBeSelectable = null) : base(facade, promptText)
    {
      _inputBucketDestination = destination;
      _cloudsThatShouldntBeSelectable = cloudsThatShouldntBeSelectable;
    }

    protected override IPromptStep OnMakeCopy()
    {
      return new SelectFixedOrMovingCloudForCloudToCloudAlignmentStep(Facade, _promptText, _inputBucketDestination, _cloudsThatShouldntBeSelectable);
    }

    public override SelectionManager.SelectionModes AllowedSelectionModes { get { return SelectionManager.SelectionModes.Object; } }

    /// <summary>
    /// Advanced prompting reuses whatever basic behavior the base class defines, so both modes
    /// resolve ambiguous picks the same way.
    /// </summary>
    protected override AmbiguityResolutionBehavior AdvancedPromptingBehaviors => BasicPromptingBehaviors;

    protected override bool IsSelectable(Toy toy)
    {
      //Since you can't do a cloud-to-cloud alignment with a composite cloud, we only want actual clouds.
      if (!(toy is Cloud))
        return false;
      if (_cloudsThatShouldntBeSelectable == null)
        return true;

      // Uses HashSet lookup, so each check stays cheap even when many clouds are excluded.
      return !_cloudsThatShouldntBeSelectable().Contains(toy);
    }

    protected override IEnumerable<IPromptStep> OnSelected(List<object> selectedObjects, SelectionSource selectionSource)
    {
      var toy = ((IToyViewModel)selectedObjects[0]).GetToy();
      // The destination is resolved only now, so the caller chooses the bucket at pick time rather
      // than at construction.
      var cmd = new CopyCommand(Facade, toy.GetFirstHolderOfMe().Yield(), _inputBucketDestination(), true);
      cmd.Run().Wait();
      return null;
    }
  }
}

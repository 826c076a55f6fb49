/*
 * Collects clouds for a merge one pick at a time into a caller-owned list. The step repeats after
 * each selection, and each pick is appended to the shared list. Undo removes the cloud added last.
 * Non-cloud toys, clouds already in the list, and computed-output clouds that take no inputs are
 * not selectable.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology.Physical_Toys;
using System;
using System.Collections.Generic;
using System.Linq;
using UI.BusinessLogic.Managers;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using GARSALIA.Data.Metrology;

namespace UI.BusinessLogic.Prompting
{
  public class SelectCloudsForMergeCloudStep : SelectionStep
  {
    private readonly List<Cloud> _clouds;
    /// <summary>
    /// Only the latest addition is remembered, so undo can remove just that one cloud.
    /// </summary>
    private Cloud _addedCld;

    public SelectCloudsForMergeCloudStep(IFacade facade, Func<string> promptText, List<Cloud> clouds) : base(facade, promptText)
    {
      // The list is held by reference, so additions and removals are seen by the caller and by
      // copies made through OnMakeCopy.
      _clouds = clouds;
    }

    protected override IPromptStep OnMakeCopy()
    {
      return new SelectCloudsForMergeCloudStep(Facade, _promptText, _clouds);
    }

    protected override bool RepeatAfterSelection => true;


    public override SelectionManager.SelectionModes AllowedSelectionModes => SelectionManager.SelectionModes.Object;

    protected override bool IsSelectable(Toy toy)
    {
      if (toy is Cloud cld)
      {
        //Clouds that are output from an operator are not to be considered, unless they take inputs
        if (!(cld is CloudWithInputs) && (cld as PhysicalToy)?.IsComputedOutput == true)
        {
          return false;
        }
      }
      else
        return false;

      // Prevents the same cloud from being added to the merge twice.
      return !_clouds.Contains(toy);
    }

    protected override IEnumerable<IPromptStep> OnSelected(List<object> selectedObjects, SelectionSource selectionSource)
    {
      // Only the first selected object is used, and the cast fails if it is not a cloud.
      Toy addedInput = ((IToyViewModel)selectedObjects[0]).GetToy();
      _addedCld = (Cloud)addedInput;
      _clouds.Add(_addedCld);
      return null;
    }

    protected override void OnUndo()
    {
      _clouds.Remove(_addedCld);
    }
  }
}

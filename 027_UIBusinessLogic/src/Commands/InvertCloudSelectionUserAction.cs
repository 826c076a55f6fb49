#nullable enable
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UI.BusinessLogic.Prompting.Steps;
using UI.Injection;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Localization;

namespace UI.BusinessLogic.Commands;

/// <summary>
/// Inverts the selected points of every cloud in the current component selection and makes the
/// result the new selection; enabled only while at least one cloud selection exists.
/// </summary>
public class InvertCloudSelectionUserAction : UserAction, IMenuUserAction
{
    public InvertCloudSelectionUserAction(IFacade facade)
        : base(facade)
    {
    }

    protected override Task OnExecute()
    {
        // Build one selection per cloud.
        var newSelections = CombineCloudIndexSelectionsByCloud(Facade
            .SelectionManager
            .CurrentComponentSelection
            .OfType<CloudSelection>()
            .ToList());

        // Merging first means each cloud is inverted once; inverting two partial selections of one
        // cloud separately would give two overlapping complements instead of one.
        foreach (var itemSelection in newSelections)
        {
            itemSelection.InvertSelection(Facade);
        }

        // Replace the old selection with the new one.
        Facade.SelectionManager.ClearComponentSelection();

        // Every CloudSelection is an IComponentSelection, so this cast keeps all entries.
        var selectionToAdd = newSelections.OfType<IComponentSelection>().ToList();

        Facade.SelectionManager.AddToComponentSelection(
            selectionToAdd,
            SelectionSource.User,
            GARSALIA.Graphics.GraphicalSelectionMethod.LeftClick);

        // Update the prompt step if there is one.
        if (Facade.PromptingManager.ActivePrompt?.CurrentStep is CloudPointSelectionStep cloudStep)
        {
            // Keeps the active point-selection prompt step in step with the inverted selection.
            cloudStep.ToggleInverted();
        }

        return Task.CompletedTask;
    }

    protected override bool CanExecute()
    {
        return Facade.SelectionManager.CurrentComponentSelection.OfType<CloudSelection>().Any();
    }

    protected override bool IsSupportedInSpcSampleContext => true; // because the HD works in SPC and looks at it as a separate view context
    protected override bool IsSupportedInInspireViewer => true;

    public override string MenuTitle => Strings.Invert_Cloud_Selection;
    public override string InputGestureText => "I";

    public override int Priority => 120;

    /// <summary>
    /// Takes a list of CloudSelections and combines all the CloudSelections that
    /// are for the same cloud so there is at most one per cloud.
    /// </summary>
    /// <param name="inputList">The input list.</param>
    private static List<CloudSelection> CombineCloudIndexSelectionsByCloud(IEnumerable<CloudSelection> inputList)
    {
        List<CloudSelection> outList = new();

        foreach (var item in inputList)
        {
            // Ensure the cloud is only added once.
            var pastItem = outList.FirstOrDefault(pastItem => pastItem.Cloud == item.Cloud);
            // The first selection seen for a cloud is kept as is and later ones are folded into
            // it, so that entry's SelectedIndices is changed in place.
            if (pastItem == null)
            {
                outList.Add(item);
            }
            else
            {
                // Create a combined selection.
                var newIndices = new HashSet<int>(pastItem.SelectedIndices);
                // A set union drops duplicate indices, e.g. {1,2} and {2,5} become {1,2,5}.
                newIndices.UnionWith(item.SelectedIndices);
                pastItem.SelectedIndices.Replace(newIndices);
            }
        }
        return outList.ToList();
    }
}

/*
 * Starts a prompt workflow that creates an intersector construction. If Control is held outside
 * unit tests, the selected cubbies under the data node are passed to the create command as
 * associations, and the input-selection step is left out. Otherwise the user picks the inputs in a
 * third step. The steps share one holder: the add step fills it and the later steps read it.
 */
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Prompting;
using UI.BusinessLogic.Prompting.Steps;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Interfaces.UI;
using UI.Injection;
using UI.Localization;

namespace UI.BusinessLogic.Commands.UserActions;

public class AddIntersectorUserAction : UserAction
{
	public AddIntersectorUserAction(IFacade facade) : base(facade)
    {
    }

    protected override async Task OnExecute()
    {
        // Keyboard state is never queried in unit tests, so there the modifier always counts as
        // not pressed.
        var modifierKeyPressed = !Globals.InUnitTest && IoC.GetInstance<IKeyboardHelper>().IsModifierKeyPressed(ModifierKeys.Control);

        var holder = new ToyHolder<Construction>();
        var stepList = new List<IPromptStep>();
        // Stays null when Control is not held, so the command then gets no associations.
        List<Cubby>? associationCubbies = null;
        if (modifierKeyPressed)
        {
            var cubbiesInDataNode =
                Facade.SelectionManager.SelectedCubbyViewModels.Where(cvm => cvm.IsDescendentOf(Facade.DataNode));
            associationCubbies = cubbiesInDataNode.Select(cvm => cvm.Cubby).ToList();
        }

        var createIntersectorCmd = new CreateConstructionCommand(Facade, new IntersectorBehavior(), false, null, associationCubbies, false, null, true, true, true, null);

        // The later lambdas read holder.Toy only when their step runs, which is after this step
        // has stored the created construction.
        stepList.Add(new AddToyStep<Construction>(Facade, () => createIntersectorCmd, holder));
        stepList.Add(new ShowToyPropertiesStep(Facade, () => holder.Toy.Yield()));
        if (!modifierKeyPressed)
        {
            stepList.Add(new SelectIntersectorInputsStep(Facade, () => holder.Toy.Yield()));
        }

        // Names CreateConstructionCommand as the single command type logged to the script recorder
        // for this workflow.
        Facade.PromptingManager.BeginPrompt(
            new PromptWorkflow(Facade, stepList,
                               () => CommandStrings.Create_Intersector, null)
            {
                LogSingleCommandToScriptRecorder = typeof(CreateConstructionCommand)
            });
    }

    public override string MenuTitle => CommandStrings.Create_Intersector;

    public override string IconResource => "IntersectorIcon";

    public override string Tooltip => TooltipStrings.Intersector_Tooltip;
}

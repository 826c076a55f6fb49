/*
 * Runs a prompt that adds a comparison toy, shows its properties and collects its reference and
 * then its actual inputs. It finally makes visible every Cloud found in the comparison's input
 * bucket, drilling into containers.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Physical_Toys;
using UI.BusinessLogic.Prompting;
using UI.BusinessLogic.Commands;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Prompting;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands.UserActions;

public class AddComparisonUserAction : UserAction
{
    public AddComparisonUserAction(IFacade facade) : base(facade) { }

    protected override async Task OnExecute()
    {
        var command = new AddComparisonCommand(Facade);

        var holder = new ToyHolder<ComparisonToy>();

        // Deferred: the clouds are gathered only when the visibility step runs, after both input
        // steps have filled the input bucket.
        var visibleToys = () =>
        {
            var toys = new HashSet<Toy>();
            var visClouds = holder.Toy.GetInputBucket().GetChildToysOfTypeAndDrillContainers<Cloud>();
            toys.UnionWith(visClouds);
            return new HashSet<Toy>(toys);
        };

        var steps = new List<IPromptStep>()
        {
            new AddToyStep<ComparisonToy>(Facade, () => command,holder),
            new ShowToyPropertiesStep(Facade,()=>holder.Toy.Yield()),
            new AddComparisonReferenceInputsStep(Facade, ()=>holder.Toy.Yield()),
            new AddComparisonActualInputsStep(Facade, ()=>holder.Toy.Yield()),
            new SetVisibilityStep(Facade,visibleToys,VisibilityState.Visible)
        };

        // The prompt title comes from the command's Description.
        var prompt = new PromptWorkflow(Facade, steps, () => command.Description)
        {
            LogSingleCommandToScriptRecorder = typeof (AddComparisonCommand)
        };
        Facade.PromptingManager.BeginPrompt(prompt);
    } 
    public override string MenuTitle => CommandStrings.Add_Comparison;

    public override string IconResource => "ComparisonIcon";

    public override string Tooltip => TooltipStrings.AddComparisonTooltip;
}

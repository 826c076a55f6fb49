/*
 * Starts a prompt workflow that creates a circular pattern dimension toy, shows its properties,
 * asks for its features and then its origin. When Alt is held outside unit tests, the features
 * come from the current context selection and the feature step is left out. Only
 * AddCircularPatternDimensionToyCommand is logged to the script recorder.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.Injection;
using UI.BusinessLogic.Prompting;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Prompting;
using UI.Interfaces.UI;
using UI.Localization;

namespace UI.BusinessLogic.Commands.UserActions;

public class AddCircularPatternDimensionToyUserAction : UserAction
{
    public AddCircularPatternDimensionToyUserAction(Interfaces.Data.IFacade facade) : base(facade) { }

    protected override async Task OnExecute()
    {
        List<Toy> featureToysFromClick = null;
        // In unit tests the keyboard is not queried, so the feature step is always added.
        if (!Globals.InUnitTest)
        {
            var keyboardHelper = IoC.GetInstance<IKeyboardHelper>();
            if (keyboardHelper.IsModifierKeyPressed(ModifierKeys.Alt))
            {
                // when alt is held down, don't prompt for features, simply use the toy selected before prompting
                featureToysFromClick = ContextCubbyViewModels.Where(cvm => cvm.IsDescendentOf(Facade.DataNode)).Select(cvm => cvm.GetToy()).Distinct().ToList();
            }
        }

        // The new toy's holder is the first holder of the UI context's toy, or null when there is
        // no context toy.
        var command = new AddCircularPatternDimensionToyCommand(Facade, Facade.UIContext?.GetToy()?.GetFirstHolderOfMe(),  featureToysFromClick);

        // AddToyStep fills the holder; later steps read holder.Toy through lambdas, so they get
        // the toy only after it is created.
        var holder = new ToyHolder<CircularPatternDimensionToy>();
        var steps = new List<IPromptStep>()
        {
            new AddToyStep<CircularPatternDimensionToy>(Facade, () => command, holder),
            new ShowToyPropertiesStep(Facade,()=>holder.Toy.Yield()),
        };

        if (featureToysFromClick == null)
            steps.Add(new CircularPatternDimensionFeaturesStep(Facade, () => holder.Toy.Yield()));

        steps.Add(new CircularPatternDimensionOriginStep(Facade, () => holder.Toy));

        var prompt = new PromptWorkflow(Facade, steps, () => MenuTitle)
        {
            LogSingleCommandToScriptRecorder = typeof(AddCircularPatternDimensionToyCommand)
        };
        Facade.PromptingManager.BeginPrompt(prompt);
    }

    public override string MenuTitle => CommandStrings.Create_Pattern_Dimension;

    public override string IconResource => "PatternDimensionIcon";

    public override string Tooltip => TooltipStrings.CreatePatternDimensionTooltip;
}

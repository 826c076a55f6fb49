/*
 * Menu command that creates linear dimensions through a prompt workflow. It creates a dimension
 * toy and shows its properties. It then either runs a repeating pick step that is handed a list
 * for created dimensions or, with Shift held outside unit tests, puts the current selection into
 * the input bucket. The pick step differs when the UI context is a cross-section cut view model.
 * At the end, every collected dimension, or else holder.Toy, is renamed from its two inputs unless
 * the user renamed it.
 */
namespace UI.BusinessLogic.Commands.DimensionUserActions
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using GARSALIA.Core;
    using GARSALIA.Data.Metrology.MetrologyBuilding_Toys;
    using UI.BusinessLogic.Prompting;
    using UI.BusinessLogic.ViewModels.Toys;
    using UI.Injection;
    using UI.Interfaces.Data;
    using UI.Interfaces.Managers;
    using UI.Interfaces.Prompting;
    using UI.Interfaces.UI;
    using UI.Localization;

    /// <summary>
    /// The add dimension action
    /// </summary>
    public class AddLinearDimensionUserAction : UserAction
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AddLinearDimensionUserAction"/> class.
        /// </summary>
        /// <param name="facade">
        /// The facade. 
        /// </param>
        public AddLinearDimensionUserAction(IFacade facade)
            : base(facade)
        {
        }

        /// <summary>
        /// Ons the execute.
        /// </summary>
        protected override async Task OnExecute()
        {
            // This list is handed to the repeating pick step to collect dimensions. On the Shift
            // path nothing receives it, so it stays empty.
            var dimsCreated = new List<LinearDimensionFeatureToy>();
            var holder = new ToyHolder<LinearDimensionFeatureToy>();

            var steps = new List<IPromptStep>
                            {
                                new AddToyStep<LinearDimensionFeatureToy>(
                                    this.Facade,
                                    () => new AddLinearDimensionFeatureCommand(
                                        this.Facade, Facade.UIContext?.GetToy()?.GetFirstHolderOfMe()), holder),
                                new ShowToyPropertiesStep(
                                    this.Facade, 
                                    () => holder.Toy.YieldList())
                            };

            if (Globals.InUnitTest || !IoC.GetInstance<IKeyboardHelper>().IsModifierKeyPressed(ModifierKeys.Shift))
            {
                // Passes repeating as true and no clear step, plus dimsCreated to gather results.
                AddInputSteps(this.Facade, () => holder.Toy.Yield(), ref steps, false, true, dimsCreated);
            }
            else
            {
                // add the clear input bucket and select dims steps
                var selToys = this.Facade.SelectionManager.SelectedCubbyViewModels
                    .Where(cvm => cvm.IsDescendentOf(this.Facade.DataNode)).Select(cvm => cvm.GetToy()).Distinct()
                    .ToList();
                steps.Add(new AddToysToInputBucketStep(this.Facade, () => holder.Toy.GetInputBucket(), () => selToys));
            }
            var workflow = new PromptWorkflow(this.Facade, steps, () => CommandStrings.Create_Linear_Dimension, null)
            {
                LogSingleCommandToScriptRecorder = typeof(AddLinearDimensionFeatureCommand) // log the single command to the script recorder
            };

            // If any dimensions were collected they are renamed instead of holder.Toy. Otherwise
            // only holder.Toy is renamed.
            workflow.DoWhenEnded(() => RenameDimensionInputs(this.Facade, dimsCreated.Any() ? dimsCreated : holder.Toy.YieldList()));
            this.Facade.PromptingManager.BeginPrompt(workflow);
        }

        /// <summary>
        /// Appends at most two steps to the caller's list: an optional clear step, then one pick
        /// step whose type depends on the current UI context.
        /// </summary>
        public static void AddInputSteps(IFacade facade, Func<IEnumerable<LinearDimensionFeatureToy>> dimensionsHolder, ref List<IPromptStep> steps, bool includeClearInputBucketStep, bool repeating, List<LinearDimensionFeatureToy> dimensionsCreated = null)
        {
            // add the clear input bucket step
            if (includeClearInputBucketStep)
            {
                steps.Add(new ClearInputBucketStep(
                    facade, () => dimensionsHolder().Select((LinearDimensionFeatureToy c) => c.GetInputBucket())));
            }

            // add the input selections step
            if (!(facade.UIContext is CrossSectionCutToyViewModel))
            {
                steps.Add(new SelectLinearDimensionInputsStep(facade, dimensionsHolder, () => PromptingStrings.Pick_the_first_object_, true, repeating, dimensionsCreated));
            }
            else
            {
                // In a cross-section context, the graphics pane view model of the active view is
                // looked up now and handed to the step through a getter. It is null when no view
                // with graphics is active.
                var gpvm = Injector.GetInstance<IWorkspaceManager>().GetActiveViewWithGraphics()?.GetGraphicsPaneViewModel;
                steps.Add(new SelectLinearDimensionInputsForCrossSectionStep(facade, dimensionsHolder, () => gpvm, () => PromptingStrings.Pick_the_first_object_cloud_point_vector, true, repeating, dimensionsCreated));
            }
        }

        /// <summary>
        /// Renames each dimension independently. Nulls and dimensions renamed by the user are
        /// skipped, and a dimension is renamed only when it has exactly two direct inputs.
        /// </summary>
        public static async void RenameDimensionInputs(IFacade facade, List<LinearDimensionFeatureToy> newDims)
        {
            foreach (var newDim in newDims)
            {
                if (newDim != null && !(facade.ViewModelManager.ViewModelForToy(newDim)?.NameChangedByUser ?? false))
                {
                    var ib = newDim.GetInputBucket();
                    var childToys = ib?.GetDirectChildToys().ToList();
                    if (childToys?.Count == 2)
                    {
                        var toyA = childToys[0];
                        var toyB = childToys[1];
                        // For example, inputs named P1 and P2 give the Strings.AToB pattern filled
                        // with P1 and P2, followed by -1.
                        string newName = string.Format(Strings.AToB, toyA.Name, toyB.Name) + "-1";
                        new RenameToyCommand(facade, newDim, newName, false).Do();
                    }
                }
            }
        }

        public override string MenuTitle => CommandStrings.Create_Linear_Dimension;

        public override string IconResource => "LinearDimensionIcon";

        public override string Tooltip => TooltipStrings.CreateLinearDimensionTooltip;
    }
}

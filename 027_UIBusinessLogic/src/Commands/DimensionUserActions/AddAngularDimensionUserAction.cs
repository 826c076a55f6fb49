/*
 * Menu command that creates an angular dimension through a prompt workflow. It creates the
 * dimension toy and shows its properties. It then either prompts for two objects or, when Shift is
 * held outside unit tests, puts the current selection under the data node into the dimension's
 * input bucket. When the workflow ends, the dimension is renamed from its inputs unless the user
 * already renamed it. AddInputSteps and RenameDimensionInput are public and static so other
 * workflows can reuse them.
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
    using UI.Interfaces.Data;
    using UI.Interfaces.Prompting;
    using UI.Interfaces.UI;
    using UI.Injection;
    using UI.Localization;
    
    public class AddAngularDimensionUserAction : UserAction
    {
        public AddAngularDimensionUserAction(IFacade facade) : base(facade)
        {
        }

        /// <summary>
        /// Appends steps to the caller's list. dimensionHolder is a deferred getter, so the
        /// dimensions it returns are read only when each step runs.
        /// </summary>
        public static void AddInputSteps(IFacade facade, Func<IEnumerable<AngularDimensionFeatureToy>> dimensionHolder, ref List<IPromptStep> steps, bool includeClearInputBucketStep)
        {
            // add the clear input bucket step
            if (includeClearInputBucketStep)
            {
                steps.Add(new ClearInputBucketStep(
                    facade, () => dimensionHolder().Select((AngularDimensionFeatureToy c) => c.GetInputBucket())));
            }
            // add the input selections step
            steps.Add(new SelectAngularDimensionInputsStep(facade, dimensionHolder, () => PromptingStrings.Pick_the_first_object_));
            // There is one pick step per object, each with its own prompt, placed after the
            // optional clear step.
            steps.Add(new SelectAngularDimensionInputsStep(facade, dimensionHolder, () => PromptingStrings.Pick_the_second_object_));
        }

        protected override async Task OnExecute()
        {
            var holder = new ToyHolder<AngularDimensionFeatureToy>();

            var steps = new List<IPromptStep>
                            {
                                new AddToyStep<AngularDimensionFeatureToy>(
                                    this.Facade,
                                    () => new AddAngularDimensionFeatureCommand(
                                              this.Facade, Facade.UIContext?.GetToy()?.GetFirstHolderOfMe()), holder),
                                new ShowToyPropertiesStep(
                                    this.Facade,
                                    () => holder.Toy.YieldList())
                            };

            // Holding Shift at execution time switches from interactive picking to using what is
            // already selected. Unit tests always take the picking path and never query the
            // keyboard.
            if (Globals.InUnitTest || !IoC.GetInstance<IKeyboardHelper>().IsModifierKeyPressed(ModifierKeys.Shift))
            {
                AddInputSteps(this.Facade, () => holder.Toy.Yield(), ref steps, false);
            }
            else
            {
                // add the clear input bucket and select dims steps
                var selToys = this.Facade.SelectionManager.SelectedCubbyViewModels
                    .Where(cvm => cvm.IsDescendentOf(this.Facade.DataNode)).Select(cvm => cvm.GetToy()).Distinct()
                    .ToList();
                // selToys is captured now, when the action runs, deduplicated and limited to
                // descendants of Facade.DataNode. The step adds those toys to the new dimension's
                // input bucket.
                steps.Add(new AddToysToInputBucketStep(this.Facade, () => holder.Toy.GetInputBucket(), () => selToys));
            }
            
            var workflow = new PromptWorkflow(this.Facade, steps, () => CommandStrings.Create_Angular_Dimension, null)
            {
                LogSingleCommandToScriptRecorder = typeof(AddAngularDimensionFeatureCommand) // log the single command to the script recorder
            };

            // Renaming is deferred to the end of the workflow, after the steps have set holder.Toy
            // and its inputs.
            workflow.DoWhenEnded(() => RenameDimensionInput(this.Facade, holder.Toy));
            this.Facade.PromptingManager.BeginPrompt(workflow);
        }

        public override string MenuTitle => CommandStrings.Create_Angular_Dimension;

        public override string IconResource => "AngularDimensionIcon";

        public override string Tooltip => TooltipStrings.CreateAngularDimensionTooltip;

        /// <summary>
        /// Renames the dimension after the inputs have been specified, setting the name to something that makes sense.
        /// </summary>
        public static async void RenameDimensionInput(IFacade facade, AngularDimensionFeatureToy newDim)
        {
            // Skips a null dimension and one whose view model reports a user-chosen name. A
            // missing view model counts as not renamed.
            if (newDim != null && !(facade.ViewModelManager.ViewModelForToy(newDim)?.NameChangedByUser ?? false))
            {
                var ib = newDim.GetInputBucket();
                var childToys = ib?.GetDirectChildToys().ToList();
                if (childToys != null)
                {
                    // Only two or three direct inputs produce a name. Any other count leaves the
                    // name unchanged.
                    if (childToys.Count >= 2 && childToys.Count <= 3)
                    {
                        string newName = null;
                        var toyA = childToys[0];
                        var toyB = childToys[1];
                        if (childToys.Count == 2)
                        {
                            // With inputs named P1 and P2, the name is the Strings.AToB pattern
                            // filled with P1 and P2, plus the suffix -1.
                            newName = string.Format(Strings.AToB, toyA.Name, toyB.Name) + "-1";
                        }
                        else
                        {
                            var toyC = childToys[2];
                            newName = string.Format(PropertyStrings.AToBAngleFromC, toyA.Name, toyB.Name, toyC.Name) + "-1";
                        }
                        new RenameToyCommand(facade, newDim, newName, false).Do();
                    }
                }
            }
        }
    }
}

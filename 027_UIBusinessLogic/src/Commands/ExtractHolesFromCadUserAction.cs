/*
 * Menu action that starts hole extraction from CAD. It runs a two-step prompt: the user selects
 * CAD faces and then a hole-defining feature, with both steps sharing the same holders. When the
 * prompt ends uncancelled, with faces chosen and no defining feature picked, the action opens the
 * extract-many-holes dialog on the chosen faces.
 */
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Data.Metrology;
using System.Threading.Tasks;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Prompting;
using UI.BusinessLogic.Prompting.Steps.CAD;
using UI.Interfaces.Dialogs;
using UI.Interfaces.Prompting;
using UI.Interfaces.UI;
using UI.Localization;
using UI.Interfaces.Data;
using CommandStrings = UI.Localization.CommandStrings;
using PromptingStrings = UI.Localization.PromptingStrings;

namespace UI.BusinessLogic.Commands
{
    public class ExtractHolesFromCadUserAction : SubscribingUserAction
    {
        public override string IconResource { get;  } = "ExtractMultiFeaturesIcon";

        public ExtractHolesFromCadUserAction(IFacade facade) : base(facade)
        {
        }

        protected override Subscriptions Subscription => Subscriptions.CadExistenceInFacade;

        protected override async Task OnExecute()
        {
            var faceHolder = new CadFacesHolder();
            var holeDefiner = new ToyHolder<PhysicalToy>();
            // Both steps share faceHolder, so the second step sees the faces picked in the first.
            var steps = new List<IPromptStep>
            {
                new SelectCadFacesStep(Facade, faceHolder, () => PromptingStrings.SelectCADFacesForHoles),
                new SelectHoleDefiningFeatureStep(Facade, faceHolder, holeDefiner)
            };

            // Sets the command type the workflow reports to the script recorder.
            var workflow = new PromptWorkflow(Facade,steps, () => MenuTitle)
            {
                LogSingleCommandToScriptRecorder = typeof(ExtractManyHolesFromCadCommand)
            };

            workflow.DoWhenEnded(()=>
            {
                if (workflow.WasCancelled) return;

                if (!faceHolder.Selection.Any()) return;

                // Only the no-feature path is handled here; with a feature chosen, this callback
                // does nothing.
                if (holeDefiner.Toy == null)
                {
                    var dialog = Injector.GetInstance<IExtractManyHolesFromCAD>();
                    dialog.CadFacesHolder = faceHolder;
                    dialog.Show();
                }
            });

            Facade.PromptingManager.BeginPrompt(workflow);
        }

        public override string MenuTitle => CommandStrings.ExtractHolesFromCAD;
        public override string Tooltip => TooltipStrings.Extract_Holes_From_CAD_Tooltip;
    }
}

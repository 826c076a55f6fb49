/*
 * Offers an action that first prompts for a measurement target and then creates a
 * PlayMeasurementTarget play toy from it. The two prompt steps share one ToyHolder, so the target
 * picked in the first step is the data used by the second. The action can run only while it has a
 * parent toy.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Play_Toys;
using UI.BusinessLogic.Prompting;
using UI.BusinessLogic.Prompting.Steps;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
    public class AddSetMeasurementTargetPlayToyUserAction : UserAction
    {
        public AddSetMeasurementTargetPlayToyUserAction(IFacade facade, Toy parent=null) : base(facade)
        {
            // Without an explicit parent the active play list is used; if that is also null,
            // CanExecute reports false and the action is blocked.
            TargetParent = parent??facade.PlayToysManager.ActivePlayList;
        }

        public Toy TargetParent { get; set; }
        /// <summary>
        /// Defaults to -1 unless a caller sets it; nothing in this class reads or changes it.
        /// </summary>
        public int IndexToAdd { get; set; } = -1;

        protected override async Task OnExecute()
        {

            ToyHolder<MetrologyBuildingToy> tgtHolder = new ToyHolder<MetrologyBuildingToy>();
            SelectMeasurementTargetForPlayToyStep target = new SelectMeasurementTargetForPlayToyStep(Facade, tgtHolder);
            
            CreatePlayToyWithDataStep<PlayMeasurementTarget, MetrologyBuildingToy> createPlayToy = new CreatePlayToyWithDataStep<PlayMeasurementTarget, MetrologyBuildingToy>(Facade, tgtHolder, Strings.Set_Measurement_Target);
            Facade.PromptingManager.BeginPrompt(new PromptWorkflow(Facade, new List<IPromptStep>() { target, createPlayToy }, () => string.Format(Strings.Add_0_Action, Strings.Set_Measurement_Target)));
        }

        protected override bool CanExecute()
        {
            return TargetParent != null;
        }

        public override string MenuTitle => Strings.Set_Measurement_Target;
        public override int Priority => 951;
    }
}

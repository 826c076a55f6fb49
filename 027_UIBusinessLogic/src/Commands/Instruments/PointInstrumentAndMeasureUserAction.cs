/*
 * Menu action that lets the user pick an instrument and then point it and measure, run as a
 * two-step prompt workflow. An instrument qualifies only if its live view model reports a tracker
 * target socket or its id is Fake_Tracker. The same predicate enables the menu entry and filters
 * the selection step.
 */
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Physical_Toys;
using GARSALIA.Instruments;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UI.BusinessLogic.Prompting;
using UI.BusinessLogic.Prompting.Steps;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;

namespace UI.BusinessLogic.Commands.Instruments
{
    public class PointInstrumentAndMeasureUserAction : PointInstrumentUserAction
    {
        protected override Subscriptions Subscription
        {
            get;
        } = Subscriptions.InstrumentConnectionStatusChanged;

        public override string MenuTitle
        {
            get;
        } = Localization.CommandStrings.PointInstrumentAndMeasure;
        public PointInstrumentAndMeasureUserAction(IFacade facade) : base(facade)
        {
        }

        public override string Tooltip => Localization.CommandStrings.PointInstrumentAndMeasureTooltip;

        public override string IconResource => "PointAndMeasureIcon";

        /// <summary>
        /// Enabled when at least one toy in the view-model lookup passes the predicate; an empty
        /// lookup leaves it disabled.
        /// </summary>
        protected override bool CanExecute() => Facade.ViewModelManager.ToyLookup.Keys.Any(CanThisToyPointAndMeasure);

        private bool CanThisToyPointAndMeasure(Toy toy)
        {
            var instrumentVM = PointInstrumentUserActionBase.GetPointableInstrumentViewModel(Facade, toy);

            return instrumentVM != null && (instrumentVM.LiveInstrumentVM.TargetType == targetType.TrackerTargetSocket || instrumentVM.Toy.InstId == "Fake_Tracker");
        }

        protected override async Task OnExecute()
        {
            // Both steps share this holder: the selection step fills it, and the second step reads
            // it through a lambda. That way the second step sees the instrument chosen during the
            // prompt, not the empty holder present at construction.
            ToyHolder<Instrument> instrumentHolder = new();

            var promptSteps = new List<IPromptStep>
            {
                new SelectInstrumentStep(Facade, instrumentHolder, CanThisToyPointAndMeasure),
                new PointInstrumentAndMeasureStep(Facade, () => instrumentHolder.Toy)
            };

            Facade.PromptingManager.BeginPrompt(new PromptWorkflow(Facade, promptSteps, () => Localization.CommandStrings.PointInstrumentAndMeasure));
        }
    }
}

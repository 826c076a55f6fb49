/*
 * Offers a point-instrument action that is available while some instrument has a live connection
 * able to drive to a point. The base class holds the menu, icon and tooltip data, plus two checks
 * that return an instrument view model only when it is pointable. The action itself starts a
 * two-step prompt that first selects such an instrument and then points it.
 */
using System.Linq;
using System.Threading.Tasks;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Prompting;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Localization;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;

namespace UI.BusinessLogic
{
    public abstract class PointInstrumentUserActionBase : SubscribingUserAction
    {
        public override string MenuTitle { get; } = CommandStrings.Point_Instrument;

        protected PointInstrumentUserActionBase(IFacade facade)
            : base(facade)
        {

        }

        protected override bool IsSupportedInSpcSampleContext => true;

        /// <summary>
        /// The action listens for instrument connection status changes, which is what the
        /// pointability checks depend on.
        /// </summary>
        protected override Subscriptions Subscription =>
            Subscriptions.InstrumentConnectionStatusChanged;

        public override string IconResource => "PointInstrumentIcon";

        public override string Tooltip => TooltipStrings.Point_Instrument_Tooltip;

        protected static InstrumentToyViewModel GetPointableInstrumentViewModel(IFacade facade, Toy toy)
        {
            if (!(toy is Instrument))
                return null;

            var ivm = facade.ViewModelManager.ViewModelForToy(toy) as InstrumentToyViewModel;
            // A missing live instrument counts as unable to drive, so an instrument without a
            // connection is filtered out.
            if (ivm == null || !(ivm.LiveInstrument?.CanDriveToPoint ?? false))
                return null;

            return ivm;
        }

        protected static InstrumentToyViewModel GetPointableInstrumentViewModel(IToyViewModel tvm)
        {
            var ivm = tvm as InstrumentToyViewModel;
            if (ivm == null)
                return null;

            // we must have an active instrument connection
            if (!(ivm.LiveInstrument?.CanDriveToPoint ?? false))
                return null;

            return ivm;
        }
    }

    public class PointInstrumentUserAction : PointInstrumentUserActionBase
    {
        public PointInstrumentUserAction(IFacade facade)
            : base(facade)
        {
        }

        protected override bool CanExecute()
        {
            // Available when at least one wrapped toy view model passes the pointability check.
            return Facade.ViewModelManager.AllToyViewModels.Any(vm => GetPointableInstrumentViewModel(vm) != null);
        }

        protected override async Task OnExecute()
        {
            var instrumentHolder = new ToyHolder<Instrument>();
            // The second step reads the instrument from the shared holder when it runs, after the
            // first step has filled it; NVector3.Invalid is passed as its point.
            var promptSteps = new System.Collections.Generic.List<IPromptStep>
            {
                new SelectInstrumentStep(Facade, instrumentHolder, toy => GetPointableInstrumentViewModel(Facade, toy) != null),
                new PointInstrumentAtStep(Facade, () => instrumentHolder.Toy, NVector3.Invalid),
            };

            Facade.PromptingManager.BeginPrompt(new PromptWorkflow(Facade, promptSteps, () => MenuTitle));
        }
    }
}

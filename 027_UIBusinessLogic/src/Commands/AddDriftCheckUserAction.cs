/*
 * Offers an "add drift check" action and the command behind it. The action's prompt workflow
 * either asks for an instrument or uses the single selected one. It then runs AddDriftCheckCommand
 * through an AddToyStep that fills a shared holder, and the properties and touchstone-input steps
 * read that holder later. The command adds a DriftCheck under the instrument, records it for undo,
 * and runs a nested command that adds an active measurement-target play for the drift check's
 * touchstone bucket.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Prompting;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
    public class AddDriftCheckUserAction : SubscribingUserAction
    {
        /// <summary>
        /// Offered only for a single selected cubby, and always bound to that selection. The
        /// remaining lists are unused.
        /// </summary>
        public static void AddUserActionsForContext(IFacade facade, List<IUserAction> actionList, List<ICubbyViewModel> cubbyVMs, List<IToyViewModel> _, List<Toy> __)
        {
            if(cubbyVMs.Count == 1)
            {
                actionList.Add(new AddDriftCheckUserAction(facade) { UseSelectedInstrument = true });
            }
        }
        public override string IconResource { get; } = "DriftCheckIcon";

        public AddDriftCheckUserAction(IFacade facade) : base(facade)
        {
        }

        protected override async Task OnExecute()
        {
            // dcHolder receives the created drift check, and instrumentHolder receives the
            // instrument chosen in the selection step.
            var dcHolder = new ToyHolder<DriftCheck>();
            var instrumentHolder = new ToyHolder<Instrument>();
            var steps = new List<IPromptStep>();
            if (!UseSelectedInstrument)
            {
                steps.Add(new SelectInstrumentStep(Facade, instrumentHolder));
                // The lambda is evaluated when the step runs, so it picks up the instrument
                // already chosen.
                steps.Add(new AddToyStep<DriftCheck>(Facade, () => new AddDriftCheckCommand(Facade, instrumentHolder.Toy), dcHolder));
            }
            else
            {
                // Throws unless exactly one context toy is an Instrument, which matches the count
                // required by CanExecute.
                var contextInstrument = (Instrument)ContextToys.Single(t => t is Instrument); ;
                steps.Add(new AddToyStep<DriftCheck>(Facade, () => new AddDriftCheckCommand(Facade, contextInstrument), dcHolder));
            }

            // Deferred so the toy is read only after the add step has stored it.
            steps.Add(new ShowToyPropertiesStep(Facade,  () => dcHolder.Toy.Yield()));
            steps.Add(new AddTouchstoneInputsStep(Facade, () => dcHolder.Toy));

            // Only AddDriftCheckCommand's type is given for script-recorder logging.
            Facade.PromptingManager.BeginPrompt(new PromptWorkflow(Facade, steps, () => MenuTitle)
            {
                LogSingleCommandToScriptRecorder = typeof(AddDriftCheckCommand)
            });
        }

        protected override Subscriptions Subscription => Subscriptions.InstrumentExistenceInFacade;

        public override string MenuTitle => CommandStrings.Add_Drift_Check;
        public override string Tooltip => TooltipStrings.Add_Drift_Check_Tooltip;

        /// <summary>
        /// Without the selection binding, the action is always enabled because the prompt asks for
        /// the instrument.
        /// </summary>
        protected override bool CanExecute()
        {
            if (UseSelectedInstrument)
            {
                return ContextToys.Count(t => t is Instrument) == 1;
            }

            return true;
        }

        public bool UseSelectedInstrument { get; set; }
    }

    public class AddDriftCheckCommand : CommandWithToyResult<DriftCheck>
    {
        public override System.Exception CanExecuteException => null;

        /// <summary>
        /// Unlike the automeasure command, this description is settable, and its default comes from
        /// the resources.
        /// </summary>
        public override string Description { get; set; } = CommandStrings.Add_Drift_Check;

        public AddDriftCheckCommand(IFacade facade, Instrument instrumentToy) : base(facade) { InstrumentToy = instrumentToy; }

        public Instrument InstrumentToy { get; set; }

        public override void Do(System.Threading.CancellationToken cancelToken = default)
        {
            // A missing instrument makes Do a no-op, with no dirt sweep.
            if (InstrumentToy == null)
            {
                return;
            }

            Instrument instrumentToy = InstrumentToy;

            var driftCheck = new DriftCheck();

            // The default name is the drift check string with "1" appended.
            Cubby driftCheckCubby = Building.AddDriftCheck(Strings.Drift_Check + 1, instrumentToy, driftCheck);
            AddToUndo(driftCheckCubby, cancelToken);

            // Add plays for Inputs.
            var addPlayCmd = new AddPlayToyAndSetActiveCommand(Facade,
                new AddPlayMeasurementTargetCommand(Facade, driftCheck.GetTouchstoneBucket()));
            // The play is added as a nested command, after the drift check cubby is already
            // recorded for undo.
            DoNestedCommand(addPlayCmd, cancelToken);

            RequestDirtSweep();
        }
    }
}

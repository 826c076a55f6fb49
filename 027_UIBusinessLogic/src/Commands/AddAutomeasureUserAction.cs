/*
 * Offers an "add automeasure" action and the command that carries it out. The user action builds a
 * prompt workflow in this order: pick an instrument (unless the selected one is used), run
 * AddAutoMeasureCommand through an AddToyStep that stores the result in a shared holder, show that
 * toy's properties, then add touchstone inputs. The last two steps read the holder through
 * lambdas. The command creates the AutoMeasurePoints under the instrument, records it for undo,
 * and adds an active measurement-target play for its touchstone bucket as a nested command.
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
    public class AddAutomeasureUserAction : SubscribingUserAction
    {
        /// <summary>
        /// Context hook that offers the action only when exactly one cubby is selected, and binds
        /// it to that selection. The view-model and toy lists are ignored.
        /// </summary>
        public static void AddUserActionsForContext(IFacade facade, List<IUserAction> actionList, List<ICubbyViewModel> cubbyVMs, List<IToyViewModel> _, List<Toy> __)
        {
            if(cubbyVMs.Count == 1)
            {
                actionList.Add(new AddAutomeasureUserAction(facade) { UseSelectedInstrument = true });
            }
        }
        public override string IconResource { get; } = "AutomeasureIcon";

        public AddAutomeasureUserAction(IFacade facade) : base(facade)
        {
        }

        protected override async Task OnExecute()
        {
            // The holders carry values between steps. The instrument picked in one step is read by
            // the next step's factory, and the created toy is read by the later steps.
            var automeasureHolder = new ToyHolder<AutoMeasurePoints>();
            var instrumentHolder = new ToyHolder<Instrument>();
            var steps = new List<IPromptStep>();
            if (!UseSelectedInstrument)
            {
                steps.Add(new SelectInstrumentStep(Facade, instrumentHolder));
                // The factory lambda reads instrumentHolder.Toy when it is invoked, not when the
                // list is built.
                steps.Add(new AddToyStep<AutoMeasurePoints>(Facade, () => new AddAutoMeasureCommand(Facade, instrumentHolder.Toy), automeasureHolder));
            }
            else
            {
                // Single throws unless exactly one context toy is an Instrument. CanExecute checks
                // the same count.
                var contextInstrument = (Instrument)ContextToys.Single(t => t is Instrument); ;
                steps.Add(new AddToyStep<AutoMeasurePoints>(Facade, () => new AddAutoMeasureCommand(Facade, contextInstrument), automeasureHolder));
            }

            // The lambda defers reading the holder until the step runs, after AddToyStep has
            // filled it.
            steps.Add(new ShowToyPropertiesStep(Facade,  () => automeasureHolder.Toy.Yield()));
            steps.Add(new AddTouchstoneInputsStep(Facade, () => automeasureHolder.Toy));

            // The workflow names AddAutoMeasureCommand's type as the single command to log to the
            // script recorder.
            Facade.PromptingManager.BeginPrompt(new PromptWorkflow(Facade, steps, () => MenuTitle)
            {
                LogSingleCommandToScriptRecorder = typeof(AddAutoMeasureCommand)
            });
        }

        protected override Subscriptions Subscription => Subscriptions.InstrumentExistenceInFacade;

        public override string MenuTitle => Strings.Add_Automeasure;
        public override string Tooltip => TooltipStrings.Add_Automeasure_Tooltip;

        /// <summary>
        /// When bound to the selection, the action is enabled only if exactly one context toy is an
        /// instrument. Otherwise the prompt supplies the instrument.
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

    public class AddAutoMeasureCommand : CommandWithToyResult<AutoMeasurePoints>
    {
        public override System.Exception CanExecuteException => null;

        public AddAutoMeasureCommand(IFacade facade, Instrument toy) : base(facade) { InstrumentToy = toy; }

        public Instrument InstrumentToy { get; set; }

        /// <summary>
        /// Null while NewToy is null.
        /// </summary>
        public int? NumberOfPasses => NewToy?.NumberOfPasses;

        public double? DelayBetweenPasses => NewToy?.DelayBetweenPasses;

        public override string Description { get => Strings.Add_Automeasure; set { } }

        public IEnumerable<Toy> Sources { get; set; }

        public override void Do(System.Threading.CancellationToken cancelToken = default)
        {
            // With no instrument, nothing is created and no dirt sweep is requested.
            if (InstrumentToy == null)
            {
                return;
            }

            Instrument instrumentToy = InstrumentToy;

            var automeasure = new AutoMeasurePoints();

            // Strings.Automeasure + 1 is string concatenation, so the default name ends in "1".
            Cubby automeasureCubby = Building.AddAutoMeasurePoints(Strings.Automeasure + 1, instrumentToy, automeasure);
            AddToUndo(automeasureCubby, cancelToken);

            // Add plays for Inputs.
            var addPlayCmd = new AddPlayToyAndSetActiveCommand(Facade,
                new AddPlayMeasurementTargetCommand(Facade, automeasure.GetTouchstoneBucket()));
            // Running the play command nested records it with this command rather than as a
            // separate step.
            DoNestedCommand(addPlayCmd, cancelToken);

            RequestDirtSweep();
        }
    }
}

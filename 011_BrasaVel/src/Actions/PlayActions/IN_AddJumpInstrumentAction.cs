using System;
using System.ComponentModel;
using BrasaVel.Actions.Base;
using BrasaVel.Data;
using GARSALIA.Core.Annotations;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Play_Toys;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Models;
using UI.BusinessLogic.Scripting;
using UI.BusinessLogic.ViewModels.Toys.PlayToys;
using UI.Interfaces.Data;
using UI.Localization;

namespace BrasaVel.Actions.PlayActions
{
    /// <summary>
    /// Scripting command for Add Jump Instrument Action
    /// </summary>
    [Category("Play Actions")]
    [ExposeToScripting(Description = "Add Jump Instrument action.")]
    public class IN_AddJumpInstrumentAction : IN_AddActionWithDataBase<
        AddPlayToyWithDataCommand<PlayJumpInstrument, Instrument>, PlayJumpInstrument, Instrument>
    {
        /// <inheritdoc />
        protected override void OnSetThisFromCommand(AddPlayToyWithDataCommand<PlayJumpInstrument, Instrument> cmd)
        {
            base.OnSetThisFromCommand(cmd);
            // The placeholder "pick" text means no instrument chosen, so it is stored as null and
            // the user picks at run time.
            if (string.IsNullOrWhiteSpace(FromInstrument) || FromInstrument.Equals(Strings.Pick))
            {
                FromInstrument = null;
            }
            // Blank, null or the new-instrument text all normalise to the new-instrument marker,
            // which HarvestResults treats as no destination change.
            if (string.IsNullOrWhiteSpace(ToInstrument) || ToInstrument.Equals(PropertyStrings.New_Instrument))
            {
                ToInstrument = PropertyStrings.New_Instrument;
            }
        }

        /// <summary>
        /// Override this property, returning the created command.
        /// Do not run the command, just create it.
        /// Throw and exception if this object's field values are not all valid.
        /// </summary>
        /// <returns>The command created from this class instance</returns>
        protected override AddPlayToyWithDataCommand<PlayJumpInstrument, Instrument> OnGetCommandFromThis()
        {
            // The source instrument is resolved before the command exists because the toy is
            // created with it as its data; a bad name fails here.
            InputValidator.Parse(() => FromInstrument, out Instrument from);
            return new AddPlayToyWithDataCommand<PlayJumpInstrument, Instrument>(
                CurrentFacade, "Jump Instrument", CurrentFacade.PlayToysManager.ActivePlayList, from,
                "Jump Instrument");
        }

        /// <summary>
        /// THIS is where we do most of the work. Harvest the created play toy into the script instance. Attempt all
        /// field changes allowed for the play toy, but only if they are not hampered by validation mechanisms. For
        /// example, if the script author specifies two instruments but the instruments are on different lines--we
        /// can't do anything about that. Use the script import override code book to check that those are allowed
        /// changes for script authors and end users. This code is run after the command has been run.
        /// </summary>
        protected override void HarvestResults()
        {
            if (!CommonInit(_command.Facade, _command.NewToy))
            {
                throw new ScriptCommandException(CommandStrings.Play_Action_Initialization_Failure);
            }

            IToyViewModel tmpVm = _command.Facade.ViewModelManager.ViewModelForToy(_command.NewToy);
            // Only the type is checked; the view model itself is not used beyond the static
            // PromptSelectable call.
            if (tmpVm is PlayJumpInstrumentViewModel)
            {
                Instrument toInstrument = null;
                // The new-instrument marker is never parsed as a name, so toInstrument stays null
                // and the destination is left as created.
                if (ToInstrument != PropertyStrings.New_Instrument)
                {
                    InputValidator.Parse(() => ToInstrument, out toInstrument);
                }
                // The destination is changed only when the chosen instrument is selectable for the
                // current destination and data; otherwise it is left silently as is.
                if (toInstrument != null && PlayJumpInstrumentViewModel.PromptSelectable(_command.Facade, toInstrument,
                        _command.NewToy.GetDestinationInstrument(), _command.NewToy.GetData()))
                {
                    _command.NewToy.SetDestinationInstrument(toInstrument);
                }
            }
        }

        /// <summary>
        /// Parameterless constructor leaves both instruments null.
        /// </summary>
        public IN_AddJumpInstrumentAction()
        {
        }

        /// <summary> </summary>
        /// <param name="messageText">The text to display alongside the GUI interrupt.</param>
        /// <param name="skipDisplay">True: An alert pops up in the app, but does not halt the program.  The script should take in information programmatically.</param>
        /// <param name="automaticallyAdvance">Upon running this action, the UI automatically advances rather than wating for the UI to be revealed by the user.</param>
        /// <param name="showMessage">Show the message on the main UI</param>
        /// <param name="enableMessageTimeout"><c>true</c> to enable message timeout</param>
        /// <param name="timeoutDuration">The duration in seconds before the timeout occurs</param>
        /// <param name="fromInstrument">The instrument to pick from instrument</param>
        /// <param name="toInstrument">The instrument to pick to instrument</param>
        public IN_AddJumpInstrumentAction(string messageText = "", bool skipDisplay = false,
            bool automaticallyAdvance = false, bool showMessage = false, bool enableMessageTimeout = false,
            double timeoutDuration = 1, string fromInstrument = null, string toInstrument = null) : base(
            messageText, skipDisplay, automaticallyAdvance, showMessage, enableMessageTimeout, timeoutDuration)
        {
            FromInstrument = fromInstrument;
            ToInstrument = toInstrument;
        }

        /// <summary>
        /// Input - Instrument to pick from. If null the user will pick from a list of all valid instruments.
        /// </summary>
        [CanBeNull]
        [ViewModelToyInput("Instrument to jump from", typeof(PlayJumpInstrumentViewModel), typeof(PlayJumpInstrument),
            typeof(Instrument), (PrescribedChild)13, null, 6, false, "", MappedArgument = "NewToy")]
        public string FromInstrument { get; set; }

        /// <summary>
        /// Input - Instrument to jump to. If null, will default to the default instrument.
        /// </summary>
        [CanBeNull]
        [ViewModelToyInput("Instrument to jump to", typeof(PlayJumpInstrumentViewModel), typeof(PlayJumpInstrument),
            typeof(Instrument), (PrescribedChild)4, null, 7, false, "", MappedArgument = "NewToy")]
        public string ToInstrument { get; set; }

        /// <summary>
        /// Returns a message describing what the command will do
        /// </summary>
        public override string Description =>
            $"{Strings.Add} {CommandStrings.Jump} {Strings.Instrument} {Strings.Action}";
    }
}

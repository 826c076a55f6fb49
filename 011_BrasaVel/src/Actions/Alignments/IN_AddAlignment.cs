using System.Collections.Generic;
using BrasaVel.Actions.Base;
using BrasaVel.Data;
using GARSALIA.Core.Annotations;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Commands.Instruments;
using UI.Interfaces.Commands.Base;

namespace BrasaVel.Actions.Alignments
{
    /// <summary>
    /// Base of the script actions that add an alignment of one kind (set by the subclass in
    /// _alignmentBehavior) for one or more instruments, then fill its inputs.
    /// </summary>
    public abstract class IN_AddAlignment : ScriptingCommandWithFacade<AddAlignmentCommand>
    {
        protected AlignmentBehavior _alignmentBehavior;

        /// <summary>
        /// The command that created the alignment; set when the results are harvested.
        /// </summary>
        protected AddAlignmentCommandForScripting _typedMappedCommand;

        protected IN_AddAlignment()
        {
        }

        protected IN_AddAlignment(string instrument, bool setAsActive)
            : this(instrument == null ? null : new List<string> { instrument }, setAsActive)
        {
        }

        protected IN_AddAlignment(List<string> instruments, bool setAsActive)
        {
            Instruments = instruments;
            SetAsActive = setAsActive;
        }

        [CanBeNull]
        [ListInput("List of instruments.", typeof(string), typeof(Instrument), null, 0, false, "None", ExcludeFromValidation = true)]
        public List<string> Instruments { get; set; }

        [Input("Set as active?", 1, false, "True")]
        public bool SetAsActive { get; set; } = true;

        [Output("Created alignment - set after Run().")]
        public virtual IN_Alignment NewAlignment { get; protected set; }

        public override bool IsMultiConstructor => true;

        private List<Instrument> ParseInstruments()
        {
            InputValidator.Parse(() => Instruments, out List<Instrument> instruments);
            return instruments ?? new List<Instrument>();
        }

        protected override AddAlignmentCommand OnGetCommandFromThis()
        {
            return new AddAlignmentCommand(CurrentFacade, ParseInstruments().FirstOrDefault(), _alignmentBehavior);
        }

        /// <summary>
        /// Scripts create the alignment with the scripting command, which takes several instruments.
        /// </summary>
        protected override ICommandBase MappedCommand =>
            new AddAlignmentCommandForScripting(CurrentFacade, ParseInstruments(), _alignmentBehavior, SetAsActive);

        protected override void OnSetThisFromCommand(AddAlignmentCommand cmd)
        {
            base.OnSetThisFromCommand(cmd);
            SetInputs(cmd, MappedSetCommand as IN_AddAlignment ?? this);
        }

        /// <summary>
        /// Fills the script arguments of scriptCmd from a recorded command.
        /// </summary>
        protected virtual void SetInputs(AddAlignmentCommand cmd, IN_AddAlignment scriptCmd)
        {
            var instruments = cmd.AlignmentToy?.GetInstruments();
            scriptCmd.Instruments = instruments?.Any() == true
                ? instruments.Select(i => i.GetPath()).ToList()
                : cmd.AlignInstrument == null ? null : new List<string> { cmd.AlignInstrument.GetPath() };
        }

        protected override void HarvestResults()
        {
            _typedMappedCommand = _mappedCommand as AddAlignmentCommandForScripting;
            if (_typedMappedCommand?.AlignmentToy == null)
            {
                return;
            }
            WaitForChanges();
            AddAlignmentInputs();
            PostAlignment();
        }

        /// <summary>
        /// Copies the subclass's inputs into the new alignment.
        /// </summary>
        protected abstract void AddAlignmentInputs();

        /// <summary>
        /// Runs after the inputs are added: wraps the new alignment as NewAlignment.
        /// </summary>
        protected virtual void PostAlignment()
        {
            WaitForChanges();
            NewAlignment = new IN_Alignment(CurrentFacade, _typedMappedCommand.AlignmentToy.GetPath(false));
        }

        /// <summary>
        /// Makes the first invalid input of the bucket the measurement target of the alignment's
        /// first instrument, so measuring starts there.
        /// </summary>
        protected async Task SetFirstInvalidInput(Toy inputBucket)
        {
            var instrument = _typedMappedCommand?.AlignInstruments?.FirstOrDefault();
            var firstInvalid = inputBucket?.Children.Select(c => c.GetToy()).Where(t => t is not InputBucket)
                .Select(CurrentFacade.ViewModelManager.ViewModelForToy).FirstOrDefault(vm => vm != null && !vm.IsValid);
            if (instrument != null && firstInvalid?.GetToy() is IMeasurementTarget target)
            {
                await new SetMeasurementTargetCommand(CurrentFacade, instrument, target, true, false).Run();
            }
        }
    }
}

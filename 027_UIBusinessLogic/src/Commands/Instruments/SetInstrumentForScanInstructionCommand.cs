/*
 * Sets or replaces the instrument referenced by a scan instruction set, with undo and redo. Do
 * saves the current instrument before making the change. Every apply, from Do, Undo or Redo, first
 * deletes any existing instrument reference through a nested delete command. It then assigns the
 * target instrument when it is not null, marks the enclosing measure-perimeters play toy dirty and
 * requests a dirt sweep. Assigning an instrument also corrects out-of-range area and line scan
 * settings of every scan instruction in the set against that instrument's defaults, and shows a
 * toast when any were reset.
 */
using System;
using System.Threading;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Play_Toys;
using GARSALIA.Instruments;
using GARSALIA.Logging;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels.Toasts;
using UI.Injection;
using UI.Interfaces;
using UI.Interfaces.Commands;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Commands.Instruments
{
    public class SetInstrumentForScanInstructionCommand : CommandBase
    {
        private readonly ScanInstructionSetToy _instruction;
        private readonly Instrument _newInstrument;
        /// <summary>
        /// Captured in Do before the change. It may be null, in which case Undo only removes the
        /// current reference.
        /// </summary>
        private Instrument _previousInstrument;

        public override Exception CanExecuteException
        {
            get {
                if (_instruction.Locked) {
                    return new CommandFailureException(Localization.CommandStrings.CommandPreventedToyLocked);
                }

                return null;
            }
        }

        public SetInstrumentForScanInstructionCommand(IFacade facade, Instrument newInstrument, ScanInstructionSetToy instruction) : base(facade)
        {
            _newInstrument = newInstrument;
            _instruction = instruction;
        }

        public override void Do(CancellationToken cancelToken = default)
        {
            if (CanExecuteException != null) {
                throw CanExecuteException;
            }

            _previousInstrument = _instruction.Instrument;
            SetInstrument(_newInstrument, cancelToken);
        }

        public override void Undo()
        {
            // Undo goes through the same path as Do, so the nested delete and the parameter
            // correction run again.
            SetInstrument(_previousInstrument, CancellationToken.None);
        }

        public override void Redo()
        {
            SetInstrument(_newInstrument, CancellationToken.None);
        }

        public override string Description
        {
            get => Localization.Strings.Select_Instrument;
            set {}
        }

        private void SetInstrument(Instrument instrument, CancellationToken cancelToken)
        {
            // The removal runs whenever any instrument is set, even when it is the same one being
            // applied.
            if (CurrentInstrumentNeedsToBeRemoved) {
                DoNestedCommand(DeleteCurrentInstrument, cancelToken);
            }

            // A null target leaves the set without an instrument after the delete.
            if (instrument != null) {
                Set(instrument);
            }

            SendUpdateEventToUi();
        }

        private bool CurrentInstrumentNeedsToBeRemoved => _instruction.Instrument != null;

        private void SendUpdateEventToUi()
        {
            // The parent is the first PlayMeasurePerimetersToy found on the first path from the
            // set up to the root.
            PlayMeasurePerimetersToy parentToy = GetParentPlayToy;
            Building.ComputeEngine.MarkDirty(parentToy);
            RequestDirtSweep();
        }

        private PlayMeasurePerimetersToy GetParentPlayToy
        {
            get => _instruction.GetFirstInstanceOfTypeInFirstPathToRoot<PlayMeasurePerimetersToy>();
        }

        /// <summary>
        /// Each access builds a new helper, and its Delete property builds a new DeleteCommand, so
        /// every apply gets a fresh nested command.
        /// </summary>
        private DeleteInstrumentForScanInstruction DeleteReferenced => new(Facade, _instruction);
        
        // If there is a different instrument currently set, add a nested EmbeddedCommand to first remove it.
        private ICommandBase DeleteCurrentInstrument => DeleteReferenced.Delete; 

        // Set the instrument to the item.
        private void Set(Instrument instrumentToSet)
        {
            _instruction.Instrument = instrumentToSet;
            UpdateScanInstructionRanges(instrumentToSet);
        }

        private class DeleteInstrumentForScanInstruction
        {
            private readonly IFacade _facade;
            private readonly ScanInstructionSetToy _instruction;

            public DeleteInstrumentForScanInstruction(IFacade facade, ScanInstructionSetToy instruction)
            {
                _facade = facade;
                _instruction = instruction;
            }

            public ICommandBase Delete => new DeleteCommand(_facade, [InstrumentReferenceCubby], DeletionMode.Default);
            /// <summary>
            /// Relies on the instrument reference being the first child of the set's instrument
            /// bucket; only that child is deleted.
            /// </summary>
            private Cubby InstrumentReferenceCubby => _instruction.GetInstrumentBucket().Children[0];
        }

        /// <summary>
        /// Update scan instruction line and area scan settings based on the different properties of the new instrument.
        /// </summary>
        private void UpdateScanInstructionRanges(Instrument instrument)
        {
            if (instrument == null) return;

            var (areaDefaults, lineDefaults) = ScanParameterRangeEnforcer.GetDefaults(instrument.InstId);

            bool anyChanges = false;

            // The |= operator evaluates every call, so each scan instruction is corrected even
            // after an earlier one has already reported a change.
            foreach (var scanInstruction in _instruction.GetScanInstructions()) {
                anyChanges |= ScanParameterRangeEnforcer.CorrectOutOfRangeParameters(
                    scanInstruction.AreaScanSettings,
                    scanInstruction.LineScanSettings,
                    areaDefaults,
                    lineDefaults
                );
            }

            if (anyChanges) {
                var payload = new ShowToastPayload(Localization.Strings.Select_Instrument, Localization.CommandStrings.ScanParametersResetToDefaults, ToastSeverity.Notification) {
                    ToastIcon = "InfoIcon"
                };

                // The toast is sent through the Prism event aggregator resolved from the IoC
                // container.
                IoC.Current.Container.GetInstance<Prism.Events.IEventAggregator>().GetEvent<ShowToastEvent>().Publish(payload);
            }
        }
    }
}

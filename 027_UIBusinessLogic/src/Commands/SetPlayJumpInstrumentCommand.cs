/*
 * Undoable command that points a PlayJumpInstrument at a source instrument and a destination
 * instrument. Do refuses to run while the play toy is locked, records the current pair and then
 * applies the new pair through SetData; Undo applies the recorded pair the same way. SetData
 * always stores the source, but keeps the destination only when both instruments have view models,
 * neither is of type EOL, and they share PluginId and InstId; otherwise the destination is
 * cleared. It then requests a sweep and reports the toy update.
 */
using System;
using System.Threading;
using UI.BusinessLogic.Base;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Play_Toys;
using GARSALIA.Instruments.PluginSupport;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
    public class SetPlayJumpInstrumentCommand : CommandBase
    {
        private readonly Instrument _fromInstrument;
        private readonly Instrument _destinationInstrument;
        private readonly PlayJumpInstrument _playJumpInstrument;

        private Instrument _previousFromInstrument;
        private Instrument _previousDestinationInstrument;

        /// <summary>
        /// Built fresh from the Locked flag on every read, which is why Do reads it once to test
        /// and again to throw.
        /// </summary>
        public override Exception CanExecuteException
        {
            get
            {
                if (!_playJumpInstrument.Locked)
                    return null;
                return new CommandFailureException(CommandStrings.CommandPreventedToyLocked);
            }
        }

        public SetPlayJumpInstrumentCommand(IFacade facade,
                                   Instrument fromInstrument,
                                   Instrument destinationInstrument,
                                   PlayJumpInstrument playJumpInstrument)
            : base(facade)
        {
            _fromInstrument = fromInstrument;
            _destinationInstrument = destinationInstrument;
            _playJumpInstrument = playJumpInstrument;
        }

        private void SetData(Instrument fromInstrument, Instrument destinationInstrument)
        {
            _playJumpInstrument.SetData(fromInstrument);
            // A null instrument gives a null view model, which makes the check below clear the
            // destination.
            var fromViewModel = fromInstrument != null ? fromInstrument.GetViewModel<ViewModels.Toys.InstrumentToyViewModel>(Facade) : null;
            var destinationViewModel = destinationInstrument != null ? destinationInstrument.GetViewModel<ViewModels.Toys.InstrumentToyViewModel>(Facade) : null;
            // The null checks come first, so PluginId and InstId are read only when both
            // instruments exist. For example, two instruments with the same PluginId but different
            // InstId store a null destination while the source is still stored.
            if (fromViewModel == null || destinationViewModel == null ||
                fromViewModel.Type == InstType.EOL || destinationViewModel.Type == InstType.EOL ||
                fromInstrument.PluginId != destinationInstrument.PluginId ||
                fromInstrument.InstId != destinationInstrument.InstId)
            {
                destinationInstrument = null;
            }
            _playJumpInstrument.SetDestinationInstrument(destinationInstrument);
            RequestDirtSweep();
            Building.OnToyUpdate(_playJumpInstrument);
        }

        public override void Do(CancellationToken cancelToken = new CancellationToken())
        {
            if (CanExecuteException != null)
                throw CanExecuteException;
            // Must be read before SetData overwrites them, since Undo restores exactly these
            // values.
            _previousFromInstrument = _playJumpInstrument.GetData();
            _previousDestinationInstrument = _playJumpInstrument.GetDestinationInstrument();
            SetData(_fromInstrument, _destinationInstrument);
        }

        /// <summary>
        /// Skips the lock check that Do makes and reapplies the old pair through the same
        /// destination filter.
        /// </summary>
        public override void Undo()
        {
            SetData(_previousFromInstrument, _previousDestinationInstrument);
        }

        public override string Description { get => Strings.Set_Instrument_Jump_Target; set {} }
    }
}

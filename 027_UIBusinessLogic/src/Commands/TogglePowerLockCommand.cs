/*
 * Sets an instrument's power lock to the value given at construction and restores the earlier
 * state on Undo. Do waits for the instrument's view model, records PowerLockEnabled before
 * writing, and then passes the new value to TogglePowerLock on the live instrument. Undo passes
 * the recorded value the same way.
 */
using System;
using System.Threading;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Commands
{
    public class TogglePowerLockCommand : CommandBase
    {
        private readonly Instrument _instrument;
        private readonly bool _newValue;
        /// <summary>
        /// Recorded on each Do, so Undo restores the state seen by the latest Do. Before any Do it
        /// is false.
        /// </summary>
        private bool _previous;


        public override Exception CanExecuteException => null;

        public override string Description { get; set; }

        public TogglePowerLockCommand(IFacade facade,Instrument instrument, bool newValue) : base(facade)
        {
            _instrument = instrument;
            _newValue = newValue;
        }

        private void SetPowerLock(InstrumentToyViewModel instrumentVm,bool value)
        {
            instrumentVm.LiveInstrumentVM.LiveInstrument.TogglePowerLock(value);
        }

        public override void Do(CancellationToken cancelToken = default)
        {
            var instrumentVm = Facade.ViewModelManager.WaitForToyToBeWrapped(_instrument) as InstrumentToyViewModel;
            _previous = instrumentVm.LiveInstrumentVM.LiveInstrument.PowerLockEnabled;

            SetPowerLock(instrumentVm, _newValue);
        }

        public override void Undo()
        {
            var instrumentVm = Facade.ViewModelManager.WaitForToyToBeWrapped(_instrument) as InstrumentToyViewModel;
            SetPowerLock(instrumentVm, _previous);
        }
    }
}

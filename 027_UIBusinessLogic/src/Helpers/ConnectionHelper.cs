/*
 * Sorts an instrument into absent, not connected or connected by getting its wrapped view model
 * and checking whether a live instrument view model exists. GetLiveInstrumentVmCheckingConnection
 * runs that check, returns the live view model when connected and throws an exception in both
 * other cases.
 */
using GARSALIA.Data.Metrology;
using System;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Helpers
{
    public static class ConnectionHelper
    {
        public static InstrumentConnectionStatus ConnectionCheck(IFacade facade, Instrument instrument)
        {
            if (instrument is null)
            {
                return new InstrumentConnectionStatus{ ConnectionStatus = ConnectionStatus.NoInstrument };
            }

            // Blocks until the view model manager has wrapped the instrument, and the cast expects
            // that wrapper to be an InstrumentToyViewModel.
            var instrumentViewModel = (InstrumentToyViewModel)facade.ViewModelManager.WaitForToyToBeWrapped(instrument);
            var liveInstrumentVm = instrumentViewModel.LiveInstrumentVM;

            if (liveInstrumentVm is null) 
            {
                return new InstrumentConnectionStatus{ ConnectionStatus = ConnectionStatus.NotConnected };
            }

            return new InstrumentConnectionStatus { ConnectionStatus = ConnectionStatus.Connected, LiveInstrumentVm = liveInstrumentVm };
        }

        public static LiveInstrumentViewModel GetLiveInstrumentVmCheckingConnection(IFacade facade, Instrument instrument)
        {
            var connectionStatus = ConnectionCheck(facade, instrument);

            switch (connectionStatus.ConnectionStatus)
            {
                case ConnectionStatus.Connected:
                    return connectionStatus.LiveInstrumentVm;
                case ConnectionStatus.NotConnected:
                    // Not connected becomes a command failure whose localized message names the
                    // instrument.
                    throw new CommandFailureException(InstrumentConnectionStatus.MustBeConnectedMessage(instrument.Name));
                // A null instrument reaches this branch and raises ArgumentOutOfRangeException.
                case ConnectionStatus.NoInstrument:
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}

/*
 * Dialog shown when an instrument fails to connect, letting the user pick one of the offered
 * connections for that instrument. Each connection is wrapped with plugin info looked up from its
 * own plugin and instrument id, and the first one is preselected. Accept runs a swap command that
 * maps the instrument to the chosen connection and closes. Cancel only closes.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using GARSALIA.Instruments;
using GARSALIA.Instruments.PluginSupport;
using Prism.Commands;
using UI.BusinessLogic.Bindables.Instruments;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Localization;

namespace UI.BusinessLogic.ViewModels
{
    public class SwapInstrumentDialogViewModel : ViewBoss
    {
        private readonly GARSALIA.Data.Metrology.Instrument _instrumentToSwap;
        private ConnectionAttributesWrapper _selected;

        public List<ConnectionAttributesWrapper> ConnectionsAvailable { get; }

        //---------------------------------------------------------------------
        public SwapInstrumentDialogViewModel(List<ConnectionAttributes> connectionsAvailable,
            GARSALIA.Data.Metrology.Instrument instrumentToSwap)
            : base(new WindowParameters(null, true, null, true, true), null, true, true, true, true)
        {
            _instrumentToSwap = instrumentToSwap;

            ConnectionsAvailable = new List<ConnectionAttributesWrapper>();

            foreach (var c in connectionsAvailable)
            {
                // Both the plugin and the instrument id come from each connection, so every choice
                // is described under its own plugin.
                var info = InstrumentPluginManager.GetInstInfo(c.PluginAndInstrument);
                ConnectionsAvailable.Add(new ConnectionAttributesWrapper(info, c));
            }
            // First() throws on an empty list, so callers must pass at least one connection.
            _selected = ConnectionsAvailable.First();
        }

        public ConnectionAttributesWrapper Selected
        {
            get => _selected;
            set
            {
                _selected = value;
                RaisePropertyChanged(nameof(Selected));
            }
        }

        public ICommand Cancel => new DelegateCommand(ForceClose);

        public ICommand Accept => new DelegateCommand(() =>
        {
            ConnectionAttributes connectionAttributes = _selected.ConnectionParams;

            // One-entry map, since the swap command takes instruments paired with connections and
            // this dialog swaps a single instrument.
            Dictionary<GARSALIA.Data.Metrology.Instrument, ConnectionAttributes> chosenInstrument = new()
            {
                { _instrumentToSwap, connectionAttributes }
            };

            SwapInstrumentCommand command = new(Facade, chosenInstrument);
            // Runs the command directly, then closes the window.
            command.Run();

            ForceClose();
        });

        public override string Title => PropertyStrings.Failed_to_Connect;
    }
}

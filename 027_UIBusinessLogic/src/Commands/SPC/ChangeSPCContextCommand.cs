/*
 * Switches the active SPC context node and reconnects instruments to match it. Do records the
 * building's current context, activates the new node and returns early if no instrument is
 * connected. Otherwise it disconnects all connected instruments in one nested command, then
 * reconnects only those whose holder cubby has an equivalent instrument in the new context. Undo
 * undoes the nested commands in reverse order and reactivates the recorded context.
 */
using GARSALIA.Data.Metrology;
using System.Threading;
using System;
using UI.Interfaces.Data;
using UI.Localization;
using UI.BusinessLogic.Base;
using UI.Interfaces;
using System.Linq;

namespace UI.BusinessLogic.Commands.SPC
{
    public class ChangeSPCContextCommand : CommandBase
    {
        public override Exception CanExecuteException { get { return null; } }

        private ContextNode _newContext;
        private ContextNode _previousContext;

        /// <summary>
        /// Both stay null when no instrument was connected; _connectCmd also stays null when no
        /// equivalent instrument exists. Undo skips null commands with ?.
        /// </summary>
        private DisconnectInstrumentCommand _disconnectCmd;
        private ConnectInstrumentCommand _connectCmd;

        public ChangeSPCContextCommand(IFacade facade, ContextNode newContext) : base(facade)
        {
            _newContext = newContext;
        }

        public override void Do(CancellationToken cancelToken = default(CancellationToken))
        {
            _previousContext = Facade.Building.Context;
            Facade.SPCManager.ActivateSPCNode(_newContext);

            // Disconnect all instruments
            if (!Facade.InstManager.ConnectedInstruments.Any())
                return;

            // The toys are captured before the disconnect so the same list can be mapped to the
            // new context afterwards.
            var connectedInstrumentsList = Facade.InstManager.ConnectedInstruments
                .Select(i => (Instrument)i.GetToy())
                .ToList();

            _disconnectCmd = new DisconnectInstrumentCommand(Facade, connectedInstrumentsList, false, true);
            DoNestedCommand(_disconnectCmd, cancelToken);

            // Reconnect only those that have equivalent cubbies in the new context.
            var instrumentsToConnect = connectedInstrumentsList
                .Select(i => Facade.Building.GetEquivalentCubbyForContext(i.GetFirstHolderOfMe())?.GetToy() as Instrument)
                .Where(i => i != null)
                .ToList();

            // If, for example, two instruments were connected and only one has an equivalent
            // cubby, only that one is reconnected.
            if (instrumentsToConnect.Any())
            {
                _connectCmd = new ConnectInstrumentCommand(Facade, instrumentsToConnect);
                DoNestedCommand(_connectCmd, cancelToken);
            }
        }

        public override void Undo()
        {
            // Undo in reverse order of Do
            _connectCmd?.Undo();    // connect was last 'do'
            _disconnectCmd?.Undo(); // disconnect was first 'do'
            // The restored context comes from Facade.Building.Context as read at the start of Do.
            Facade.SPCManager.ActivateSPCNode(_previousContext);
        }

        public override string Description
        {
            get { return CommandStrings.Change_Context; }
            set { }
        }
    }
}

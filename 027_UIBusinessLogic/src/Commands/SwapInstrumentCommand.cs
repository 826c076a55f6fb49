/*
 * Moves instruments to new connection attributes and reconnects them, keeping enough to reverse
 * the swap. For each instrument, Do writes the new attributes onto its view model, updates its
 * graphics for the new instrument id, runs a ConnectInstrumentCommand directly and records that
 * command with the attributes it replaced. Undo walks those records, undoing each connection that
 * connected something and writing the old attributes back the same way. A locked instrument blocks
 * the whole swap before any attributes change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using GARSALIA.Instruments;
using GARSALIA.Instruments.PluginSupport;
using GARSALIA.Logging;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.ViewModels;
using UI.BusinessLogic.ViewModels.Toasts;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Data;
using UI.Interfaces.Dialogs;
using UI.Interfaces.Managers;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
    public class SwapInstrumentCommand : CommandBase
    {

        /// <summary>
        /// Keys are the instruments to change; values are the attributes each should take.
        /// </summary>
        private readonly Dictionary<Instrument, ConnectionAttributes> _toSwap;

        private List <(ConnectInstrumentCommand, ConnectionAttributes, Instrument)> _previousConnectionParameters = new List<(ConnectInstrumentCommand, ConnectionAttributes, Instrument)>();

        public override Exception CanExecuteException
        {
            get
            {
                return _toSwap.Keys.Any(t => t.Locked) ? new CommandFailureException(CommandStrings.CommandPreventedToyLocked) : null;
            }
        }

        public SwapInstrumentCommand(IFacade facade, Dictionary<Instrument, ConnectionAttributes> toSwap) : base(facade)
        {
            _toSwap = toSwap;
        }

        
        /// <summary>
        /// The current attributes are captured via MakeCopy before the new ones are written, and
        /// Undo passes that returned value back in; the graphics update takes its instrument id
        /// from the attributes being applied.
        /// </summary>
        private ConnectionAttributes SetConnectionParametersAndInstInfo(Instrument instrument, ConnectionAttributes connectionAttributes)
        {
            var instId = connectionAttributes.PluginAndInstrument.InstId;

            var instrViewModel = (InstrumentToyViewModel)Facade.ViewModelManager.WaitForToyToBeWrapped(instrument);
            var oldAttributes = instrViewModel.ConnectionAttributes.MakeCopy();

            instrViewModel.SetConnectionParametersOnWrapped(connectionAttributes);

            instrViewModel.UpdateGraphicsOnInstrumentSwap(instId);
            
            return oldAttributes;
        }

        public override void Do(CancellationToken cancelToken = default(CancellationToken))
        {
            if (this.CanExecuteException != null)
            {
                throw this.CanExecuteException;
            }

            // Clearing first keeps a repeated Do from mixing in an earlier run's records.
            this._previousConnectionParameters.Clear();
            foreach (var pair in _toSwap)
            {
                var instrument = pair.Key;
                var connectionAttributes = pair.Value;

                var oldAttributes = SetConnectionParametersAndInstInfo(instrument, connectionAttributes);

                // Reconnect
                var connectCommand = new ConnectInstrumentCommand(this.Facade, instrument.YieldList());
                // Called directly rather than as a nested command, so only this command's Undo
                // reverses it.
                connectCommand.Do(cancelToken);

                this._previousConnectionParameters.Add((connectCommand, oldAttributes, instrument));


                Building.OnToyUpdate(instrument);
            }
        }

        public override void Undo()
        {
            foreach (var tuple in _previousConnectionParameters)
            {
                
                var connectCommand = tuple.Item1;
                var inst = tuple.Item3;

                var oldAttributes = tuple.Item2;

                // The connection is undone only when the command can undo and actually connected
                // something; the old attributes are restored either way.
                if (connectCommand.CanUndo && connectCommand.ConnectedInstruments.Any())
                {
                    connectCommand.Undo();
                }
                
                SetConnectionParametersAndInstInfo(inst, oldAttributes);
                Building.OnToyUpdate(inst);
            }
        }

        public override string Description
        {
            get { return CommandStrings.Swap_Instrument; }
            set { }
        }
    }
}

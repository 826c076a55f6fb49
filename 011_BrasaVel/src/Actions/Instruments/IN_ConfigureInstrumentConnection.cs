/*
 * Configures how an existing instrument, reached by its path, connects: either switching its
 * simulator on or off, or pointing it at an IP address under a given connection protocol. RunTask
 * finds the instrument, takes the ConnectionAttributes from its view model, and applies the
 * simulator setting first and the IP settings after. Asking for Simulate together with an IP
 * address is rejected. The IP step selects the protocol through an undoable GenericCommand, writes
 * the address with SetPropertyOrFieldCommand runs, then saves custom settings. AutoCompleteSource
 * offers the ConnectionProtocol values for ConnectionType.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using BrasaVel.Actions.Base;
using BrasaVel.Data;
using GARSALIA.Core;
using GARSALIA.Core.Annotations;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Instruments;
using UI.BusinessLogic;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Data;

namespace BrasaVel.Actions.Instruments
{
    [ExposeToScripting(Description = "Connect Instrument by IP Address.")]
    [Category("Instruments")]
    public class IN_ConfigureInstrumentConnection : ScriptingCommand
    {
        public IN_ConfigureInstrumentConnection()
        {
        }
        
        public IN_ConfigureInstrumentConnection(string instrument, string ipAddress = null, string connectionType = null, bool simulate = false)
        {
            Instrument = instrument;
            IPAddress = ipAddress;
            ConnectionType = connectionType;
            Simulate = simulate;
        }
        
        [Input("The instrument to configure.", 0, true)]
        public string Instrument { get; set; }

        [CanBeNull]
        [Input("IP address for instrument configuration.  Default IP address used if no IP address provided.", 1, false, "None")]
        public string IPAddress { get; set; }

        [CanBeNull]
        [EnumInput("Type of instrument connection -- USB, Wired Ethernet or Wired", enumType: typeof(ConnectionProtocol), inputOrder: 2, required: false, defaultValue:  "USB")]
        public string ConnectionType { get; set; }

        [Input("Connect to instrument through simulation?", 3, false, "False")]
        public bool Simulate { get; set; }

        protected override async Task RunTask()
        {
            // Instrument is a path resolved with FindCubby. A path that leads to a toy which is
            // not an Instrument fails the same way as a missing one.
            var instr = FindCubby(Instrument)?.GetToy() as Instrument;
            if (instr == null) throw new ScriptCommandException($@"Instrument ""{Instrument}"" not found.", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
            
            // The connection settings are read from the instrument's InstrumentToyViewModel, so
            // any other view model type leads to the failure below.
            var connAttributes = (CurrentFacade.ViewModelManager.ViewModelForToy(instr) as InstrumentToyViewModel)?.ConnectionAttributes;
            if (connAttributes == null) throw new ScriptCommandException("Cannot retrieve instrument connection Parameters!", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
            
            // The simulator step runs first, so a Simulate plus IP conflict is rejected before any
            // IP setting changes.
            ConfigureSimulateSettings(connAttributes);
            await ConfigureIpSettings(connAttributes);
        }
     
        private void ConfigureSimulateSettings(ConnectionAttributes connAttributes)
        {
            if (Simulate  && !string.IsNullOrWhiteSpace(IPAddress)) throw new ScriptCommandException("Connection configuration uses either Simulate or via IPAddress.  Cannot activate both configuration settings simultaneously.", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
            if (Simulate && !connAttributes.HasSimulator) throw new ScriptCommandException($@"Instrument ""{Instrument}"" does not have a Simulate parameter", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
            
            // RunSimulator is written and saved on every run, so a call with Simulate false also
            // switches an active simulator off.
            connAttributes.RunSimulator = Simulate;
            connAttributes.SaveCustomSettings();
        }
     
        private async Task ConfigureIpSettings(ConnectionAttributes connAttributes)
        {
            // Without an IP address only the simulator setting applies, and ConnectionType is
            // ignored.
            if (string.IsNullOrWhiteSpace(IPAddress)) return;
            
            //Only used for configuration.  Thus, connection type is required.
            if (string.IsNullOrWhiteSpace(ConnectionType)) 
                throw new ScriptCommandException("Connection type must be specified to connect through IP address", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
            
            ConnectionParameter ipConn = connAttributes.IpConnectionParameter;
            // When the instrument has no IP parameter yet, a default one is created and added to
            // its parameter list before the new address is applied.
            if (ipConn == null)
            {
                ipConn = new IpConnectionParameter("192.168.178.1");
                connAttributes.Parameters.Add(ipConn);
            }
            if(ipConn is IpConnectionParameter ipConnection && !string.IsNullOrWhiteSpace(IPAddress))
            {
                // If the address is already stored, nothing else changes, including the protocol
                // selection.
                if (ipConnection.Value != null && ipConnection.Value.Equals(IPAddress))
                    return;
                
                // The new address must respond before anything is changed; the check is skipped
                // when running under unit tests.
                if (!Globals.InUnitTest && !await ipConnection.IsCurrentConnectable(IPAddress))
                {
                    throw new ScriptCommandException($@"No Ping received from IPAddress ""{IPAddress}""", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
                }
                
                // The ConnectionType text is parsed into a ConnectionProtocol. The previous
                // selection, or None, is captured for undo.
                InputValidator.Parse<ConnectionProtocol>(() => ConnectionType, out var conn);
                ConnectionProtocol tgtProtocol = (ConnectionProtocol)conn;
                ConnectionProtocol currentSelected = connAttributes.Selected?.ConnectionParameter.Protocol ?? ConnectionProtocol.None;
                
                // Wrapping the selection in a GenericCommand lets the protocol change be undone
                // back to currentSelected.
                GenericCommand connectionAttributeCommand = new GenericCommand(CurrentFacade)
                {
                    OnDo = async () =>
                    {
                        connAttributes.SetSelected(tgtProtocol);
                    },
                    OnUndo = async () =>
                    {
                        connAttributes.SetSelected(currentSelected);
                    }};
                RunSync(connectionAttributeCommand);
                
                // The address is written only when the newly selected parameter is in use.
                // Otherwise the protocol change stands without the new address.
                if (connAttributes.SelectedConnectionParameter.InUse)
                {
                    // The parameter for the selected protocol is unwrapped from its
                    // SelectableConnectionParameter. The address is then set both there and on
                    // IpConnectionParameter, each as its own command.
                    ConnectionParameter connParam = connAttributes.Parameters.FirstOrDefault(p => p.Protocol == connAttributes.Selected.Protocol);
                    if (connParam is SelectableConnectionParameter selectableConnectionParameter)
                        connParam = selectableConnectionParameter.ConnectionParameter;
                    
                    SetPropertyOrFieldCommand setIpCommand = new SetPropertyOrFieldCommand(CurrentFacade, connParam, nameof(IpConnectionParameter.Value), IPAddress);
                    RunSync(setIpCommand);
                    
                    setIpCommand = new SetPropertyOrFieldCommand(CurrentFacade, connAttributes.IpConnectionParameter, nameof(IpConnectionParameter.Value), IPAddress);
                    RunSync(setIpCommand);

                    connAttributes.SaveCustomSettings();
                }
            }
        }
        
        [AutoCompleteEnum]
        public static(Type, List<string>) AutoCompleteSource(IFacade facade, string propertyName)
        {
            if (propertyName == nameof(ConnectionType))
            {
                // For ConnectionType, returns the ConnectionProtocol type with a list holding
                // "NA". Every other property gets (null, null).
                return (typeof(ConnectionProtocol), new(){"NA"});
            }

            return (null, null);
        }
    }
}

/*
 * Connects one named instrument over an IP-based connection, and can first switch its selected
 * protocol to or away from WiFi and override its address. The instrument is resolved and its
 * plugin connection attributes are fetched. If the current IP parameter's wireless state does not
 * match the request, the selected protocol is changed through an undoable command. The address is
 * then written if needed, settings are saved, and a connect command runs synchronously.
 */
using BrasaVel.Actions.Base;
using BrasaVel.Data;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using GARSALIA.Instruments;
using GARSALIA.Instruments.PluginSupport;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;

namespace BrasaVel.Actions.Instruments;

[Category("Instruments")]
[ExposeToScripting(Description = "Connect Instrument by IP Address.")]
[Deprecated(DeprecationReason.Replaced, "06/26/2024", ReplacementTypeName = nameof(IN_ConfigureInstrumentConnection))]
public class IN_ConnectInstrumentByIPAddress : ScriptingCommand
{
    public IN_ConnectInstrumentByIPAddress()
    { }

    public IN_ConnectInstrumentByIPAddress(string? instrument, string? ipAddress = null, bool useWiFiConnection = false)
    {
        Instrument = instrument;
        IPAddress = ipAddress;
        UseWiFiConnection = useWiFiConnection;
    }

    [Input("The instrument to connect.")]
    public string? Instrument { get; set; }

    [Input("IP address for instrument connection.  Default IP address used if no IP address provided.", false, "None")]
    public string? IPAddress { get; set; }

    [Input("Use WiFi to connect to instrument?", false, false)]
    public bool UseWiFiConnection { get; set; }

    protected override async Task RunTask()
    {
        // Resolves the named item and requires it to be an Instrument; a missing name and an item
        // that is not an instrument both end in a Failure-level exception.
        Instrument? lmrInstResolved = (FindCubby(Instrument!)?.GetToy() as Instrument) ?? throw new ScriptCommandException($"Instrument \"{Instrument}\" not found.", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);

        // Check if connection protocol reflects request
        PluginAndInst pluginInfo = new(lmrInstResolved.PluginId, lmrInstResolved.InstId);
        // Connection attributes are looked up by plugin id and instrument id; without them there
        // is nothing to select or configure, so the command fails here.
        ConnectionAttributes? connAttributes = InstrumentPluginManager.GetConnectionParameters(pluginInfo) ?? throw new ScriptCommandException($"\"{Instrument}\" connection Parameters do not exist!", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
        ConnectionParameter? connParam = connAttributes.IpConnectionParameter;
        // Switching happens only when the wireless state of the current IP parameter differs from
        // the request. For example, WiFi may be requested while the parameter is wired, or wired
        // requested while it is wireless; a null parameter counts as not wireless.
        if (((connParam?.Protocol == ConnectionProtocol.Wireless) != UseWiFiConnection))
        {
            // The previous selection is kept so the undo action can restore it; NONE is stored
            // when nothing is selected.
            ConnectionProtocol currentSelected = connAttributes.Selected?.ConnectionParameter.Protocol ?? ConnectionProtocol.NONE;
            ConnectionProtocol tgtProtocol = ConnectionProtocol.Wireless;
            // For a WiFi request the target stays Wireless; for a wired request it is taken from
            // the first non-wireless parameter found below.
            if (!UseWiFiConnection)
            {
                // connParam = null means connection parameter not set for the protocol,
                // try to use only connection parameters using other protocols
                connParam = connAttributes.Parameters.OfType<SelectableConnectionParameter>().FirstOrDefault(param => param.Protocol != ConnectionProtocol.Wireless)?.ConnectionParameter;
                // Fallback order is selectable parameters first, then IP parameters, then any
                // parameter, skipping wireless ones each time.
                if (connParam == null)
                {
                    connParam = connAttributes.Parameters.OfType<IpConnectionParameter>().FirstOrDefault(param => param.Protocol != ConnectionProtocol.Wireless);
                }
                if (connParam == null)
                {
                    connParam = connAttributes.Parameters.FirstOrDefault(param => param.Protocol != ConnectionProtocol.Wireless);
                }
                // If no non-wireless parameter exists at all, the selection is set to NONE.
                tgtProtocol = connParam?.Protocol ?? ConnectionProtocol.NONE;
            }
            // The selection change goes through a GenericCommand whose undo restores
            // currentSelected.
            GenericCommand cmd = new(CurrentFacade)
            {
                OnDo = async () => { connAttributes.SetSelected(tgtProtocol); },
                OnUndo = async () => { connAttributes.SetSelected(currentSelected); }
            };
            RunSync(cmd);
            // Re-read after the selection change so that the WiFi check and the address update
            // below act on what IpConnectionParameter now returns.
            connParam = connAttributes.IpConnectionParameter;
        }

        // if it is still not a wifi connection parameter
        // tell user to use IN_ConnectInstrument 
        if (connParam?.Protocol != ConnectionProtocol.Wireless && UseWiFiConnection)
        {
            // Reached only when WiFi was requested and the IP parameter is still not wireless,
            // even after switching.
            throw new ScriptCommandException($"Instrument \"{Instrument}\" cannot be connected through WiFi. To connect without WiFi, use IN_ConnectInstrument.", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
        }

        // A parameter that is not an IpConnectionParameter is left untouched, and any supplied
        // address is then ignored.
        IpConnectionParameter? ipPort = connParam as IpConnectionParameter;
        // The address is written only when it is non-blank and differs from the current value, and
        // it is set through a command run synchronously.
        if (ipPort != null && !string.IsNullOrWhiteSpace(IPAddress) && !ipPort.Value.Equals(IPAddress))
        {
            SetPropertyOrFieldCommand setCmd = new(CurrentFacade, ipPort, nameof(StringConnectionParameter.Value), IPAddress!, null);
            RunSync(setCmd);
        }

        // Settings are saved before connecting, so the protocol and address chosen above are
        // stored even if the connect command throws.
        connAttributes.SaveCustomSettings();
        // YieldList turns the single instrument into the sequence the connect command takes.
        var cmdInst = new ConnectInstrumentCommand(CurrentFacade, lmrInstResolved.YieldList());
        RunSync(cmdInst);
    }
}

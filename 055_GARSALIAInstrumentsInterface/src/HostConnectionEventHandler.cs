/*
 * Turns connection-level callbacks from an instrument plugin into packets on the incoming queue of
 * the shared LiveInstrumentInterface's connector. A status change to Connected also does setup:
 * the connector is registered with the backplane and event handlers are established before the
 * status packet is queued. Most handlers skip the packet when Connector is null. OnUpdate,
 * OnMeasFile and OnTransformOffsetChanged instead expect a connector to already be set.
 */
using GARSALIA.Backplane;
using GARSALIA.Logging;
using GARSALIA.Instruments.PluginSupport;

namespace GARSALIA.Instruments.Interface
{
    public class HostConnectionEventHandler : IInstrumentConnectionEventHandler
    {
        /// <summary>
        /// Static, so every handler instance logs through the same named logger.
        /// </summary>
        private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("From_Instrument_Interface");

        /// <summary>
        /// Owner whose Connector receives every packet, and whose BackPlane is used on connect.
        /// </summary>
        private readonly LiveInstrumentInterface _instInterface;

        public HostConnectionEventHandler(LiveInstrumentInterface instInterface)
        {
            _instInterface = instInterface;
        }

        public void OnUpdate(Measurement data)
        {
            _instInterface.Connector.AddToIncomingQueue(new InstPakProbeUpdate() { data = data });
        }

        public void OnMeasFile(string filePath, MeasuredFileType fileType)
        {
            _instInterface.Connector.AddToIncomingQueue(new InstPakMeasurementFile()
            {
                filePath = filePath,
                measuredFileType = fileType
            });
        }

        /// <summary>
        /// Connected runs OnConnect first, so the connector is on the backplane before its own
        /// status packet is queued. Disconnected is only logged. Every status, any other value
        /// included, is then forwarded as InstPakStatusChanged.
        /// </summary>
        public void OnStatusChangedHandler(StatusChangedEventArgs args)
        {
            switch (args.hudStat)
            {
                case hudStatusType.Connected:
                    logger.Debug("Connected!");
                    OnConnect();
                    break;
                case hudStatusType.Disconnected:
                    logger.Debug("Disconnected!");
                    break;
            }

            _instInterface.Connector?.AddToIncomingQueue(new InstPakStatusChanged() { args = args });
        }

        /// <summary>
        /// Adds the connector to the backplane before calling EstablishEventHandlers, so the
        /// connector is registered by the time the handlers are established.
        /// </summary>
        private void OnConnect()
        {
            logger.Info("OnConnect Called");
            _instInterface.BackPlane.AddInstrumentConnection(_instInterface.Connector);
            _instInterface.EstablishEventHandlers();
        }

        public void OnPowerSourceInfo(PowerSource ps)
        {
            _instInterface.Connector?.AddToIncomingQueue(new InstPakPowerSourceUpdate() { powerSourceInfo = ps });
        }

        public void OnConnectionAttributesChanged(ConnectionAttributes attributes)
        {
            _instInterface.Connector?.AddToIncomingQueue(new InstPakConnectionAttributesUpdate() { attributesUpdate = attributes });
        }

        public void OnPopUIwithOkButton(InstrumentAction contents, string okButtonLabel)
        {
            _instInterface.Connector?.AddToIncomingQueue(new InstPakPopUIwithOkButton() { contents = contents, labelForOKButton = okButtonLabel });
        }
        public void OnGetInstrumentToWorld()
        {
            _instInterface.Connector?.AddToIncomingQueue(new InstPakRequestInstToWorld());
        }
        public void OnGetInstrumentToWorking()
        {
            _instInterface.Connector?.AddToIncomingQueue(new InstPakRequestInstToWorking());
        }

        public void OnNextFeature()
        {
            _instInterface.Connector?.AddToIncomingQueue(new InstPakNextFeature());
        }
        public void OnTransformOffsetChanged(InstrumentAction contents)
        {
            _instInterface.Connector.AddToIncomingQueue(new InstPakOffsetTransformChanged() { contents = contents });
        }
    }
}

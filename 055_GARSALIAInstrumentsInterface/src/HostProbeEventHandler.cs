/*
 * Maps probe callbacks from the instrument plugin onto packets for the connector's incoming queue.
 * Point scanning and point probing each reuse one packet type and tell start from stop with a
 * Signal enum value. Only tip and profile changes skip the packet when Connector is null.
 */
using GARSALIA.Backplane;
using GARSALIA.Instruments.PluginSupport;

namespace GARSALIA.Instruments.Interface
{
    public class HostProbeEventHandler : IProbeEventHandler
    {
        private readonly LiveInstrumentInterface _interface;

        public HostProbeEventHandler(LiveInstrumentInterface instInterface)
        {
            _interface = instInterface;
        }

        /// <summary>
        /// The ProgrammableButton value already holds both the button ID and the hit type, and is
        /// passed through unchanged.
        /// </summary>
        public void OnButtonEvent(ProgrammableButton ButtonIDandHitType)
        {
            _interface.Connector.AddToIncomingQueue(new InstPakProbeButton() { button = ButtonIDandHitType });
        }
        public void OnMeasurement(Measurement data)
        {
            _interface.Connector.AddToIncomingQueue(new InstPakProbeMeasurement() { data = data });
        }

        /// <summary>
        /// The radius is in millimetres. Of TargetAttributes, only targType is read, so targAtt
        /// must not be null.
        /// </summary>
        public void OnTipChange(double radiusMM, string name, bool isTargetSelectable, TargetAttributes targAtt)
        {
            _interface.Connector?.AddToIncomingQueue(new InstPakProbeTipChange()
            {
                radius = radiusMM,
                name = name,
                userSelectable = isTargetSelectable,
                tgtType = targAtt.targType
            });
        }
        public void OnMeasureProfileChange(string name)
        {
            _interface.Connector?.AddToIncomingQueue(new InstPakMeasureProfileChange() { name = name });
        }
        /// <summary>
        /// Start and stop go through the same InstPakPointScanSignal type, so a consumer has to
        /// check signal to tell them apart.
        /// </summary>
        public void OnPointScanStarted()
        {
            _interface.Connector.AddToIncomingQueue(new InstPakPointScanSignal() { signal = InstPakPointScanSignal.Signal.startPointScan });
        }

        public void OnPointScanStopped()
        {
            _interface.Connector.AddToIncomingQueue(new InstPakPointScanSignal() { signal = InstPakPointScanSignal.Signal.stopPointScan });
        }

        public void OnPointProbingStarted()
        {
            _interface.Connector.AddToIncomingQueue(new InstPakPointProbingSignal() { signal = InstPakPointProbingSignal.Signal.startPointProbing });
        }

        public void OnPointProbingStopped()
        {
            _interface.Connector.AddToIncomingQueue(new InstPakPointProbingSignal() { signal = InstPakPointProbingSignal.Signal.stopPointProbing });
        }
    }
}

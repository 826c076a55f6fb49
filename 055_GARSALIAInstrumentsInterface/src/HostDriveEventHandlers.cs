/*
 * Forwards drive completion and power-lock changes from the instrument plugin as packets on the
 * connector's outgoing queue. Every other host handler shown uses the incoming queue. Each
 * callback maps one bool into one packet.
 */
using GARSALIA.Backplane;
using GARSALIA.Instruments.PluginSupport;

namespace GARSALIA.Instruments.Interface
{
    public class HostDriveEventHandlers : IDrivingEventHandler
    {
        private LiveInstrumentInterface _instInterface;

        public HostDriveEventHandlers(LiveInstrumentInterface instInterface)
        {
            _instInterface = instInterface;
        }

        /// <summary>
        /// The bool is copied straight into the packet, and a connector must be set.
        /// </summary>
        public void OnPowerLockToggledByInstrument(bool powerLockEnabled)
        {
            _instInterface.Connector.AddToOutgoingQueue(new InstPakPowerLockToggled() { PowerLockEnabled = powerLockEnabled });
        }

        public void OnDriveToPointCompleted(bool success)
        {
            _instInterface.Connector.AddToOutgoingQueue(new InstPakDriveCompleted() { DriveSuccessful = success });
        }

        public void OnTargetSearchCompleted(bool success)
        {
            _instInterface.Connector.AddToOutgoingQueue(new InstPakSearchCompleted() { SearchSuccessful = success });
        }
    }
}

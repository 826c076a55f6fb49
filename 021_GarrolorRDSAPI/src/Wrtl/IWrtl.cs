/*
 * Pairs commands that request a WrtlBox or set a radio channel with observer events that carry the
 * box data, a box collection, and whether the channel change succeeded or failed.
 */
namespace Garrolor.RDS_API.Wrtl
{
    public interface IObserver
    {
        /// <summary>
        /// Callbacks and events
        /// </summary>
        event RdsSimpleResultEvent OnResultSetWrtlChannelEvent; // success/failure result

        event RdsDeserializeResultEvent<WrtlBox> OnResultGetWrtlBoxEvent;

        event RdsDeserializeCollectionEvent<WrtlBox> OnWrtlBoxesEvent;
    }

    public interface ICommands
    {
        eRDSReturnCode GetWrtlBox(eProbeChannel probeChannel = eProbeChannel.eProbeChannel_Undef);

        eRDSReturnCode SetWrtlChannel(eRadioChannel radioChannel, eProbeChannel probeChannel = eProbeChannel.eProbeChannel_Undef);
    }

}

/*
 * Forwards the instrument plugin's model-update transform list to the connector's incoming queue,
 * wrapped in a single InstPakModelUpdate packet.
 */
using System.Collections.Generic;
using GARSALIA.Backplane;
using GARSALIA.Instruments.PluginSupport;
using GARSALIA.Core;

namespace GARSALIA.Instruments.Interface
{
    public class HostModelingEventHandlers : IModelEventHandler
    {
        private LiveInstrumentInterface _instInterface;

        public HostModelingEventHandlers(LiveInstrumentInterface instInterface)
        {
            _instInterface = instInterface;
        }

        public void OnInstrumentModelUpdate(List<NTransform> transforms)
        {
            // The caller's list reference is queued as is, so later changes to that list are
            // visible through the packet.
            _instInterface.Connector.AddToIncomingQueue(new InstPakModelUpdate() { transforms = transforms });
        }
    }
}

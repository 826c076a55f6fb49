/*
 * Converts bubble-level callbacks from the instrument plugin into packets on the connector's
 * incoming queue. Two inputs are turned into the same InstPakLevelData packet: raw X/Y readings
 * and LevelData objects. Level UI requests are unpacked from a named parameter list.
 */
using GARSALIA.Backplane;
using GARSALIA.Instruments.PluginSupport;
using GARSALIA.Core;

namespace GARSALIA.Instruments.Interface
{
    public class HostLevelEventHandler : ILevelEventHandler
    {
        private LiveInstrumentInterface _instInterface;

        public HostLevelEventHandler(LiveInstrumentInterface instInterface)
        {
            _instInterface = instInterface;
        }

        /// <summary>
        /// Any action whose type is not PopUIwBubbleLevel is dropped without queuing anything.
        /// </summary>
        public void OnPopBubbleLevelUI(InstrumentAction levParams)
        {
            if (levParams.actionType != AcType.PopUIwBubbleLevel) return;
            var msg = new InstPakPopBubbleLevelUI();
            msg.name = levParams.name;

            // The action must carry warningLevel and errorLevel as ActionParamInt and xLabel and
            // yLabel as ActionParamString. A parameter that is absent or of another type makes the
            // as-cast yield null, and the following .value read fails.
            ActionParamInt warningLevelParam = levParams.GetParameterByName("warningLevel") as ActionParamInt;
            msg.warning = warningLevelParam.value;
            ActionParamInt errorLevelParam = levParams.GetParameterByName("errorLevel") as ActionParamInt;
            msg.error = errorLevelParam.value;
            ActionParamString xLabelParam = levParams.GetParameterByName("xLabel") as ActionParamString;
            msg.xLabel = xLabelParam.value;
            ActionParamString yLabelParam = levParams.GetParameterByName("yLabel") as ActionParamString;
            msg.yLabel = yLabelParam.value;

            _instInterface.Connector.AddToIncomingQueue(msg);
        }
        /// <summary>
        /// The flag is inverted into outOfRange. For example, isMeasureable false gives outOfRange
        /// true.
        /// </summary>
        public void OnBubbleLevelData(double X, double Y, bool isMeasureable)
        {
            var msg = new InstPakLevelData();
            msg.levelX = X;
            msg.levelY = Y;
            msg.outOfRange = !isMeasureable;
            _instInterface.Connector.AddToIncomingQueue(msg);
        }
        public void OnLevelChanged(LevelData levelData)
        {
            var msg = new InstPakLevelData();
            msg.levelX = levelData.levelX;
            msg.levelY = levelData.levelY;
            // Same inversion as OnBubbleLevelData, here applied to inRange.
            msg.outOfRange = !levelData.inRange;
            _instInterface.Connector.AddToIncomingQueue(msg);
        }
        public void OnLevelMeasurement(NTransform levelMeas)
        {
            // The packet takes the result of MakeCopy rather than the caller's transform.
            _instInterface.Connector.AddToIncomingQueue(new InstPakLevelMeasurement() { levelFrame = levelMeas.MakeCopy() });
        }
    }
}

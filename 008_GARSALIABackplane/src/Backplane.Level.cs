using GARSALIA.Core;
using Metrology = GARSALIA.Data.Metrology;

namespace GARSALIA.Backplane
{
    public partial class Backplane
    {
        /// <summary>
        /// Stores a level measurement (the level sensor's frame in instrument coordinates) as a
        /// "Level frame" in the building, placed in world by the instrument's transform.
        /// </summary>
        private void HandleLevelMeasurement(InstPakLevelMeasurement pak)
        {
            var connector = pak.Connector;
            if (connector?.BuildingInstrument is null || pak.levelFrame is null)
            {
                return;
            }

            var levelFrame = pak.levelFrame.MakeCopy();
            levelFrame.ScaleTranslation(connector.InstrumentToBuildingLengthUnits);
            bld.AddFrame(Metrology.Strings.Level_Frame, connector.BuildingInstrument.Transform * levelFrame);
            _sweepNeededAtEndOfBatch = true;
        }
    }
}

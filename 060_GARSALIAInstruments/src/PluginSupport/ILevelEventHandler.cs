/*
 * Callbacks for bubble-level UI requests, bubble X/Y readings with a measurable flag, level
 * changes and level transform measurements.
 */
using GARSALIA.Core;

namespace GARSALIA.Instruments.PluginSupport;

public interface ILevelEventHandler
{
    void OnPopBubbleLevelUI(InstrumentAction levParams);
    void OnBubbleLevelData(double X, double Y, bool isMeasureable);
    void OnLevelChanged(LevelData levelData);
    void OnLevelMeasurement(NTransform levelMeas);
}

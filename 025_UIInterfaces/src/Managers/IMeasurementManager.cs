/*
 * Tracks the next feature name and hands out unique names, on top of projection settings.
 */
using UI.Interfaces.Data;

namespace UI.Interfaces.Managers;

public interface IMeasurementManager : IHaveProjectionSettings
{
    bool HasStickyFeatures { get; }
    bool NextFeatureNameControlIsEnabled { get; }
    string NextFeatureName { get; set; }
    ITextValue NextFeatureNameDisplay { get; }

    string GetNextUniqueFeatureName();
}

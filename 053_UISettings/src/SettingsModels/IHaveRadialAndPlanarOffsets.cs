/*
 * Declares members for items with settable radial and planar offsets, read-only name and icon
 * resource names, and flags for which offsets apply.
 */
namespace UI.Settings.SettingsModels;

public interface IHaveRadialAndPlanarOffsets
{
    double RadialOffset { get; set; }
    double PlanarOffset { get; set; }
    string Name { get; }
    string ToolingIconResName { get; }
    string AddToolingIconResName { get; }
    bool AffectsRadialOffset { get; }
    bool AffectsPlanarOffset { get; }
}

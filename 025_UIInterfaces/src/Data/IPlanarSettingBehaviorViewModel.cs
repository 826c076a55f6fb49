/*
 * Exposes read-only planar geometry settings for a behavior view model.
 */
namespace UI.Interfaces.Data;

using GARSALIA.Data.Metrology;

public interface IPlanarSettingBehaviorViewModel
{
    GeometryPlanarSettings PlanarSettings { get; }
}

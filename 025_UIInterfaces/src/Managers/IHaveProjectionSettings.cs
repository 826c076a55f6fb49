/*
 * Exposes projection settings, and sets the mode and the plane together in one call.
 */
using GARSALIA.Data.Metrology;

namespace UI.Interfaces.Managers;

public interface IHaveProjectionSettings
{
    IProjectionSettings ProjectionSettings { get; }
    
    void SetProjectionSettings(ProjectionMode mode, PlaneToy projectionPlane);
}

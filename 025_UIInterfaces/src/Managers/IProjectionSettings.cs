/*
 * Holds the chosen projection mode and plane, plus a read-only view model for that plane.
 */
using GARSALIA.Data.Metrology;
using UI.Interfaces.Data;

namespace UI.Interfaces.Managers;

public interface IProjectionSettings
{
    ProjectionMode SelectedProjectionMode { get; set; }
    PlaneToy ProjectionPlane { get; set; }
    IToyViewModel ProjectionPlaneVm { get; }
}

/*
 * Lists the projection modes and the probe actions that act on a projection plane.
 */
namespace UI.Interfaces.Managers;

/// <summary>
/// The values skip 4, 10, 13 and 15, so casting those integers gives a value with no name, which
/// Enum.IsDefined rejects.
/// </summary>
public enum ProjectionMode
{
    Auto,
    Off,
    Custom,
    PlanePerFeature,
    AverageOfBuilding = 5,
    BestPlane,
    Coordinate,
    Default,
    fBestFit,
    HighestCloudPoint = 11,
    LowestCloudPoint,
    Origin = 14,
    Plane = 16,
    Project,
    Projecting,
    ProjectionPlane
}

public enum ProjectionPlaneProbeAction
{
    None,
    RemoveFromCurrentFeature,
    ClearMode,
    SetMode,
    SetOnCurrentFeature,
    Deselecting,
    Select,
    SelectAndNewConstruction,
    Touching
}

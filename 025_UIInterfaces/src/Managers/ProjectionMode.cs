namespace UI.Interfaces.Managers;

public enum ProjectionMode
{
    Auto,
    Off,
    Custom,
    /// <summary>
    /// Each feature uses its own projection plane.
    /// </summary>
    PlanePerFeature,
    Automatic,
    AverageOfBuilding,
    BestPlane,
    Coordinate,
    Default,
    fBestFit,
    Fitting,
    HighestCloudPoint,
    LowestCloudPoint,
    Move,
    Origin,
    PerFeature,
    Plane,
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

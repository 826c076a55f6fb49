namespace UI.Interfaces.Managers;

public enum ProjectionMode
{
    Auto,
    Off,
    Custom,
    /// <summary>
    /// Each feature uses its own projection plane.
    /// </summary>
    PlanePerFeature
}

public enum ProjectionPlaneProbeAction
{
    None,
    RemoveFromCurrentFeature,
    ClearMode,
    SetMode,
    SetOnCurrentFeature
}

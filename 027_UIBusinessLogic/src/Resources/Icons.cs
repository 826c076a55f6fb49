/*
 * Holds icon keys as string constants whose values equal their own identifiers through nameof.
 * Renaming a constant changes the key text any lookup must use.
 */
namespace UI.BusinessLogic.Resources;

/// <summary>
/// Resource keys of the tree and toolbar icons.
/// </summary>
public static class Icons
{
    /// <summary>
    /// Sorted alphabetically. Because each value is its name, no two keys can collide.
    /// </summary>
    public const string AveragePointFeatureIcon = nameof(AveragePointFeatureIcon);
    public const string CADCurveIcon = nameof(CADCurveIcon);
    public const string CircleFeatureIcon = nameof(CircleFeatureIcon);
    public const string ConeFeatureIcon = nameof(ConeFeatureIcon);
    public const string CylinderFeatureIcon = nameof(CylinderFeatureIcon);
    public const string EllipseFeatureIcon = nameof(EllipseFeatureIcon);
    public const string ExtractEdgePointFromCadIcon = nameof(ExtractEdgePointFromCadIcon);
    public const string FrameFeatureIcon = nameof(FrameFeatureIcon);
    /// <summary>
    /// FrameIcon and FrameFeatureIcon, like LineIcon and LineFeatureIcon below, are distinct keys
    /// whose strings differ only by Feature, so choosing one or the other picks a different
    /// resource.
    /// </summary>
    public const string FrameIcon = nameof(FrameIcon);
    public const string GuidePointIcon = nameof(GuidePointIcon);
    public const string LineFeatureIcon = nameof(LineFeatureIcon);
    public const string LineIcon = nameof(LineIcon);
    public const string MeshIcon = nameof(MeshIcon);
    public const string ParaboloidFeatureIcon = nameof(ParaboloidFeatureIcon);
    public const string PlaneFeatureIcon = nameof(PlaneFeatureIcon);
    public const string PointFeatureIcon = nameof(PointFeatureIcon);
    public const string RoundSlotFeatureIcon = nameof(RoundSlotFeatureIcon);
    public const string SmartFeatureIcon = nameof(SmartFeatureIcon);
    public const string SphereFeatureIcon = nameof(SphereFeatureIcon);
    public const string SquareSlotFeatureIcon = nameof(SquareSlotFeatureIcon);
    public const string SurfaceFeatureIcon = nameof(SurfaceFeatureIcon);
    public const string TorusFeatureIcon = nameof(TorusFeatureIcon);
    public const string UndefinedIcon = nameof(UndefinedIcon);
}

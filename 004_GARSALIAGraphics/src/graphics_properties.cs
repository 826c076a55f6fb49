/*
 * Enumerations for display mode, preset camera views and projection type. Alias members share the
 * values of primary members, so an alias compares equal to its primary and converts to the same
 * number.
 */
namespace GARSALIA.Graphics;

using GARSALIA.Core;

public enum DisplayMode
{
    Wireframe,
    Technical,
    Pen,
    Artistic,
    ShadedWithEdges,
    Flat,
    /// <summary>
    /// Explicitly 7, which leaves 6 unassigned after Flat at 5.
    /// </summary>
    eDisplayModeIsometric = 7
}

public enum PresetView
{
    XPlus,
    XMinus,
    YPlus,
    YMinus,
    ZPlus,
    ZMinus,
    Oblique,
    // The script's sign-and-letter names and the play step's viewpoints, for the same views.
    Isometric = Oblique,
    NegX = XMinus,
    NegY = YMinus,
    NegZ = ZMinus,
    PosX = XPlus,
    PosY = YPlus,
    PosZ = ZPlus,
    Viewpoint_Back = YPlus,
    Viewpoint_Bottom = ZMinus,
    Viewpoint_Front = YMinus,
    Viewpoint_Iso = Oblique,
    Viewpoint_Left = XMinus,
    Viewpoint_Right = XPlus,
    Viewpoint_Top = ZPlus
}

public enum Projection
{
    Ortho,
    Perspective,
    eProjectionOrthographic = Ortho,
    Orthographic = Ortho,
    Parallel = Ortho
}

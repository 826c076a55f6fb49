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
    Shaded,
    eDisplayModeIsometric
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
    Isometric,
    NegX,
    NegY,
    NegZ,
    PosX,
    PosY,
    PosZ,
    Viewpoint_Back,
    Viewpoint_Bottom,
    Viewpoint_Front,
    Viewpoint_Iso,
    Viewpoint_Left,
    Viewpoint_Right,
    Viewpoint_Top
}

public enum Projection
{
    Ortho,
    Perspective,
    eProjectionOrthographic,
    Orthographic,
    Parallel
}

namespace GARSALIA.Graphics;

using GARSALIA.Core;

public enum DisplayMode
{
    Wireframe,
    Technical,
    Pen,
    Artistic,
    ShadedWithEdges
}

public enum PresetView
{
    XPlus,
    XMinus,
    YPlus,
    YMinus,
    ZPlus,
    ZMinus,
    Oblique
}

public enum Projection
{
    Ortho,
    Perspective
}

/*
 * Lists the kinds of location marker; with no explicit values, Bullseye is 0 and Surface is 9.
 */
using GARSALIA.Core;

namespace UI.Interfaces.Graphics;

public enum LocationMarkerType
{
    Bullseye,
    Target,
    Vector,
    Splat,
    Alignment,
    Bulb,
    Cursor,
    InitialFeatureMarker,
    Point,
    Surface
}

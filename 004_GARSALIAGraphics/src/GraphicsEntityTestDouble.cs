/*
 * Root of the entity doubles. Every IGraphicsEntity property is an auto-property that returns what
 * it was given, and nothing is rendered. Update and Remove are empty virtual methods that derived
 * doubles may override.
 */
using GARSALIA.Core;
using GARSALIA.CAD;

namespace GARSALIA.Graphics;

internal class GraphicsEntityTestDouble : IGraphicsEntity
{
    public NTransform Frame { get; set; }
    public System.Drawing.Color DisplayColor { get; set; }
    public object UserData { get; set; }
    public int UserIndex { get; set; }
    public GARSALIA.Geometry.GeometryBase ExtractedGeom { get; set; }
    public bool Visible { get; set; }
    public bool Highlighted { get; set; }
    public bool Selected { get; set; }
    public bool HitTestable { get; set; }
    public bool Draggable { get; set; }
    public bool Overlay { get; set; }
    public int ZDisplacement { get; set; }
    public bool AlwaysOnTop { get; set; }
    public double AlwaysOnTopDepthRangeNear { get; set; }
    public double AlwaysOnTopDepthRangeFar { get; set; }

    /// <summary>
    /// Returns true for any padding and any camera state, including a null checkAtCameraState.
    /// </summary>
    public bool IsCompletelyInView(double horzPaddingWindowUnits, double vertPaddingWindowUnits, CameraState checkAtCameraState = null)
    {
        return true;
    }

    public virtual void Update() { }
    public virtual void Remove() { }
}

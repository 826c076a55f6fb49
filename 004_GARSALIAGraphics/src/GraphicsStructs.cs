/*
 * Plain float holders for a window-space rectangle and position, with no validation.
 */
namespace GARSALIA.Graphics;

public struct WindowRect
{
    public float Left { get; set; }
    public float Right { get; set; }
    public float Bottom { get; set; }
    public float Top { get; set; }
}

public struct WindowPos
{
    public float x { get; set; }
    public float y { get; set; }
}

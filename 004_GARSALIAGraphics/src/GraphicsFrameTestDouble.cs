/*
 * Entity double that stores an active flag and a size.
 */
namespace GARSALIA.Graphics;

internal class GraphicsFrameTestDouble : GraphicsEntityTestDouble, IGraphicsFrame
{
    public bool Active { get; set; }
    public double Size { get; set; }
}

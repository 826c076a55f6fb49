/*
 * Entity double that adds nothing: its constructor is empty and all state is inherited.
 */
namespace GARSALIA.Graphics;

internal class GraphicsEntityContainerTestDouble : GraphicsEntityTestDouble, IGraphicsEntityContainer
{
    public GraphicsEntityContainerTestDouble() { }
}

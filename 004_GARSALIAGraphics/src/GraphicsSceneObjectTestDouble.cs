/*
 * Scene object container double storing an arbitrary Data object and a colour-override flag.
 */
namespace GARSALIA.Graphics;

internal class GraphicsSceneObjectTestDouble : GraphicsEntityContainerTestDouble, IGraphicsSceneObject
{
    public object Data { get; set; }
    public bool OverrideColorRGB { get; set; }
}

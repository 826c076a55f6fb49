/*
 * Hands each GetNewInstance caller a new GraphicsProviderTestDouble built from the given attach
 * point, container and lock object.
 */
namespace GARSALIA.Graphics;

public class GraphicsProviderFactoryTestDouble : IGraphicsProviderFactory
{
    public IGraphicsProvider GetNewInstance(object attachPoint, IGraphicsContainer container, object updateLockObj)
    {
        return new GraphicsProviderTestDouble(attachPoint, container, updateLockObj);
    }
}

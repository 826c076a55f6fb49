using GARSALIA.GraphicsPanes;

namespace UI.Interfaces.Graphics;

/// <summary>
///     Implement this interface for main graphics panes.
/// </summary>
public interface IMainGraphicsPane : IDisposable
{
    IGraphicsPane GraphicsPane { get; }
}

/*
 * A disposable view that exposes the graphics pane it displays and a settable host object, with a
 * toggle for the orbit cursor.
 */
using GARSALIA.GraphicsPanes;
using UI.Interfaces.UI;

namespace UI.Interfaces.Graphics;

public interface IGraphicsPaneView : IView, IDisposable
{
    object Host { get; set; }

    IGraphicsPane GraphicsPane { get; }

    bool DisableOrbitCursor { get; set; }
}

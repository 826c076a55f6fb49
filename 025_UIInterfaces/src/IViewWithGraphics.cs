/*
 * A view that exposes its graphics pane view model.
 */
using UI.Interfaces.Graphics;
using UI.Interfaces.UI;

namespace UI.Interfaces;

public interface IViewWithGraphics : IView
{
    IGraphicsPaneViewModel GetGraphicsPaneViewModel { get; }
}

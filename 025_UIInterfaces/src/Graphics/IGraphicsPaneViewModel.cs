using System.Windows.Input;
using GARSALIA.Core;
using GARSALIA.GraphicsPanes;
using UI.Data.Data;
using UI.Interfaces.Data;
using UI.Interfaces.UI;

namespace UI.Interfaces.Graphics;

public interface IGraphicsPaneViewModel : IDisposable
{
    NVector3 LastMousePoint { get; }

    GARSALIA.Graphics.DisplayMode DisplayMode { get; set; }
    GARSALIA.Graphics.Projection ProjectionMode { get; set; }
    bool DrawNormals { get; set; }
    bool DrawPointLabels { get; set; }
    bool ShowNavAxis { get; set; }

    IGraphicsPane GraphicsPane { get; }

    IGraphicSettings GraphicSettings { get; set; }

    IColorBarOverlay ColorBarOverlay { get; }

    EventManagerWithParameter<GraphicsPaneEvent> EventManager { get; }

    GraphicViewRole GraphicViewRole { get; }
    bool InDrawing { get; }

    /// <summary>
    /// Toggles the camera that follows the live instrument in this pane.
    /// </summary>
    public bool InstCameraEnabled { get; set; }

    /// <summary>
    /// The action runs once the underlying pane exists, so callers need not wait for pane creation.
    /// </summary>
    void AddOnPaneCreatedAction(Action onCreated);

    /// <summary>
    /// Defines the rectangle into which all visible annotations and widgets should be rearranged.
    /// </summary>
    void SetAutoArrangeRegion(NRectangle newRegion);

    double Width { get; }

    double Height { get; }

    ICommand SetPresetView { get; }
    ICommand SetCustomViewCommand { get; }

    /// <summary>
    /// Orbit so that every visible model part is in view
    /// </summary>
    ICommand FitAll { get; }

    /// <summary>
    /// Orbit so that every Selected and Visible model part is in view
    /// </summary>
    ICommand FitSelected { get; }

    /// <summary>
    /// Settable handler so the owner can respond when Width or Height changes.
    /// </summary>
    EventHandler SizeChanged { get; set; }

    IComponentSelection CurrentMouseOverComponentSelection { get; }
}

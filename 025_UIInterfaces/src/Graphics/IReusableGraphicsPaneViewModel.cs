using GARSALIA.Data.Metrology.Drawings;
using UI.Interfaces.Data;

namespace UI.Interfaces.Graphics;

/// <summary>
///     Indicates that a graphics pane may be being reused and should wipe everything out of it's current
///     state and re-initialize to match a new caller's settings and content.
/// </summary>
public interface IReusableGraphicsPaneViewModel : IGraphicsPaneViewModel
{
    /// <summary>
    /// Wipes the pane's previous scene and rebuilds it from these settings; only objects in
    /// validObjects belong to the new scene, and drawingGraphics may be left null.
    /// </summary>
    void InitializeFreshScene(IGraphicSettings settings, HashSet<IToyViewModel> validObjects, DrawingGraphicalBase drawingGraphics = null);
}

using GARSALIA.GraphicsPanes;

namespace UI.Interfaces.Reports;

/// <summary>
///     Wanted to have some abstraction between the view that provides the drawing
///     editor control and the workflow that uses it.
/// </summary>
public interface IDrawingEditControls : IDisposable
{
    void SetControlsVisibility(bool visible);
    /// <summary>
    /// Replaces the live graphics with a still image; RestoreGraphicsPane puts the pane back.
    /// </summary>
    void ReplaceGraphicsWithImage();

    /// <summary>
    /// Call to put the provide graphics pane back into the view.
    /// </summary>
    /// <param name="graphicsPane">Previously provided graphics pane, typically from GetDrawingGraphicsPane</param>
    void RestoreGraphicsPane(IGraphicsPane graphicsPane);
}

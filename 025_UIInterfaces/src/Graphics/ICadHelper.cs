using GARSALIA.GraphicsPanes;

namespace UI.Interfaces.Graphics;

/// <summary>
///     Interface that manages highlighting in the mix of CAD and non-CAD panes.
/// </summary>
public interface ICadHelper : IDisposable
{
    /// <summary>
    /// Highlighting targets a specific pane because CAD and non-CAD panes are mixed.
    /// </summary>
    void HighlightCad(SelectedObCADModelInfo selCADInfo, IGraphicsPane targetGraphicsPane);
    void ClearHighlight();

    void AddTargetToCad(LocationMarker theLoc, IGraphicsPane targetGraphicsPane);
    bool ContainsTarget(Data.IComponentSelection target);
    void RemoveTarget(Data.IComponentSelection selCADInfo);
    void UpdateMouseOverTarget(LocationMarker marker, IGraphicsPane targetGraphicsPane);
    void ClearMouseOverTarget();

    /// <summary>
    /// Separate from Dispose, so the helper can be cleared and used again.
    /// </summary>
    void Cleanup();
}

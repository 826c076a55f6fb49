/*
 * Opens, closes and finds the drawing editor window, and takes the cubbies passed to
 * CubbiesWillBeDeleted.
 */
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;

namespace UI.Interfaces.Reports;

public interface IDrawingManager
{
    bool IsDrawingEditorOpen();
    void ShowEditor(DrawingToy toy = null);
    void CloseEditor();
    void CubbiesWillBeDeleted(IEnumerable<Cubby> cubbiesToDelete);

    IDrawingWindow FindExistingWindow();
}

/*
 * A tree view that expands items into view, updates its cursor and exposes an editable-name list
 * view.
 */
using UI.Interfaces.Data;

namespace UI.Interfaces.UI;

public interface ITreeView : IView
{
    Task ExpandItemIntoView(ICubbyViewModel item, bool selectItem);

    void UpdateCursor();
    IEditableName ListView { get; }
}

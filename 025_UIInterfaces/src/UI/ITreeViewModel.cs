/*
 * A disposable, refreshable view model that holds a settable tree root and its tree view, and can
 * expand items into view.
 */
using UI.Interfaces.Data;

namespace UI.Interfaces.UI;

public interface ITreeViewModel : IDisposable, IRefreshable
{
    Task ExpandItemIntoView(ICubbyViewModel objects, bool selectItem);
    ICubbyViewModel TreeRoot { get; set; }
    ITreeView TreeView { get; }
}

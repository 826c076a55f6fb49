/*
 * A disposable view model that holds a play list view and can expand an item into view.
 */
using UI.Interfaces.Data;

namespace UI.Interfaces.UI;

public interface IPlayListViewModel : IDisposable
{
    Task ExpandItemIntoView(ICubbyViewModel objects, bool selectItem);
    IPlayListView PlayListView { get; }
}

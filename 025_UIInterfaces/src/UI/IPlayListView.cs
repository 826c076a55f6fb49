/*
 * A view with editable names that can asynchronously expand an item into view, optionally
 * selecting it.
 */
using UI.Interfaces.Data;

namespace UI.Interfaces.UI;

public interface IPlayListView : IView, IEditableName
{
    Task ExpandItemIntoView(ICubbyViewModel item, bool selectItem);
}

/*
 * A panel whose multi-edit refreshes can be suppressed and that can remove toy view models.
 */
using UI.Interfaces.Data;

namespace UI.Interfaces;

public interface IMultiPanel : IRefreshable
{
    void SuppressMultiEditRefreshes();
    void EnableMultiEditRefreshes();
    void RemoveItemsFromPanel(HashSet<IToyViewModel> toyVmsToRemove);
}

/*
 * Supplies the current items as a list and raises Updated.
 */
namespace UI.Interfaces.UiCollectionManager;

public interface IItemProvider<T>
{
    IList<T> GetCurrentItems();
    event EventHandler Updated;
}

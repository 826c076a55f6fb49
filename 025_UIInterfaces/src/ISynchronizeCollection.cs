/*
 * Synchronizes the implementer with a given list.
 */
namespace UI.Interfaces;

public interface ISynchronizeCollection<T>
{
	void Synchronize(IList<T> collectionA);
}

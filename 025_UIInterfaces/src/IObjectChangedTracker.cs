/*
 * Reports whether a tracked object has changed.
 */
namespace UI.Interfaces;

public interface IObjectChangedTracker
{
	bool HasChanged();
}

/*
 * Loads into an optional window, which defaults to null, and unloads.
 */
namespace UI.Interfaces.UI;

public interface IViewStateAware
{
    void Load(IGarsaliaWindow window = null);

    void Unload();
}

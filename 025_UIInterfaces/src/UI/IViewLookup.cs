/*
 * Maps a view model type to its view type.
 */
namespace UI.Interfaces.UI;

public interface IViewLookup
{
    Type GetViewType(Type vmType);
}

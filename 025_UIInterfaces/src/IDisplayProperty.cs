/*
 * A refreshable property that also reports whether it is enabled and visible.
 */
using UI.Interfaces.Data;

namespace UI.Interfaces
{
    public interface IDisplayProperty : IRefreshable
    {
        bool IsEnabled { get; }
        bool IsVisible { get; }
    }
}

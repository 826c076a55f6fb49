/*
 * Declares read-only state for a refreshable menu item: header and description text, active,
 * enabled, visible and in-progress flags, and a command that sets it as active.
 */
using System.Windows.Input;
using UI.Interfaces.Data;

namespace UI.Interfaces.Settings.Instruments;

public interface IHudTargetAndToolingMenuItemProps : IRefreshable
{
    string MenuHeader { get; }

    string MenuDescription { get; }

    bool Active { get; }

    ICommand SetAsActive { get; }

    bool Enabled { get; }

    bool IsSetInProgress { get; }

    bool IsVisible { get; }
}

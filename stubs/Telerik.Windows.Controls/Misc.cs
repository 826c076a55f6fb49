// Stand-in for smaller Telerik pieces the views import: the radial menu and its commands, the automation switch, and the
// Primitives and Navigation namespaces.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Telerik.Windows.Controls.RadialMenu;

namespace Telerik.Windows.Automation.Peers
{
    public enum AutomationMode
    {
        Disabled,
        Basic,
        Advanced
    }

    public static class AutomationManager
    {
        public static AutomationMode AutomationMode { get; set; } = AutomationMode.Advanced;
    }
}

namespace Telerik.Windows.Controls.Primitives
{
    /// <summary>Lays out tab-strip items in a row (the views import this namespace).</summary>
    public class TabStripPanel : StackPanel
    {
        public TabStripPanel()
        {
            Orientation = Orientation.Horizontal;
        }
    }
}

namespace Telerik.Windows.Controls.Navigation
{
    /// <summary>Where a menu opens relative to its target (the views import this namespace).</summary>
    public enum PlacementMode
    {
        Bottom,
        Right,
        MousePoint
    }
}

namespace Telerik.Windows.Controls
{
    /// <summary>A menu whose items open their sub-items on request; commands run through its CommandService.</summary>
    public class RadRadialMenu : ItemsControl
    {
        public RadRadialMenu()
        {
            CommandService = new RadialMenuCommandService(this);
        }

        public RadialMenuCommandService CommandService { get; }

        protected override DependencyObject GetContainerForItemOverride() => new RadRadialMenuItem();
        protected override bool IsItemItsOwnContainerOverride(object item) => item is RadRadialMenuItem;
    }

    public class RadRadialMenuItem : MenuItem
    {
        public RadRadialMenu Menu => this.ParentOfType<RadRadialMenu>();

        protected override DependencyObject GetContainerForItemOverride() => new RadRadialMenuItem();
    }

    /// <summary>Holds the culture the controls' own texts are shown in.</summary>
    public static class LocalizationManager
    {
        public static System.Globalization.CultureInfo DefaultCulture { get; set; }
    }
}

namespace Telerik.Windows.Controls.RadialMenu
{
    public enum CommandId
    {
        NavigateToView,
        NavigateBack,
        Open,
        Close
    }

    public class NavigateContext
    {
        public NavigateContext(RadRadialMenuItem menuItemTarget)
        {
            MenuItemTarget = menuItemTarget;
        }

        public RadRadialMenuItem MenuItemTarget { get; }
    }

    public class RadialMenuCommandService
    {
        private readonly RadRadialMenu _owner;

        internal RadialMenuCommandService(RadRadialMenu owner)
        {
            _owner = owner;
        }

        /// <summary>Runs the built-in action of a command: opening or closing a sub-menu, or showing or hiding the menu.</summary>
        public bool ExecuteDefaultCommand(CommandId id, object parameter)
        {
            var item = (parameter as NavigateContext)?.MenuItemTarget;
            switch (id)
            {
                case CommandId.NavigateToView when item != null:
                    item.IsSubmenuOpen = true;
                    return true;
                case CommandId.NavigateBack when item != null:
                    item.IsSubmenuOpen = false;
                    return true;
                case CommandId.Open:
                    _owner.Visibility = Visibility.Visible;
                    return true;
                case CommandId.Close:
                    _owner.Visibility = Visibility.Collapsed;
                    return true;
            }
            return false;
        }
    }
}

namespace Telerik.Windows.Controls.RadialMenu.Commands
{
    public abstract class RadialMenuCommand : ICommand
    {
        public CommandId Id { get; set; }
        public RadRadialMenu Owner { get; set; }

        public event EventHandler CanExecuteChanged
        {
            add => CommandManager.RequerySuggested += value;
            remove => CommandManager.RequerySuggested -= value;
        }

        public abstract bool CanExecute(object parameter);
        public abstract void Execute(object parameter);
    }
}

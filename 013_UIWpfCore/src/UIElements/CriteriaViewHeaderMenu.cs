/*
 * Adds a column-visibility context menu to a Telerik RadGridView through the attached IsEnabled
 * property. Setting the property to true on a grid creates a CriteriaViewHeaderMenu for that grid,
 * and Attach installs a RadContextMenu themed like the grid. Each time the menu opens over a
 * header cell it is refilled with one checkable item per column, two-way bound to that column's
 * IsVisible; opened anywhere else it closes at once.
 */
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Telerik.Windows.Controls.Navigation;
using GridViewColumn = Telerik.Windows.Controls.GridViewColumn;

namespace UI.WpfCore.UIElements
{
    public class CriteriaViewHeaderMenu
    {
        /// <summary>
        /// Only a change to true on a RadGridView has an effect; false, or any other element type,
        /// leaves the grid's current menu as it is.
        /// </summary>
        public static readonly DependencyProperty IsEnabledProperty =
            DependencyProperty.RegisterAttached(
                "IsEnabled",
                typeof(bool),
                typeof(CriteriaViewHeaderMenu),
                new PropertyMetadata(OnIsEnabledPropertyChanged));

        /// <summary>
        /// Columns are read from this grid on every opening, so columns added after attaching still
        /// get menu items.
        /// </summary>
        private readonly RadGridView grid;

        /// <summary>
        /// Initializes a new instance of the <see cref="CriteriaViewHeaderMenu"/> class.
        /// </summary>
        /// <param name="grid">The grid.</param>
        public CriteriaViewHeaderMenu(RadGridView grid)
        {
            this.grid = grid;
        }

        public static void SetIsEnabled(DependencyObject dependencyObject, bool enabled)
        {
            dependencyObject.SetValue(IsEnabledProperty, enabled);
        }

        public static bool GetIsEnabled(DependencyObject dependencyObject)
        {
            return (bool)dependencyObject.GetValue(IsEnabledProperty);
        }

        private static void OnIsEnabledPropertyChanged(
            DependencyObject dependencyObject,
            DependencyPropertyChangedEventArgs e)
        {
            // Each change to true builds a new wrapper and a new menu, which replaces whatever
            // context menu the grid had.
            if (dependencyObject is RadGridView grid && (bool)e.NewValue)
            {
                var menuWrapper = new CriteriaViewHeaderMenu(grid);
                menuWrapper.Attach();
            }
        }

        private void Attach()
        {
            if (this.grid != null)
            {
                var contextMenu = new RadContextMenu();
                StyleManager.SetTheme(contextMenu, StyleManager.GetTheme(this.grid));
                // The Opened subscription keeps this wrapper instance reachable for as long as the
                // menu exists.
                contextMenu.Opened += this.OnMenuOpened;
                RadContextMenu.SetContextMenu(this.grid, contextMenu);
            }
        }

        private void OnMenuOpened(object sender, RoutedEventArgs e)
        {
            var contextMenu = (RadContextMenu)sender;
            GridViewHeaderCell clickedHeaderCell = contextMenu.GetClickedElement<GridViewHeaderCell>();

            if (clickedHeaderCell != null)
            {
                // Items are cleared and rebuilt on each opening, so the list always matches the
                // grid's current columns.
                contextMenu.Items.Clear();

                foreach (GridViewColumn column in this.grid.Columns)
                {
                    // The column headed "Name" gets no item, so it cannot be hidden from this
                    // menu.
                    if (!column.Header.Equals("Name"))
                    {
                        var menuItem = new RadMenuItem();
                        menuItem.Header = column.Header;
                        menuItem.IsCheckable = true;
                        menuItem.IsChecked = true;

                        // TwoWay means unchecking an item hides its column, and visibility changes
                        // made elsewhere show up in the check mark.
                        var visibilityBinding = new Binding("IsVisible")
                        {
                            Mode = BindingMode.TwoWay,
                            Source = column
                        };
                        menuItem.SetBinding(RadMenuItem.IsCheckedProperty, visibilityBinding);

                        contextMenu.Items.Add(menuItem);
                    }
                }
            }
            else
            {
                // A right-click on rows or empty space closes the menu, so it only appears over
                // column headers.
                contextMenu.IsOpen = false;
            }
        }
    }
}

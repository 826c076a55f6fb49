/*
 * Code-behind for a resource dictionary whose results grid keeps its selected item two-way bound
 * to the SelectedItem property of its data context. The binding uses a fixed Source object rather
 * than the inherited context, so it is made again both when the grid loads and whenever its
 * DataContext changes.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Telerik.Windows.Controls;

namespace UI.WpfCore.PropertiesDialogTemplates.GroupMeasurementTemplates;

public partial class PointGroupMeasurementTemplates : ResourceDictionary
{
    public PointGroupMeasurementTemplates()
    {
        InitializeComponent();
    }

    private void ResultsGrid_OnLoaded(object sender, RoutedEventArgs e)
    {
        // Only a RadGridView sender is expected; anything else would make grid null.
        var grid = sender as RadGridView;
        var context = grid.DataContext;
        var binding2 = new Binding
        {
            Source = context, Path = new("SelectedItem"), Mode = BindingMode.TwoWay
        };
        BindingOperations.SetBinding(grid, DataControl.SelectedItemProperty, binding2);
    }

    private void ResultsGrid_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        var grid = sender as RadGridView;
        var context = grid.DataContext;
        var binding2 = new Binding
        {
            Source = context, Path = new("SelectedItem"), Mode = BindingMode.TwoWay
        };
        BindingOperations.SetBinding(grid, DataControl.SelectedItemProperty, binding2);
    }
}

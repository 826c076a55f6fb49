/*
 * Code-behind for the cross-section report templates. A double-click in a section-cut grid
 * triggers that row's "ViewSelectedSectionCut" button, but only if the button is enabled. The
 * plane table gets a custom keyboard command provider, and its selection is bound two-way to
 * CutToys.CurrentSelection on its data context.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Telerik.Windows.Controls;
using UI.BusinessLogic.DisplayProperties;
using UI.WpfCore.Controls;

namespace UI.WpfCore.PropertiesDialogTemplates.ReportTemplates;

public partial class CrossSectionPropertyTemplates : ResourceDictionary
{
    public CrossSectionPropertyTemplates()
    {
        InitializeComponent();
    }

    private void OnSectionCutMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
        // Only double-clicks or more act; a single click is left to the grid.
        if (e.ClickCount>1)
        {
            // The data context of the enclosing grid is read as an ExpandoObject, which enumerates
            // as name/value pairs.
            var button = (e.OriginalSource as FrameworkElement)?.ParentOfType<RadGridView>()?.DataContext as System.Dynamic.ExpandoObject;
            //check if not disabled
            if (button!.FirstOrDefault(x => x.Key.Equals("ViewSelectedSectionCut")).Value is ButtonValue item)
            {
                if (!item.IsEnabled) return;
                item.OnUserClicked.Invoke();
            }  
        }
    }

    private void PlaneTable_OnLoaded(object sender, RoutedEventArgs e)
    {
        var grid = (sender as RadGridView);
        grid.KeyboardCommandProvider = new PropertiesGridViewCustomKeyboardCommandProvider(grid);
        var context = grid.DataContext;
        // The binding source is the data context as it is at load time and is not renewed if that
        // context changes later.
        var binding2 = new Binding
        {
            Source = context, Path = new("CutToys.CurrentSelection"), Mode = BindingMode.TwoWay
        };
        BindingOperations.SetBinding(grid, DataControl.SelectedItemProperty, binding2);
    }
}

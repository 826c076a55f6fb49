/*
 * Shared, exported view whose button asks its data context to find duplicate values. The data
 * context must be a DuplicateResourceValuesViewModel, or the cast throws.
 */
using System.Composition;
using System.Windows;
using System.Windows.Controls;
using UI.WpfCore.ViewModels;

namespace UI.WpfCore.Views;

[Export]
[Shared]
public partial class DuplicateResourceValuesView : UserControl
{
    public DuplicateResourceValuesView ()
    {
        InitializeComponent();
    }

    private void ButtonBase_OnClick (object sender, RoutedEventArgs e)
    {
        ((DuplicateResourceValuesViewModel)DataContext).FindDuplicateValues();
    }
}

/*
 * Dialog window exported through System.Composition; its code-behind only passes null to the base
 * window and loads the XAML.
 */
using System.Composition;
using UI.WpfCore.WindowSupport;

namespace UI.Navigation.Wpf.Views.Dialog;

/// <summary>
/// Interaction logic for SelectLengthUnitsDialogView.xaml
/// </summary>
[Export]
public partial class SelectLengthUnitsDialogView : GarsaliaWindow
{
    public SelectLengthUnitsDialogView()
        : base(null)
    {
        InitializeComponent();
    }
}

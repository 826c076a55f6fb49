/*
 * Dialog window exported through System.Composition; its code-behind only loads the XAML.
 */
using System.Composition;
using UI.WpfCore.WindowSupport;

namespace UI.Navigation.Wpf.Views.Dialog;

/// <summary>
/// Interaction logic for UxDeveloperView.xaml
/// </summary>
[Export]
public partial class UxDeveloperView : GarsaliaWindow
{
    public UxDeveloperView()
        : base(null)
    {
        this.InitializeComponent();
    }
}

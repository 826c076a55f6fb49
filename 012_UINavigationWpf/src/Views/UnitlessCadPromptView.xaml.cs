/*
 * Exported prompt window whose code-behind only loads its XAML.
 */
using System.Composition;
using UI.WpfCore;
using UI.WpfCore.WindowSupport;

namespace UI.Navigation.Wpf.Views;

/// <summary>
/// Interaction logic for UnitlessCadPromptView.xaml
/// </summary>
[Export]
public partial class UnitlessCadPromptView : GarsaliaWindow
{
    public UnitlessCadPromptView() : base()
    {
	    InitializeComponent();
    }
}

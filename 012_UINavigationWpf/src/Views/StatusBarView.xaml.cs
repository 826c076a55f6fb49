/*
 * Shared, exported status bar view whose code-behind only loads its XAML.
 */
using System.Composition;
using System.Windows.Controls;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.UI;
using UI.Navigation.ViewModels;
using UI.Settings;
using UI.WpfCore.Base;

namespace UI.Navigation.Wpf.Views;

/// <summary>
/// Interaction logic for StatusBarView.xaml
/// </summary>
[Export]
[Shared]
public partial class StatusBarView : GarsaliaView, IView
{
	public StatusBarView() : base()
	{
		InitializeComponent();
    }

    public void Dispose()
    {
	    
    }
}

/*
 * Ribbon view that opens on its second tab and moves off any tab that becomes hidden.
 */
using System.Composition;
using System.Windows;
using System.Windows.Controls;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.UI;
using UI.Navigation.ViewModels;
using UI.WpfCore.Base;

namespace UI.Navigation.Wpf.Views;

/// <summary>
/// Interaction logic for RibbonBarView.xaml
/// </summary>
[Export]
[Shared]
public partial class RibbonBarView : GarsaliaView, IView
{
	public RibbonBarView()
	{
		InitializeComponent();
		// Index 1 is the second tab, so the ribbon does not start on the first one.
		RibbonList.SelectedIndex = 1;
    }

	private void OnTabVisibilityChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
		var tabItem = (TabItem)sender;
		// A hidden tab must not stay selected, so selection falls back to ReportingTab; tabs that
		// are hidden but not selected are left alone.
		if(!tabItem.IsVisible && tabItem.IsSelected)
			RibbonList.SelectedItem = ReportingTab;
    }
}

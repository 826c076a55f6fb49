/*
 * Title bar code-behind that brings menu contents up to date when each menu opens. Recent-file,
 * recent-import and undo-history views are refreshed so they show the current items. Delete menu
 * commands re-check whether they can run. Opening the edit menu makes the undo and redo stacks
 * raise their change notifications.
 */
using System.ComponentModel;
using System.Composition;
using System.Windows;
using System.Windows.Controls;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.UI;
using UI.Navigation.ViewModels;
using UI.Settings;
using UI.WpfCore.Base;

namespace UI.Navigation.Wpf.Views;

/// <summary>
/// Interaction logic for TitleBarView.xaml
/// </summary>
[Export]
[Shared]
public partial class TitleBarView : GarsaliaView, IView
{
	[ImportingConstructor]
	public TitleBarView() : base()
	{
		InitializeComponent();
	}

	private void RefreshRecentFilesMenu(object sender, RoutedEventArgs e)
	{
		((ICollectionView)RecentFilesMenu.ItemsSource).Refresh();
	}

	private void RefreshRecentImportMenu(object sender, RoutedEventArgs e)
	{
		((ICollectionView)RecentImportMenu.ItemsSource).Refresh();
	}

	private void RefreshUndoHistory(object sender, RoutedEventArgs e)
	{
		((ICollectionView)this.UndoSortedCollection.Collection).Refresh();
	}

	private void RefreshDeleteMenu(object sender, RoutedEventArgs e)
	{
		// Without a menu item sender there is nothing to refresh. Each child must be a MenuItem,
		// or the cast below throws.
		if((sender as MenuItem)?.Items is not { } items)
			return;
		foreach(var menuItem in items)
			(((MenuItem)menuItem).Command as IUserAction)?.RaiseCanExecuteChanged();
	}

	public void Dispose()
	{}

	private void OnEditMenuOpened(object sender, RoutedEventArgs e)
	{
		// Assumes DataContext is a TitleBarViewModel; any other value throws on this cast.
		var runner = ((TitleBarViewModel)DataContext).Facade.CommandRunner;
		runner.Undoer.RaiseChanges();
		runner.Redoer.RaiseChanges();
	}
}

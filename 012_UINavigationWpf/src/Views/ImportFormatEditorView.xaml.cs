/*
 * Code-behind for a window with two field lists, available and used, that keeps selection in only
 * one list at a time and sends double-clicks to the view model's commands. When one list's
 * selection changes, the other list is cleared. A shared flag stops that clearing from echoing
 * back into the first list. Double-clicking a used field removes it, and double-clicking an
 * available field adds it.
 */
using System.Collections.Generic;
using System.Composition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Telerik.Windows.Controls;
using UI.Navigation.ViewModels;
using UI.WpfCore.WindowSupport;
using Red5Docking = global::Telerik.Windows.Controls.Docking;
using Red5GridView = global::Telerik.Windows.Controls.GridView;
using Red5Navigation = global::Telerik.Windows.Controls.Navigation;

namespace UI.Navigation.Wpf.Views;

[Export]
public partial class ImportFormatEditorView : GarsaliaWindow
{
	#region fields

	/// <summary>
	/// Set only while one handler clears the other list, because that clear raises the other list's
	/// SelectionChanged, which would otherwise clear this list in turn.
	/// </summary>
	private bool _inSelectionChanging = false;

	#endregion

	public ImportFormatEditorView() : base()
	{
		InitializeComponent();
	}

	private void OnAvailableSelectionChanged(object sender, SelectionChangedEventArgs e)
	{
		// Skips the clear when the used list already has nothing selected, so no needless
		// SelectionChanged is raised.
		if (_inSelectionChanging || UsedFieldsList?.SelectionHelper.GetSelectedItems().Count == 0)
		{
			return;
		}
		_inSelectionChanging = true;
		UsedFieldsList?.SelectionHelper.ClearSelection();
		_inSelectionChanging = false;
	}

	private void OnUsedSelectionChanged(object sender, SelectionChangedEventArgs e)
	{
		// `is not > 0` returns when the available list has no selection.
		if (_inSelectionChanging || AvailableFieldsList.SelectionHelper.GetSelectedItems().Count is not > 0)
		{
			return;
		}
		_inSelectionChanging = true;
		AvailableFieldsList.SelectionHelper.ClearSelection();
		_inSelectionChanging = false;
	}

	private void OnUsedFieldsMouseDoubleClick(object sender, MouseButtonEventArgs e)
	{
		(this.DataContext as ImportFormatEditorViewModel)?
			.OnRemoveOneFromUsedFields
			.Execute((e.OriginalSource as FrameworkElement)?.DataContext as ImportFieldValue);
	}

	/// <summary>
	/// The add command takes a list, so the single double-clicked field is wrapped in a one-element
	/// list.
	/// </summary>
	private void OnAvailableMouseDoubleClick(object sender, MouseButtonEventArgs e)
	{
		(this.DataContext as ImportFormatEditorViewModel)?
			.OnAddToUsedFields
			.Execute(new List<ImportFieldValue>
			{
				(e.OriginalSource as FrameworkElement)?.DataContext as ImportFieldValue
			});
	}

	private void AvailableFieldsList_OnMouseDown(object sender, MouseButtonEventArgs e)
	{
		// Records which list was last pressed by storing its name in the window's Tag.
		Tag = (sender as RadListBox)?.Name;
	}
}

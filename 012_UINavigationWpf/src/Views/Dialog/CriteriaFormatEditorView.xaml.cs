/*
 * Code-behind for an editor with two Telerik list boxes of criteria fields, available and used. A
 * selection in one list clears the selection in the other, so at most one list has selected items.
 * Double-clicks are forwarded to the view model's add and remove commands.
 */
using System.Composition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Primitives;

using UI.BusinessLogic.ViewModels.Dialogs;
using UI.WpfCore.WindowSupport;


namespace UI.Navigation.Wpf.Views.Dialog;

[Export]
public partial class CriteriaFormatEditorView
{
	/// <summary>
	/// Set while one handler clears the other list, so the SelectionChanged raised by that clearing
	/// returns early instead of clearing back.
	/// </summary>
	private bool _inSelectionChanging;

	public CriteriaFormatEditorView() : base(null)
	{
		InitializeComponent();
	}

	/// <summary>
	/// Returns early when the used list already has nothing selected, so no clearing or re-entry
	/// happens.
	/// </summary>
	private void OnAvailableSelectionChanged(object sender, SelectionChangedEventArgs e)
	{
		if (_inSelectionChanging ||
		    UsedFieldsList?.SelectionHelper.GetSelectedItems().Count == 0)
			return;

		_inSelectionChanging = true;
		UsedFieldsList?.SelectionHelper.ClearSelection();
		_inSelectionChanging = false;
	}

	/// <summary>
	/// Mirror of the handler above, clearing the available list when the used list's selection
	/// changes.
	/// </summary>
	private void OnUsedSelectionChanged(object sender, SelectionChangedEventArgs e)
	{
		if (_inSelectionChanging ||
		    AvailableFieldsList.SelectionHelper.GetSelectedItems().Count == 0)
			return;

		_inSelectionChanging = true;
		AvailableFieldsList.SelectionHelper.ClearSelection();
		_inSelectionChanging = false;
	}

	/// <summary>
	/// The clicked element's DataContext is passed as the item; it becomes null when that
	/// DataContext is not a CriteriaFieldValue.
	/// </summary>
	private void OnUsedFieldsMouseDoubleClick(object sender, MouseButtonEventArgs e)
	{
		(DataContext as CriteriaFormatEditorViewModel)?
			.OnRemoveOneFromUsedFields.Execute((e.OriginalSource as FrameworkElement)?.DataContext as CriteriaFieldValue);
	}

	/// <summary>
	/// The item is passed as a one-element list, whereas removal passes the single item, and a
	/// non-field click still gives a list holding null.
	/// </summary>
	private void OnAvailableMouseDoubleClick(object sender, MouseButtonEventArgs e)
	{
		(DataContext as CriteriaFormatEditorViewModel)?
			.OnAddToUsedFields.Execute(new List<CriteriaFieldValue>() { (e.OriginalSource as FrameworkElement)?.DataContext as CriteriaFieldValue });
	}

	/// <summary>
	/// Records in the window's Tag the name of the list box that received the mouse press.
	/// </summary>
	private void AvailableFieldsList_OnMouseDown(object sender, MouseButtonEventArgs e)
	{
		Tag = (sender as RadListBox)?.Name;
	}
}

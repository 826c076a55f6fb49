/*
 * Code-behind for a dockable criteria panel. When its data context becomes a
 * CriteriaPanelViewModel, it watches that model's CriteriaItemForDisplay property and scrolls the
 * scroll viewer back to the top on each change. Mouse-wheel input over the list is passed to the
 * scroll viewer, list selection changes go to the view model's selection manager, and Dispose ends
 * the property subscription.
 */
using System;
using System.Composition;
using System.Reactive.Linq;
using Telerik.Windows.Controls;
using UI.BusinessLogic.ViewModels.Criteria;
using UI.Interfaces;
using UI.Interfaces.UI;
using UI.WpfCore.Views;
using GARSALIA.Core;

namespace UI.Navigation.Wpf.Views;

[Export]
public partial class CriteriaPanelView : DockableViewBase, IView, IDisposable
{
	private IDisposable _critToken;

	public CriteriaPanelView()
	{
		InitializeComponent();
		DataContextChanged += OnDataContextChanged;
	}

	private void OnDataContextChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
	{
		// A hard cast, so a data context of any other type throws, while a null context is skipped
		// below.
		var critVM = (CriteriaPanelViewModel)DataContext;
		if (critVM == null)
		{
			return;
		}

		_critToken = critVM.ObservePropertyChanged()
							.Where(p => p.EventArgs.PropertyName == "CriteriaItemForDisplay")
							.Subscribe(p =>
																	   {
																		   // The scroll is queued through the Dispatcher, so it
																		   // runs after the notification returns rather than
																		   // inside it.
																		   Dispatcher.BeginInvoke(() => ScrollViewer.ScrollToHome());
																	   });
	}

	public void Dispose()
	{
		_critToken?.Dispose();
	}

	private void CriteriaList_OnPreviewMouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
	{
		// Re-raises a copy of the wheel event on ScrollViewer, so the whole panel scrolls instead
		// of the list alone.
		var mouseWheel = new System.Windows.Input.MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta)
						 {
							 RoutedEvent = System.Windows.Input.Mouse.MouseWheelEvent
						 };
		ScrollViewer.RaiseEvent(mouseWheel);
	}

	/// <summary>
	/// Hands the list's selection to the view model's selection manager, which the edit and delete
	/// buttons act on.
	/// </summary>
	private void CriteriaList_OnSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
	{
		if (DataContext is CriteriaPanelViewModel critVM)
		{
			critVM.CriteriaSelectionManager.SelectionChanged(e.AddedItems.OfType<ICriteriaDetail>().ToList(), e.RemovedItems.OfType<ICriteriaDetail>().ToList(), false);
		}
	}
}

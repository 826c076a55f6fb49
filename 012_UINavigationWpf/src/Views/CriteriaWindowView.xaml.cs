/*
 * Keeps a criteria window's floating position, size and maximized state in step with the
 * ToyViewModel of its CriteriaWindowViewModel. On first load inside a ToolWindow, stored values
 * are applied to the window, or taken from the window when absent, and later size and location
 * changes are written back. While docked, it waits on the enclosing GarsaliaPane's docking events
 * for an undock; on undock it hooks the new tool window and waits for the next dock, so the two
 * registrations alternate.
 */
using System;
using System.Composition;
using System.Windows;
using UI.Interfaces.UI;
using UI.WpfCore.Views;
using Telerik.Windows.Controls.Docking;
using UI.WpfCore.CoreLogic;
using UI.WpfCore.Base;
using UI.BusinessLogic.Bindables.Instruments;

namespace UI.Navigation.Wpf.Views;

[Export]
public partial class CriteriaWindowView : DockableViewBase, IView
{
	private CriteriaWindowViewModel vm => DataContext as CriteriaWindowViewModel;
	private IDisposable _dockStateToken;

	public CriteriaWindowView()
	{
		InitializeComponent();
		Loaded += OnLoaded;
		Unloaded += OnUnloaded;
	}

	private void OnUnloaded(object sender, RoutedEventArgs e)
	{
		_dockStateToken?.Dispose();
	}

	private void OnLoaded(object sender, RoutedEventArgs e)
	{
		// Detaching here makes the setup run only on the first load, even if the view is loaded
		// again.
		Loaded -= OnLoaded;

		if (VisualHelpers.FindAncestor<ToolWindow>(this) is not { } window) // we are docked somewhere
		{
			WaitForNewToolWindow();
			return;
		}

		// Both coordinates must be stored; if either is null, the window's current values
		// overwrite both.
		if (vm.ToyViewModel.PositionLeft.HasValue && vm.ToyViewModel.PositionTop.HasValue)
		{
			window.Left = (double)vm.ToyViewModel.PositionLeft;
			window.Top = (double)vm.ToyViewModel.PositionTop;
		}
		else
		{
			vm.ToyViewModel.PositionLeft = window.Left;
			vm.ToyViewModel.PositionTop = window.Top;
		}

		if (vm.ToyViewModel.Width.HasValue && vm.ToyViewModel.Height.HasValue)
		{
			window.Width = (double)vm.ToyViewModel.Width;
			window.Height = (double)vm.ToyViewModel.Height;
		}
		else
		{
			vm.ToyViewModel.Width = window.Width;
			vm.ToyViewModel.Height = window.Height;
		}

		// now that we've positioned it convert any 
		// changes in position and size to behind the scenes

		SizeChanged += RecordUndockedPositionAndSize;

		RegisterNewToolWindow();

		// Maximizing comes last, so the stored normal bounds are applied first.
		if (vm.ToyViewModel.WindowState == UI.Interfaces.UI.WindowState.Maximized)
		{
			window.WindowState = System.Windows.WindowState.Maximized;
		}
	}

	private void RegisterNewToolWindow()
	{
		var garsaliaPane = VisualHelpers.FindAncestor<GarsaliaPane>(this);
		var window = VisualHelpers.FindAncestor<ToolWindow>(this);

		if (window is null)
		{
			return;
		}

		window.LocationChanged += RecordUndockedPositionAndSize;

		// The window is now undocked, so the pending undock registration is no longer needed.
		_dockStateToken?.Dispose();
		garsaliaPane?.DockingEventManager.Register(GarsaliaDocking.DockingState.Docked, () => WaitForNewToolWindow());
	}

	private void WaitForNewToolWindow()
	{
		var garsaliaPane = VisualHelpers.FindAncestor<GarsaliaPane>(this);

		_dockStateToken?.Dispose();
		// Holding the token lets a later dock or unload cancel this wait.
		_dockStateToken = garsaliaPane?.DockingEventManager.Register(GarsaliaDocking.DockingState.UnDocked, () => RegisterNewToolWindow());
	}

	private void RecordUndockedPositionAndSize(object sender, EventArgs e)
	{
		if (VisualHelpers.FindAncestor<ToolWindow>(this) is not { } window)
		{
			return;
		}

		vm.ToyViewModel.PositionLeft = window?.Left;
		vm.ToyViewModel.PositionTop = window?.Top;
		vm.ToyViewModel.Width = window.Width;
		vm.ToyViewModel.Height = window.Height;
		// Converts the WPF WindowState to the application's enum by member name, which works only
		// while both enums share names.
		vm.ToyViewModel.WindowState = (UI.Interfaces.UI.WindowState)Enum.Parse(typeof(UI.Interfaces.UI.WindowState), window.WindowState.ToString());
	}
}

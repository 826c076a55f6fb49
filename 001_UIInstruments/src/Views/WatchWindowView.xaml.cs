/*
 * Drives a dockable watch window in two ways. It splits the view box height evenly among the rows
 * whose show switches are on, and writes the four row heights on every resize and switch click. It
 * also keeps the floating tool window's position, size and maximized state in the view model. On
 * first load it either restores stored values or records the current ones, then records each move
 * and resize. Through the pane's docking events it alternates between waiting for a Docked event
 * and registering for a Floating one.
 */
using System;
using System.Composition;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Docking;
using UI.BusinessLogic.Bindables.Instruments;
using UI.Interfaces.UI;
using UI.WpfCore.CoreLogic;
using UI.WpfCore.Views;

namespace UI.Instruments.Views
{
	/// <summary>
	/// Interaction logic for WatchWindowView.xaml
	/// </summary>
	[Export]
	public  partial class WatchWindowView : DockableViewBase, IView
	{
		#region Members/Properties

		/// <summary>
		/// Holds the Docked registration made while waiting; it is disposed on unload and before
		/// each new registration.
		/// </summary>
		private IDisposable _dockStateToken;

		/// <summary>
		/// Each row stays Auto until the first height calculation replaces it with a pixel value.
		/// </summary>
		public static readonly DependencyProperty Row1HeightProperty =
			DependencyProperty.Register(nameof(Row1Height), typeof(GridLength), typeof(WatchWindowView),
				new PropertyMetadata(GridLength.Auto));

		public GridLength Row1Height
		{
			get { return (GridLength) GetValue(Row1HeightProperty); }
			set { SetValue(Row1HeightProperty, value); }
		}

		public static readonly DependencyProperty Row2HeightProperty =
			DependencyProperty.Register(nameof(Row2Height), typeof(GridLength), typeof(WatchWindowView),
				new PropertyMetadata(GridLength.Auto));

		public GridLength Row2Height
		{
			get { return (GridLength) GetValue(Row2HeightProperty); }
			set { SetValue(Row2HeightProperty, value); }
		}

		public static readonly DependencyProperty ZRowHeightProperty =
			DependencyProperty.Register(nameof(ZRowHeight), typeof(GridLength), typeof(WatchWindowView),
				new PropertyMetadata(GridLength.Auto));

		public GridLength ZRowHeight
		{
			get { return (GridLength) GetValue(ZRowHeightProperty); }
			set { SetValue(ZRowHeightProperty, value); }
		}

		public static readonly DependencyProperty MagRowHeightProperty =
			DependencyProperty.Register(nameof(MagRowHeight), typeof(GridLength), typeof(WatchWindowView),
				new PropertyMetadata(GridLength.Auto));

		public GridLength MagRowHeight
		{
			get { return (GridLength) GetValue(MagRowHeightProperty); }
			set { SetValue(MagRowHeightProperty, value); }
		}


		/// <summary>
		/// Null when DataContext is not a WatchWindowViewModel. The handlers below assume it is
		/// set.
		/// </summary>
		private WatchWindowViewModel vm => DataContext as WatchWindowViewModel;

		#endregion

		#region  Constructors

		public WatchWindowView()
		{
			InitializeComponent();
			PrimeViewBox.SizeChanged += WatchWindowView_SizeChanged;
			Loaded += OnLoaded;
			Unloaded += OnUnloaded;
		}

		#endregion

		#region Private Methods

		void OnUnloaded(object sender, RoutedEventArgs e)
		{
			_dockStateToken?.Dispose();
		}

		void OnLoaded(object sender, RoutedEventArgs e)
		{
			// Unsubscribing means the restore logic runs only on the first Loaded.
			Loaded -= OnLoaded;
			var tw = this.FindAncestor<ToolWindow>();
			// With no ToolWindow ancestor there is no window geometry to restore, so it waits for
			// the docking event instead.
			if (tw == null)
			{
				WaitForNewToolWindow();
				return;
			}

			// Stored values win. When none are stored, the window's current values are recorded so
			// that a later load restores them.
			if (vm.ToyViewModel.PositionLeft != null && vm.ToyViewModel.PositionTop != null)
			{
				tw.Left = vm.ToyViewModel.PositionLeft.Value;
				tw.Top = vm.ToyViewModel.PositionTop.Value;
			}
			else
			{
				vm.ToyViewModel.PositionLeft = tw.Left;
				vm.ToyViewModel.PositionTop = tw.Top;
			}

			if (vm.ToyViewModel.Width != null && vm.ToyViewModel.Height != null)
			{
				tw.Width = vm.ToyViewModel.Width.Value;
				tw.Height = vm.ToyViewModel.Height.Value;
			}
			else
			{
				vm.ToyViewModel.Width = tw.Width;
				vm.ToyViewModel.Height = tw.Height;
			}

			SizeChanged += RecordUndockedPositionAndSize;

			RegisterNewToolWindow();

			// Only Maximized is restored; any other stored state leaves the window as it is.
			if (vm.ToyViewModel.WindowState == UI.Interfaces.UI.WindowState.Maximized)
				tw.WindowState = System.Windows.WindowState.Maximized;
		}

		private void RegisterNewToolWindow()
		{
			var pane = this.FindAncestor<UI.WpfCore.Base.GarsaliaPane>();
			var tw = this.FindAncestor<ToolWindow>();
			if (tw == null) return;
			// Window moves now record the geometry as well.
			tw.LocationChanged += RecordUndockedPositionAndSize;
			_dockStateToken?.Dispose();

			if (pane != null)
				pane.DockingEventManager.Register(UI.WpfCore.Base.GarsaliaDocking.DockingState.Floating, WaitForNewToolWindow);
		}

		private void WaitForNewToolWindow()
		{
			var pane = this.FindAncestor<UI.WpfCore.Base.GarsaliaPane>();
			_dockStateToken?.Dispose();

			_dockStateToken = pane?.DockingEventManager.Register(UI.WpfCore.Base.GarsaliaDocking.DockingState.Docked,
				RegisterNewToolWindow);
			// Resets the stored geometry through the view model.
			vm.ToyViewModel.ZeroOutPositionAndSize();
		}


		private void RecordUndockedPositionAndSize(object sender, EventArgs e)
		{
			var tw = this.FindAncestor<ToolWindow>();
			if (tw == null) return;
			vm.ToyViewModel.PositionLeft = tw?.Left;
			vm.ToyViewModel.PositionTop = tw?.Top;
			vm.ToyViewModel.Width = tw.Width;
			vm.ToyViewModel.Height = tw.Height;
			// Converts by member name, so both enums must share names. A WPF state with no
			// same-named member makes Enum.Parse throw.
			vm.ToyViewModel.WindowState = (UI.Interfaces.UI.WindowState) Enum.Parse(typeof(UI.Interfaces.UI.WindowState), tw.WindowState.ToString());
		}

		void WatchWindowView_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			CalculateInnerHeight();
		}

		/// <summary>
		/// A row switched on or off takes or gives up its share of the height at once, not only on
		/// the next resize. The switch has already written its value when Click is raised.
		/// </summary>
		void ShowSwitch_Click(object sender, RoutedEventArgs e)
		{
			CalculateInnerHeight();
		}

		/// <summary>
		/// Example: with a 300-high view box and rows 1, 2 and magnitude shown, count is 3 and each
		/// shown row gets 100 while the Z row gets 0. With every row off, all four heights become
		/// 0.
		/// </summary>
		private void CalculateInnerHeight()
		{
			var dockPaneHeight = PrimeViewBox.ActualHeight;
			var count = 0.0;
			double row1 = 0;
			double row2 = 0;
			double zRow = 0;
			double magRow = 0;

			// A null coordinate context or a non-true switch counts as hidden.
			count += row1 = vm.Coordinate1DataContext?.ShowRow.DisplayValue == true ? 1 : 0;
			count += row2 = vm.Coordinate2DataContext?.ShowRow.DisplayValue == true ? 1 : 0;
			count += zRow = vm.ShowDzValue.DisplayValue == true ? 1 : 0;
			count += magRow = vm.ShowMagValue.DisplayValue == true ? 1 : 0;

			if (count > 0)
			{
				var newHeight = dockPaneHeight / count;

				row1 = row1 == 1 ? newHeight : 0;
				row2 = row2 == 1 ? newHeight : 0;
				zRow = zRow == 1 ? newHeight : 0;
				magRow = magRow == 1 ? newHeight : 0;
			}


			// Each height is written only when it changes, so unchanged rows set no dependency
			// property.
			if (Row1Height.Value != row1)
				Row1Height = new GridLength(row1);
			if (Row2Height.Value != row2)
				Row2Height = new GridLength(row2);
			if (ZRowHeight.Value != zRow)
				ZRowHeight = new GridLength(zRow);
			if (MagRowHeight.Value != magRow)
				MagRowHeight = new GridLength(magRow);
		}

		/// <summary>
		/// Forwards the interface's DataContext to the element's own DataContext.
		/// </summary>
		object IView.DataContext
		{
			get => DataContext;
			set => DataContext = value;
		}

		#endregion
	}
}

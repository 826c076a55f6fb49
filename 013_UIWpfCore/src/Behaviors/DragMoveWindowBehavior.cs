/*
 * Lets the user drag the host window by the attached Border. It also gives the Border a margin of
 * 7 on each side while the window is maximized, and clears it on return to Normal.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Xaml.Behaviors;

namespace UI.WpfCore.Behaviors;

public class DragMoveWindowBehavior : Behavior<Border>
{
	private Window _window;

	protected override void OnAttached()
	{
		_window = Window.GetWindow(AssociatedObject);
		if (_window == null)
		{
			throw new InvalidOperationException("Window not found for associated control!");
		}

		AssociatedObject.MouseLeftButtonDown += (sender, args) =>
		{
			_window.DragMove();
		};
		_window.SizeChanged += _window_SizeChanged;
	}

	private void _window_SizeChanged(object sender, SizeChangedEventArgs e)
	{
		if (_window.WindowState == WindowState.Maximized)
		{
			AssociatedObject.Margin = new Thickness(7, 7, 7, 7);
			// The flag records that the margin was set, so the return to Normal clears it only
			// once, even after passing through Minimized.
			_resetNormal = true;
		}
		else
		{
			if (_window.WindowState == WindowState.Normal && _resetNormal)
			{
				AssociatedObject.Margin = new Thickness(0);
				_resetNormal = false;
			}
		}
	}

	private bool _resetNormal = false;
}

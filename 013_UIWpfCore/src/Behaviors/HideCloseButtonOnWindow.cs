/*
 * Once the attached window has loaded, removes its system-menu style bit, which hides the
 * title-bar buttons including close. It does this by reading and rewriting the window style
 * through user32.
 */
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using Microsoft.Xaml.Behaviors;

namespace UI.WpfCore.Behaviors;

public class HideCloseButtonOnWindow : Behavior<Window>
{
	private const int GWL_STYLE = -16;
	private const int WS_SYSMENU = 0x80000;

	[DllImport("user32.dll", SetLastError = true)]
	private static extern int GetWindowLong(nint hWnd, int nIndex);

	[DllImport("user32.dll")]
	private static extern int SetWindowLong(nint hWnd, int nIndex, int dwNewLong);

	protected override void OnAttached()
	{
		base.OnAttached();
		AssociatedObject.Loaded += OnLoaded;
	}

	protected override void OnDetaching()
	{
		AssociatedObject.Loaded -= OnLoaded;
		base.OnDetaching();
	}

	private void OnLoaded(object sender, RoutedEventArgs e)
	{
		// The handle exists only after the window is shown, hence the wait for Loaded.
		var handle = new WindowInteropHelper(AssociatedObject).Handle;
		var currentStyle = GetWindowLong(handle, GWL_STYLE);
		SetWindowLong(handle, GWL_STYLE, currentStyle & ~WS_SYSMENU);
	}
}

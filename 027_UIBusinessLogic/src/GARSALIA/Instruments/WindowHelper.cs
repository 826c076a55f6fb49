/*
 * Brings the current process's main window to the front through the Win32 SetForegroundWindow
 * call, whose result is ignored.
 */
using System.Runtime.InteropServices;

namespace GARSALIA.Instruments
{
	public static class WindowHelper
	{
		[DllImport("user32.dll")]
		static extern bool SetForegroundWindow(nint hWnd);

		public static void BringInspireToFront()
		{
			var currentProcess = System.Diagnostics.Process.GetCurrentProcess();
			var handle = currentProcess.MainWindowHandle;
			SetForegroundWindow(handle);
		}
	}
} 

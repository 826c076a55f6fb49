/*
 * Opens and closes the simulator window for the host's remote GUI request, doing all window work
 * on the WPF dispatcher thread.
 */
using GARSALIA.Instruments.PluginSupport;
using System;
using System.Windows;


namespace GARSALIA.Instruments.TrackerSimulatorPlugin
{
	class TrackerSimulatorRemoteGui : RemoteGuiCapabilityBase
	{
		private readonly TrackerSimulatorPlugin _plugin;
		private TrackerSimulatorWindow _simWindow;
		public TrackerSimulatorRemoteGui(TrackerSimulatorPlugin plugin)
		{
			_plugin = plugin;
		}

		#region ---------------Owner Functions-----------------
		internal void OnConnected()
		{
		}

		/// <summary>
		/// Without a WPF application it reports success and shows nothing. Otherwise it creates the
		/// window once, owned by the main window, and synchronously shows it and brings it to the
		/// front.
		/// </summary>
		public override bool ActivateMainGui()
		{
			if (Application.Current == null) return true;
			void Act()
			{
				if (_simWindow == null)
				{
					_simWindow = new TrackerSimulatorWindow(_plugin);

					_simWindow.Owner = Application.Current.MainWindow;
				}
				_simWindow.Show();
				_simWindow.Activate();
			}
			Application.Current.Dispatcher.Invoke((Act));
			return true;
		}

		/// <summary>
		/// Closes asynchronously and drops the reference, so the next activation builds a new
		/// window.
		/// </summary>
		internal void CloseWindow()
		{
			if (_simWindow == null) return;
			void Act() { _simWindow?.Close(); _simWindow = null; }
			Application.Current.Dispatcher.BeginInvoke(Act);
		}
		#endregion
	}
}

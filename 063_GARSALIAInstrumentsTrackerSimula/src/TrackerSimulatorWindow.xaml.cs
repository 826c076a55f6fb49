/*
 * Window showing the simulator, bound to the plugin; closing it sends the host a disconnected HUD
 * message before the base close runs.
 */
using UI.WpfCore.WindowSupport;
using GARSALIA.Instruments.PluginSupport;
using static GARSALIA.Core.Globals;

namespace GARSALIA.Instruments.TrackerSimulatorPlugin
{
    /// <summary>
    /// Interaction logic for TrackerSimulatorWindow.xaml
    /// </summary>
    public partial class TrackerSimulatorWindow : GarsaliaWindow
    {
        public TrackerSimulatorWindow(TrackerSimulatorPlugin plugin) : base(null)
        {
            // DataContext is set before InitializeComponent, so XAML bindings resolve against the
            // plugin from the start.
            DataContext = plugin; 
            InitializeComponent();
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            ((TrackerSimulatorPlugin) DataContext).SendHudStatusMessage(hudStatusType.Network_Disconnected, "Tracker Simulator DISCONNECTED!");
            base.OnClosing(e);
        }
    }
}

/*
 * Registers the tracker simulator with the host: a fixed GUID identity, the .lst file name (also
 * used by the plugin's modeling), the OEM name, an empty logo key, the plugin type, one tracker
 * instrument entry and default connection attributes for an instrument id.
 */
using System;

using GARSALIA.Instruments.PluginSupport;

namespace GARSALIA.Instruments.TrackerSimulatorPlugin
{
    public class TrackerSimulatorPluginInfo : PluginInfo
    {
        // Name the file that goes with this plugin
        private const string LST_FILENAME = "TrackerSimulatorPlugin.lst";
        /// <summary>
        /// Internal access lets the plugin build its modeling without an instance of this class.
        /// </summary>
        internal static string PluginLstFilename { get { return LST_FILENAME; } }

        public override string LstFilename { get { return TrackerSimulatorPluginInfo.LST_FILENAME; } }
        public override string OemName { get { return "(Simulation)"; } }
        public override string LogoKey { get { return string.Empty; } }
        public override Type PluginType { get { return typeof(TrackerSimulatorPlugin); } }

        public TrackerSimulatorPluginInfo() : base(new Guid("F9C4541C-A038-4D4F-8C3D-0254DA9F704F"))
        {
            var fakeId = new InstInfo("Laser_Tracker_Simulator", InstType.Tracker, "A simulated laser tracker.",
                null, Properties.Resources.Simulator_Tracker, "Fake_Tracker");
            AddInstrument(fakeId);
        }

        public override ConnectionAttributes GetConnectionParameters(string instId)
        {
            // The six flags are positional; only the fourth is true.
            return new ConnectionAttributes(new PluginAndInst(this.PluginId, instId),
                false, false, false, true, false, false);
        }
    }
}

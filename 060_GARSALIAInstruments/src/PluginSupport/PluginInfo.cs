/*
 * Base descriptor each plugin assembly exports. It names the manufacturer, logo, list file and
 * concrete plugin type, holds the plugin's instrument models keyed by ModelId, and creates plugin
 * instances by reflection. Subclasses fill the model table through AddInstrument.
 */
using System;
using System.Collections.Generic;

namespace GARSALIA.Instruments.PluginSupport
{
    public abstract class PluginInfo
    {
        public Guid PluginId { get; }

        protected readonly Dictionary<string, InstInfo> _instInfos;

        protected PluginInfo(Guid pluginId)
        {
            _instInfos = new Dictionary<string, InstInfo>();
            PluginId = pluginId;
        }

        public IReadOnlyDictionary<string, InstInfo> GetInstrumentInformation()
        {
            // Hands out the live dictionary as a read-only view, so later AddInstrument calls show
            // through.
            return _instInfos;
        }

        public virtual List<ConnectionAttributes> GetDiscoverableConnectionParameters(string forThisModelId)
        {
            return new List<ConnectionAttributes>();
        }

        public abstract string OemName { get; }
        public abstract string LogoKey { get; }
        public abstract Type PluginType { get; }
        public abstract string LstFilename { get; }
        public abstract ConnectionAttributes GetConnectionParameters(string instId);

        protected void AddInstrument(InstInfo info)
        {
            // Throws on a duplicate ModelId.
            _instInfos.Add(info.ModelId, info);
        }

        public InstrumentPluginBase CreatePlugin()
        {
            // PluginType needs a public parameterless constructor and must derive from
            // InstrumentPluginBase, or this call throws.
            return (InstrumentPluginBase)Activator.CreateInstance(PluginType);
        }
    }

}

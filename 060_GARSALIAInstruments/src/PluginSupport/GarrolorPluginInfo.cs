/*
 * Plugin info base that fixes only the manufacturer name and logo key; subclasses supply
 * instruments, plugin type and connection parameters.
 */
using System;

namespace GARSALIA.Instruments.PluginSupport
{
    public abstract class GarrolorPluginInfo : PluginInfo
    {
        public override string OemName => "Garrolor";
        public override string LogoKey => "LogoGarrolor";

        protected GarrolorPluginInfo(Guid pluginId) : base(pluginId)
        {
        }
    }
}

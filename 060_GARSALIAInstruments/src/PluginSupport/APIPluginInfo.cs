/*
 * Supplies the manufacturer name and logo key for a family of plugins. It also builds an
 * instrument's connection attributes, falling back to one fixed TCP/IP address when no saved
 * custom settings load.
 */
using System;

namespace GARSALIA.Instruments.PluginSupport
{
    public abstract class APIPluginInfo : PluginInfo
    {
        public override string OemName => "API";
        public override string LogoKey => "LogoApi";

        protected APIPluginInfo(Guid pluginId) : base(pluginId)
        {
        }

        public override ConnectionAttributes GetConnectionParameters(string instId)
        {
            var connectionParams = new ConnectionAttributes(new PluginAndInst(PluginId, instId), true, false, false, true, false, false);

            // The default address is added only when LoadCustomSettings reports false, so settings
            // that load take precedence.
            if (!connectionParams.LoadCustomSettings())
            {
                connectionParams.Parameters.Add(new IpConnectionParameter("192.168.0.168", ConnectionProtocol.TCPIP));
            }
            return connectionParams;
        }
    }
}

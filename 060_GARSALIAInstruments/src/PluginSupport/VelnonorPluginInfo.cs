/*
 * Supplies the manufacturer name and logo key for a plugin family, and builds connection
 * attributes that depend on the instrument's type. Arms get a fixed attribute set with no
 * connection parameters. Every other type gets tracker attributes built from saved settings or a
 * default TCP/IP address.
 */
using System;

namespace GARSALIA.Instruments.PluginSupport
{
    public abstract class VelnonorPluginInfo : PluginInfo
    {
        public override string OemName => "Velnonor";
        public override string LogoKey => "LogoVelnonor";

        protected VelnonorPluginInfo(Guid pluginId) : base(pluginId)
        {
        }

        public override ConnectionAttributes GetConnectionParameters(string instId)
        {
            // instId must be a key added through AddInstrument, or the dictionary lookup throws.
            return _instInfos[instId].InstType == InstType.Arm
                       ? MakeArmConnectionParams(instId)
                       : MakeTrackerConnectionParams(instId);
        }
        private ConnectionAttributes MakeArmConnectionParams(string modelId)
        {
            return new ConnectionAttributes(new PluginAndInst(PluginId, modelId), false, false, false, false, false, false);
        }
        private ConnectionAttributes MakeTrackerConnectionParams(string modelId)
        {
            var connectionParams = new ConnectionAttributes(new PluginAndInst(PluginId, modelId), true, false, false, true, false, false);

            // The default address is added only when no custom settings load, so saved settings
            // take precedence.
            if (!connectionParams.LoadCustomSettings())
            {
                connectionParams.Parameters.Add(new IpConnectionParameter("128.128.128.100", ConnectionProtocol.TCPIP));
            }
            return connectionParams;
        }
    }
}

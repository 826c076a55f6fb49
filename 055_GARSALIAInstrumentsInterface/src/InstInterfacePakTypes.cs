/*
 * Declares InstInterfacePak packet classes for the instrument interface. Ten of them have no
 * members and carry meaning only through their type. Two carry data:
 * InstInterfacePakProbeStatusUpdate holds StatusChangedEventArgs, and
 * InstInterfacePakMadeNewMeshDestination holds a Cubby.
 */
using GARSALIA.Backplane;
using GARSALIA.Logging;
using GARSALIA.Instruments.PluginSupport;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;

namespace GARSALIA.Instruments.Interface
{
    public class InstInterfacePakProbeTipChange
    {
    }

    public class InstInterfacePakProbeStatusUpdate
    {
        public StatusChangedEventArgs args;
    }

    public class InstInterfacePakProbeButton
    {
    }

    public class InstInterfacePakCurrentProfileChange
    {
    }

    public class InstInterfacePakAddInSettingsChange
    {
    }

    public class InstInterfacePakScanSignal
    {
    }

    public class InstInterfacePakPointScanSignal
    {
    }

    public class InstInterfacePakScanMeasurement
    {
    }

    public class InstInterfacePakModelUpdate
    {
    }

    public class InstInterfacePakWeatherUpdate
    {
    }

    public class InstInterfacePakPowerLockUpdate
    {
    }

    public class InstInterfacePakMadeNewMeshDestination
    {
        /// <summary>
        /// Public field, assigned directly by whoever builds the packet.
        /// </summary>
        public Cubby newDestination;
    }
}

/*
 * Abstract hook a plugin implements to bring up the instrument's main GUI.
 */
namespace GARSALIA.Instruments.PluginSupport
{
    //GUI
    public abstract class RemoteGuiCapabilityBase
    {
        public abstract bool ActivateMainGui();
    }
}

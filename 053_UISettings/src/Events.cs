using Prism.Events;

// ReSharper disable once CheckNamespace
namespace UI.Settings
{
    /// <summary>
    /// Events published on the Prism aggregator; the object payloads carry no defined value.
    /// </summary>
    public class ColorThemeChangeComplete : PubSubEvent<object> { }
    /// <summary>
    /// Subscribers are notified of changes to any setting in the application which can be gotten to through the Settings menu.
    /// Subscribers should notify the user in any way possible that the setting has changed if it cannot do so automatically.
    /// Example:(toggle 2D and 3D view or toggle flag color (black-red))
    /// </summary>
    public class ApplicationOptionChanged : PubSubEvent<object>
    {
    }
    public class ComponentModeToggled : PubSubEvent<object> { }
    public class CalloutAutoArrangeModeChanged : PubSubEvent { }
    public class CalloutTranslucencyToggled : PubSubEvent { }
}

using Prism.Events;

namespace UI.Injection
{
    /// <summary>
    /// Published to set the units the running script's data objects use.
    /// </summary>
    public class SetScriptUnitsEvent : PubSubEvent<ScriptUnitsPayload>
    {
    }
}

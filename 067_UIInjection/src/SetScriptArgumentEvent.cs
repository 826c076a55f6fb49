using Prism.Events;

namespace UI.Injection
{
    /// <summary>
    /// Published to give the running script a named argument.
    /// </summary>
    public class SetScriptArgumentEvent : PubSubEvent<ScriptArgumentPayload>
    {
    }
}

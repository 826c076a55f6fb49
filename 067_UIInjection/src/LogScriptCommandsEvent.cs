using BrasaVel.Actions.Base;
using Prism.Events;

namespace UI.Injection
{
    /// <summary>
    /// Published by each script command as it runs, so that a script test can record the commands.
    /// </summary>
    public class LogScriptCommandsEvent : PubSubEvent<ScriptableCommand>
    {
    }
}

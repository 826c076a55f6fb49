using BrasaVel.Data.Base;
using Prism.Events;

namespace UI.Injection
{
    /// <summary>
    /// Published by a script data object or command that needs the running script's context (facade, units, output).
    /// </summary>
    public class SetDataContextEvent : PubSubEvent<IScriptingDataContext>
    {
    }
}

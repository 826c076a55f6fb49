using Prism.Events;

namespace BrasaVel.Data.Base
{
    /// <summary>
    /// Published with a script line (CommandString set) so that the scripting service parses it into its command type, inputs and outputs.
    /// </summary>
    public class AutomationParamsEvent : PubSubEvent<IAutomationParameters>
    {
    }
}

using Prism.Events;

namespace BrasaVel.Data.Base
{
    /// <summary>
    /// Published by the scripting service with the parameters it has filled in from a parsed script line.
    /// </summary>
    public class AutomationDataTransferred : PubSubEvent<IAutomationParameters>
    {
    }
}

using Prism.Events;

namespace BrasaVel.Data.Base
{
    /// <summary>
    /// Published with a folder to add to the Python engine's module search paths.
    /// </summary>
    public class AddScriptSearchPath : PubSubEvent<string>
    {
    }
}

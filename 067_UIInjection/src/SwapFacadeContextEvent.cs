using UI.Interfaces.Data;
using Prism.Events;

namespace UI.Injection
{
    /// <summary>
    /// Published when a script opens or creates a project, with the facade that scripts work on from then on.
    /// </summary>
    public class SwapFacadeContextEvent : PubSubEvent<IFacade>
    {
    }
}

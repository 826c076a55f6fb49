/*
 * Prism event published with a null payload when CAD presence flips.
 */
using Prism.Events;

namespace UI.BusinessLogic
{
    public class CadToyExistenceInFacadeChangedEvent : PubSubEvent<object>
    {
    }
}

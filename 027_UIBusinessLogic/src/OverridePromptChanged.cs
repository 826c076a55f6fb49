/*
 * Declares a Prism pub/sub event whose payload is an untyped object.
 */
using Prism.Events;

namespace UI.BusinessLogic
{
    /// <summary>
    /// The body is empty, so all behaviour comes from PubSubEvent.
    /// </summary>
    public class OverridePromptChanged : PubSubEvent<object>
    {
    }
}

using Prism.Events;

namespace BrasaVel.Data.Base
{
    /// <summary>
    /// Published by a script action (the payload is the sender) to give the main window the focus,
    /// e.g. so that a prompt is visible.
    /// </summary>
    public class SetFocusToMainWindow : PubSubEvent<object>
    {
    }
}

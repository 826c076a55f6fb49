using Prism.Events;
using UI.BusinessLogic.ViewModels.Toasts;
using UI.Interfaces.UI;

namespace UI.BusinessLogic
{
    /// <summary>
    /// It's duplicative to create a payload class, but it makes Prism coding succinct. To show a specific toast, it needs a way to tell the control two things.
    /// </summary>
    public class ShowToastEvent : PubSubEvent<ShowToastPayload>
    {
    }
    /// <summary>
    /// The payload is typed as object, so subscribers cannot rely on what is passed.
    /// </summary>
    public class KillToastEvent : PubSubEvent<object>
    {
    }
}

using Prism.Events;

namespace UI.BusinessLogic
{
    /// <summary>
    /// Published when the selected item of a selectable property changes, so dependent displays
    /// can react; the payload is the new selection.
    /// </summary>
    public class SelectedItemChangedEvent : PubSubEvent<object>
    {
    }
}

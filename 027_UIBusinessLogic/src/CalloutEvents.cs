/*
 * Callout event kinds, each with an explicit fixed numeric value.
 */
namespace UI.BusinessLogic
{
    public enum CalloutEvents
    {
        CalloutsAdded = 0,
        CalloutsWillBeRemoved = 1,
        DummyEventThatDoesNothing = 2,
    }
}

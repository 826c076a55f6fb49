/*
 * Declares touch-screen gesture events for swipes in four directions, click, double click and long
 * press, all typed RdsSimpleEvent so one handler shape serves each.
 */
namespace Garrolor.RDS_API.Display
{
    public interface ITouchScreenObserver
    {
        /// <summary>
        /// Callbacks and events
        /// </summary>
        event RdsSimpleEvent OnSwipeUpEvent;

        event RdsSimpleEvent OnSwipeDownEvent;

        event RdsSimpleEvent OnSwipeLeftEvent;

        event RdsSimpleEvent OnSwipeRightEvent;

        event RdsSimpleEvent OnClickEvent;

        event RdsSimpleEvent OnDoubleClickEvent;

        event RdsSimpleEvent OnLongPressEvent;
    }
}

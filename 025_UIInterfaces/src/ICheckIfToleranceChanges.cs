using System;

namespace UI.Interfaces
{
    /// <summary>
    /// Lets consumers react when a tolerance changes.
    /// </summary>
    public interface ICheckIfToleranceChanges
    {
        /// <summary>
        /// provides the ability to reference a particular method and have an event fired
        /// if our tolerance ever changes.  this will listen to our tolerancetoy for
        /// tolerancetoyspec changes.
        /// 
        /// the consumer of this method should provide an action to the consumed object to
        /// do whatever is necessary to update or refresh the consumed object.
        /// </summary>
        IDisposable CreateListenerForToleranceChanges(Action onEventFired);

        /// <summary>
        /// Exposes the tracker behind tolerance change notifications.
        /// </summary>
        IObjectChangedTracker GetToleranceChangedTracker();

    }
}

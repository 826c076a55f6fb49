using GARSALIA.Core.Annotations;
using GARSALIA.Data.Metrology;

namespace UI.Interfaces
{
    /// <summary>
    /// Lets a criteria display factory report changes in its source criteria.
    /// </summary>
    public interface ICanListenToChangesOnCriteria : ICriteriaDisplayFactory
    {
        /// <summary>
        /// example implementation: Null if no change listener.. this will lead to not listening to certain fields for
        /// changes.  ex could be 'nominal'.  nominal = null would not have a change listener, direction = direction.listener
        /// for direction would be non null.
        /// </summary>
        [CanBeNull]
        IDisposable? CreateListenerForCriteriaChanges(Action onChangedAction);
    }
    
}

using GARSALIA.Data.Metrology;
using System.Collections.Concurrent;

namespace UI.Interfaces
{
    /// <summary>
    /// This doesn't really do much of anything but provide a set interface for setting available criteria. 
    /// This is typically composed into a class along with the ICriteria to allow the ICriteria to have 
    /// these as part of it's implementation for an interface (keeps things cleaner).
    /// </summary>
    public interface IActiveCriteria
    {
        /// <summary>
        /// Turns one criteria on or off by its id.
        /// </summary>
        void SetActive(CriteriaId id, bool isActive);
        bool IsActive(CriteriaId id);
    }
}

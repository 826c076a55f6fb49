using System.Collections.Generic;
using GARSALIA.Core;

namespace GARSALIA.Data.Framework.Interfaces
{
    /// <summary>
    /// This guy helps remove things from the building, mostly to minimize direct calls onto the building.
    /// </summary>
    public interface IRemoveFromBuilding
    {
        /// <summary>
        /// Deletes every cubby holding the given toys through the building.
        /// </summary>
        void RemoveToys(IEnumerable<Toy> toys);
    }
}

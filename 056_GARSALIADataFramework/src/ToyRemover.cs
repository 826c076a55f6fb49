/*
 * Removes toys from a building by collecting every cubby that holds each toy, then running the
 * building's prepare and perform deletion steps.
 */
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Framework.Interfaces;

namespace GARSALIA.Data.Framework
{
    
    public class ToyRemover : IRemoveFromBuilding
    {
        private readonly Building _bld;
        public ToyRemover(Building bld)
        {
            _bld = bld;
        }

        public void RemoveToys(IEnumerable<Toy> toys)
        {
            // Computable outputs in the list are not blocked here.
            var del = _bld.PrepareToDelete(new DeletionTrackerSettings { blockDeletionOfIComputableOutputsInInputList = false },
                toys.SelectMany(x => x.WhoHoldsMe));
            _bld.PerformDeletion(del);
        }
    }
}

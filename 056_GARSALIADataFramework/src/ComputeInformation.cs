using System.Collections.Generic;
using System.Threading;
using GARSALIA.Data.Framework.Interfaces;

namespace GARSALIA.Data.Framework
{
    /// <summary>
    /// What a computable gets for one compute: the building, the way to remove toys, the cancel token,
    /// and the places to hand back extra work (spawned batches, computables no longer to run).
    /// </summary>
    public class ComputeInformation
    {
        public ComputeInformation(Building building, IRemoveFromBuilding toyRemover = null, CancellationToken cancellationToken = default, bool inSweep = true)
        {
            Building = building;
            ToyRemover = toyRemover ?? (building == null ? null : new ToyRemover(building));
            CancellationToken = cancellationToken;
            InSweep = inSweep;
        }

        public Building Building { get; }

        public IRemoveFromBuilding ToyRemover { get; }

        public CancellationToken CancellationToken { get; }

        /// <summary>False when a caller computes a toy directly instead of through the sweeper.</summary>
        public bool InSweep { get; }

        /// <summary>Batches a computable queues to be swept right after it.</summary>
        public List<ComputeBatch> SpawnedBatches { get; } = new List<ComputeBatch>();

        /// <summary>Computables of the running order that must not be computed any more.</summary>
        public HashSet<IComputable> DownstreamComputablesToRemove { get; } = new HashSet<IComputable>();

        /// <summary>How often an unstable computable already ran in this sweep.</summary>
        public int ComputeCountIfUnstable { get; set; }

        /// <summary>Set by an unstable computable that gives up iterating.</summary>
        public bool TriggerIterationLimit { get; set; }
    }
}

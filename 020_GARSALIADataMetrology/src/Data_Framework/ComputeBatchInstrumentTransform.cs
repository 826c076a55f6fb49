/*
 * Runs a compute batch for things moved by known transforms. Each transformable computable first
 * tries to update itself by only applying the mover transforms, and a full compute happens only
 * when that fails. Things that needed a full compute are collected; when the sweep ends they seed
 * a follow-up batch, which is returned only if it dirtied any toys. Two batches can merge only
 * when they share a source alignment and move disjoint sets of objects.
 */
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Framework;

namespace GARSALIA.Data.Metrology.Data_Framework;

public class ComputeBatchInstrumentTransform : ComputeBatch
{
    private readonly Dictionary<INTransform, NTransform> _movers;
    private readonly Alignment _sourceAlignment;
    private readonly HashSet<Thing> _fullyRecomputedThings;

    /// <summary>
    /// The base batch starts from the mover keys that are Things; keys of other types stay only in
    /// _movers.
    /// </summary>
    public ComputeBatchInstrumentTransform(Dictionary<INTransform, NTransform> movers, Alignment sourceAlignment) : base(new HashSet<Thing>(movers.Keys.OfType<Thing>()), sourceAlignment, false)
    {
        _movers = movers;
        this._sourceAlignment = sourceAlignment;
        _fullyRecomputedThings = new HashSet<Thing>();
    }

    public override bool TryMergeWith(ComputeBatch batch)
    {
        if (batch is not ComputeBatchInstrumentTransform otherBatch)
            return false;

        if (_sourceAlignment != otherBatch._sourceAlignment)
            return false;

        // Overlapping movers would collide in the merged dictionary, so such batches stay
        // separate.
        if (_movers.Keys.Intersect(otherBatch._movers.Keys).Any())
            return false;

        if (base.TryMergeWith(batch) is false)
            return false;

        // The merge lands in otherBatch: this batch's movers are added to its dictionary.
        otherBatch._movers.AddRange(_movers);
        return true;
    }

    public override string? Compute(ComputeInformation computeInfo, IComputable computable)
    {
        // The transform-only path is tried only when the computable has no invalid computation
        // reason.
        if (computable is IComputableTransformable transformableComputable && computable.InvalidComputationReason is null)
        {
            if (transformableComputable.ComputeByOnlyTransformingIfPossible(computeInfo, _movers))
                return null;
        }

        // Reaching this point means a full compute; recording the thing lets OnSweepComplete
        // schedule the follow-up batch.
        _fullyRecomputedThings.Add((Thing)computable);
        return base.Compute(computeInfo, computable);
    }

    public override ComputeBatch? OnSweepComplete(ComputeEngine engine, bool iterationLimitReached)
    {
        if (iterationLimitReached)
            return null;

        if (_sourceAlignment is null)
            // we probably got deleted, maybe undone - whatever
            return null;

        // The follow-up batch covers only the fully recomputed things and is built with a null
        // alignment.
        if (_fullyRecomputedThings.Any())
        {
            // recompute the instrument frame
            ComputeBatch batch = new ComputeBatch(_fullyRecomputedThings, null);
            if (batch.DirtiedToys.Any())
            {
                // we didn't compute the instrument frame, but we dirtied something
                // such as drawings that are looking at the alignment cores.
                return batch;
            }
        }

        return null;
    }
}

/*
 * Builds and holds one unit of recomputation work. The constructor takes the changed things, or
 * with downstreamOnly their immediate downstream neighbours instead, and Walk climbs from each one
 * to its enclosing toys, going depth-first. On the way it sets Dirty on every dirt-managed toy it
 * reaches and records toys to update once the batch is done. DetermineComputationOrder later sorts
 * the dirtied computables so each comes after its pending inputs. Serialize and the protected
 * constructor must keep the same field order.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework.Interfaces;

namespace GARSALIA.Data.Framework
{
[Blur("ComputeBatch", 1)]
public class ComputeBatch : IBlurSerializable
{
    public HashSet<IDirtManagement> DirtiedToys { get; }
    public HashSet<Toy> ToUpdateAfterBatch { get; }

    public ComputeBatch(IEnumerable<Thing> toDirty, IComputable spawner = null, bool downstreamOnly = false)
    {
        DirtiedToys = new HashSet<IDirtManagement>();
        ToUpdateAfterBatch = new HashSet<Toy>();

        HashSet<Thing> thingsSet;
        // With downstreamOnly the given things are not walked themselves. A toy contributes its
        // outputs (if computable) and its holders. Anything else is treated as a Cubby and
        // contributes its parent.
        if (downstreamOnly)
        {
            thingsSet = new HashSet<Thing>();

            foreach (Thing thing in toDirty)
            {
                if (thing is Toy toy)
                {
                    if (toy is IComputable computableToy)
                        thingsSet.UnionWith(computableToy.GetOutputs());
                    thingsSet.UnionWith(toy.GetWhoHoldsMe());
                }
                else
                    thingsSet.Add(((Cubby)thing).Parent);
            }
        }
        else if (toDirty is HashSet<Thing> toDirtySet)
            thingsSet = toDirtySet;
        else
            thingsSet = new HashSet<Thing>(toDirty);

        Walk(thingsSet, spawner);
    }

    protected ComputeBatch(BlurSerializer s)
    {
        int schema = s.GetSavedSchema(typeof(ComputeBatch));
        // Older saved data has two extra fields; they are read and discarded so the reader stays
        // aligned with the later fields.
        if (schema < 1)
            s.ReadObjectHashSet<Thing>(); //ignore old StartingThings
        DirtiedToys = s.ReadObjectHashSet<IDirtManagement>();
        if (schema < 1)
            s.ReadObjectList<IComputable>(); //ignore
        ToUpdateAfterBatch = s.ReadObjectHashSet<Toy>();
    }

    /// <summary>
    /// Writes the two sets in the exact order the protected constructor reads them.
    /// </summary>
    public void Serialize(BlurSerializer s)
    {
        s.WriteObjects(DirtiedToys);
        s.WriteObjects(ToUpdateAfterBatch);
    }

    #region GatherDependents

    private void Walk(HashSet<Thing> thingsToDirty, IComputable spawner)
    {
        // Shared across all starting things, so a toy reachable from several of them is processed
        // once.
        HashSet<Toy> alreadyVisited = new HashSet<Toy>();

        foreach (Thing t in thingsToDirty)
        {
            if (t is Cubby cubby)
            {
                Toy toyInCubby = cubby.GetToy();
                if (toyInCubby is ITriggerToyUpdate triggerUpdate && triggerUpdate.ToUpdateAfterBatch(cubby) is { } toUpdateAfterBatch)
                    ToUpdateAfterBatch.Add(toUpdateAfterBatch);

                if (cubby.IsOutputFromIComputable())
                {
                    IList<Thing> holders = cubby.Data.GetWhoHoldsMe();
                    for (int index = 1; index < holders.Count; index++) // the first holder is spawner we want to skip
                        GatherDependents(holders[index], alreadyVisited, spawner);
                }
                else
                    GatherDependents(cubby, alreadyVisited, spawner, descendentToy: toyInCubby);
            }
            else
                GatherDependents(t, alreadyVisited, spawner);
        }
    }

    private void GatherDependents(Thing thing, HashSet<Toy> visitedToys, IComputable computableBlocker, Toy? descendentToy = null)
    {
        // Climbs from a cubby or other thing to the nearest enclosing Toy.
        while (thing is not Toy)
            thing = thing.GetParent();

        Toy toy = (Toy)thing;
        // Have we already seen this toy in our walk?
        if (!visitedToys.Add(toy))
            return;

        // The spawner was just added to visitedToys, so it is never dirtied and never walked
        // through again.
        if (toy == computableBlocker)
            return;

        if (toy is IDirtManagement dirtManagement)
        {
            if (toy is IComputable computable)
            {
                //Are we frozen to prevent computation
                if (computable.IsFrozen)
                    return;

                // check if we are an input or just a passthrough
                HashSet<Toy> computableInputs = computable.GetInputs();
                // Reached from a child that is not one of its inputs, so this is only a
                // passthrough. It is removed from visitedToys so a later path through a real input
                // can still dirty it. Example: inputs {A}, first reached via B, it returns; later
                // reached via A, it continues.
                if (descendentToy != null && !computableInputs.Contains(descendentToy))
                {
                    visitedToys.Remove(toy);
                    return;
                }

                // I'm a computable; my outputs will always need to be recursed to check if they're dirtiable
                foreach (Toy output in computable.GetOutputs())
                    GatherDependents(output, visitedToys, computableBlocker);
            }

            // I'm a dirtmanaged or computable toy, because I'm a computable I will only be here if it's actually dirtied
            DirtiedToys.Add(dirtManagement);
            dirtManagement.Dirty = true;
        }
        else if (toy is IUpdateWhenWalked)
        {
            // Toys that are not dirt-managed but want a walk notification are only queued for the
            // after-batch update.
            ToUpdateAfterBatch.Add(toy);
        }

        if (toy is ITriggerToyUpdate triggerUpdate)
        {
            if (triggerUpdate.ToUpdateAfterBatch(null) is { } toUpdateAfterBatch)
                ToUpdateAfterBatch.Add(toUpdateAfterBatch);
        }

        // If I'm a container I still have cubbies I can hold in this case we obviously recurse on those as well
        if (toy is IDrillableContainer container && !container.HoldsInputsOrOutputs)
            return;
        IList<Cubby> cubbies = toy.GetCubbiesWhoHoldMe();

        for (int index = 0; index < cubbies.Count; index++)
        {
            if (index == 0)
            {
                // special case on conveyors, we're descending so our toy must be me so only check my conveyor
                if (toy is ICanBeComputableOutput { MyComputable: not null } c && c.MyComputable != c)
                    continue;
            }
            GatherDependents(cubbies[index], visitedToys, computableBlocker, descendentToy: toy);
        }
    }

    #endregion

    #region ComputationOrdering

    /// <summary>
    /// Layered topological sort over dirtied computables. Each round drops inputs that are neither
    /// a pending computable nor an output of one. Any computable left with no inputs is emitted in
    /// that round. Example: A feeds B feeds C, all dirty, giving rounds [A], [B], [C]. A round that
    /// frees nothing means a cycle among the remaining keys.
    /// </summary>
    public List<IComputable> DetermineComputationOrder()
    {
        Dictionary<IComputable, HashSet<Toy>> inputsCache = new Dictionary<IComputable, HashSet<Toy>>();
        foreach (IDirtManagement dirtyable in DirtiedToys)
        {
            // Only computables still attached to a building are ordered.
            if (dirtyable is IComputable computable && ((Thing)dirtyable).GetBuilding() != null) // fixes corner cases where a passthrough got recomputed
                inputsCache.Add(computable, computable.GetInputs());
        }

        List<IComputable> computables = new List<IComputable>();
        List<IComputable> toProcess = new List<IComputable>();
        while (inputsCache.Any())
        {
            foreach (KeyValuePair<IComputable, HashSet<Toy>> kvp in inputsCache)
            {
                HashSet<Toy> inputs = kvp.Value;
                inputs.RemoveWhere(input =>
                {
                    if (input is IComputable computableInput && inputsCache.ContainsKey(computableInput))
                        return false;
                    if (input is ICanBeComputableOutput cbco && cbco.MyComputable != null && inputsCache.ContainsKey(cbco.MyComputable))
                        return false;
                    return true;
                });

                if (inputs.Count == 0)
                    toProcess.Add(kvp.Key);
            }

            if (!toProcess.Any())
                throw new CircularDependencyException(new HashSet<IDirtManagement>(inputsCache.Keys));

            computables.AddRange(toProcess);
            // Removal waits until after the foreach, since a dictionary cannot change while it is
            // enumerated.
            foreach (IComputable computable in toProcess)
                inputsCache.Remove(computable);
            toProcess.Clear();
        }
        return computables;
    }

    #endregion

    #region Virtuals

    /// <summary>
    /// Merges this batch into the argument, not the other way round, and only when both runtime
    /// types are identical.
    /// </summary>
    public virtual bool TryMergeWith(ComputeBatch batch)
    {
        if (batch.GetType() != GetType())
            return false;

        batch.DirtiedToys.UnionWith(DirtiedToys);
        batch.ToUpdateAfterBatch.UnionWith(ToUpdateAfterBatch);
        return true;
    }

    public virtual string? Compute(ComputeInformation computeInfo, IComputable computable)
    {
        return computable.Compute(computeInfo);
    }

    /// <summary>
    /// By default a finished sweep produces no follow-up batch.
    /// </summary>
    public virtual ComputeBatch? OnSweepComplete(ComputeEngine c, bool __)
    {
        return null;
    }

    #endregion
}
}

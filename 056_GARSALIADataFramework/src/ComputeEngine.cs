/*
 * Holds one building's queue of pending compute batches plus a DirtSweeper created for that
 * building and this engine. MarkDirty builds a batch and queues it. The sweeper drains the queue
 * through DequeuePendingWork, and the sweep methods forward to it. Toy swaps and deletions are
 * rewritten inside queued batches before the sweeper hears of them. The pending list doubles as
 * the lock object.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework.Interfaces;

namespace GARSALIA.Data.Framework
{
[Blur("ComputeEngine")]
public class ComputeEngine : IBlurSerializable, IDisposable
{
    /// <summary>
    /// Every access to _pendingBatches goes through a lock on the list itself, including the drain
    /// in DequeuePendingWork.
    /// </summary>
    private readonly Building _bldg;

    private List<ComputeBatch> _pendingBatches;
    private DirtSweeper _dirtSweeper;

    public ComputeEngine(Building bldg)
    {
        _bldg = bldg;
        _pendingBatches = new List<ComputeBatch>();
        CommonInit();
    }

    /// <summary>
    /// Reads fields in Serialize's order. Like the public constructor it ends in CommonInit, so the
    /// sweeper is always rebuilt rather than loaded.
    /// </summary>
    protected ComputeEngine(BlurSerializer s)
    {
        _bldg = (Building)s.ReadObject();
        _pendingBatches = s.ReadObjectList<ComputeBatch>();
        CommonInit();
    }

    public void Serialize(BlurSerializer s)
    {
        s.Write(_bldg);
        lock (_pendingBatches)
            s.WriteObjects(_pendingBatches);
    }

    private void CommonInit()
    {
        _dirtSweeper = new DirtSweeper(_bldg, this);
    }

    public void Dispose()
    {
        _dirtSweeper.Dispose();
    }

    public void MarkDirty(Thing dirtiedThing, bool downstreamOnly = false)
    {
        // A HashSet is passed so ComputeBatch can use it as is.
        MarkDirty(new HashSet<Thing> { dirtiedThing }, downstreamOnly);
    }

    public void MarkDirty(IEnumerable<Thing> toDirty, bool downstreamOnly = false)
    {
        // No spawner is given, so no computable blocks the walk.
        QueueBatch(new ComputeBatch(toDirty, null, downstreamOnly));
    }

    #region Sweep

    public bool IsSweeping => _dirtSweeper.IsSweeping;
    public bool IsBuildingDirty
    {
        get
        {
            // Checks sweeping, then queued batches, then the sweeper's own dirties, returning true
            // at the first hit.
            if (IsSweeping)
                return true;

            lock (_pendingBatches)
            {
                if (_pendingBatches.Any())
                    return true;
            }

            return _dirtSweeper.HasDirties();
        }
    }

    public bool SetFrozen(IComputable computable, bool newState)
    {
        // No change means no dirtying and no notification.
        if (newState == computable.IsFrozen)
            return false;
        computable.IsFrozen = newState;

		// Only thawing marks the computable dirty; freezing leaves it as is.
		if (!newState)
			MarkDirty((Thing)computable); // Thaw -> dirty

        _bldg.AddNotificationToQueue(new FrozenStateChanged(computable));
        return true;
    }

    public void RequestSweep(CancellationToken token = default) => _dirtSweeper.RequestSweep(token);
    public void DemandSweep(CancellationToken token = default, IRemoveFromBuilding? remover = null) => _dirtSweeper.DemandSweep(token, remover);
    public void CancelSweep() => _dirtSweeper.RequestCancelSweep();
    public void CancelSweepAndWait() => _dirtSweeper.DemandCancelSweep();
    public void WaitForSweepQueueToEmpty(Action toExecuteWhenIdle) => _dirtSweeper.WaitForQueueToEmpty(toExecuteWhenIdle);
    public void WaitToFinishSweeping(IDirtManagement dirtyable)
    {
        ManualResetEventSlim? mres;
        lock (_pendingBatches)
            mres = _dirtSweeper.WaitToFinishSweeping(dirtyable, _pendingBatches);
        if (mres == null)
            return;
        mres.Wait();
        mres.Dispose();
    }
    #endregion

    public void QueueBatch(ComputeBatch batchToAdd)
    {
        // Empty batches are dropped and raise no notification.
        if (batchToAdd.DirtiedToys.Count == 0 && batchToAdd.ToUpdateAfterBatch.Count == 0)
            return;

        lock (_pendingBatches)
        {
            // BuildingDirtyChanged is raised only when the queue goes from empty to non-empty.
            if (!_pendingBatches.Any())
                _bldg.AddNotificationToQueue(new BuildingDirtyChanged());
            _pendingBatches.Add(batchToAdd);
        }
    }

    internal void OnToySwapped(Toy oldToy, Toy? newToy)
    {
        lock (_pendingBatches)
        {
            // In every queued batch a dirt-managed old toy is replaced by the new toy, marked
            // dirty, when that is dirt-managed. Otherwise it is just removed.
            Parallel.ForEach(_pendingBatches, batch =>
            {
				if (oldToy is not IDirtManagement swapDirt)
					return;
				HashSet<IDirtManagement> batchDirties = batch.DirtiedToys;
                if (batchDirties.Remove(swapDirt))
                {
                    if (newToy is IDirtManagement newDirt)
                    {
                        batchDirties.Add(newDirt);
                        newDirt.Dirty = true;
                    }
                }
            });
        }
        // The sweeper is informed after the lock is released.
        _dirtSweeper.OnToySwapped(oldToy, newToy);
    }

    /// <summary>
    /// Deletion is a swap with no replacement.
    /// </summary>
    internal void OnToyDeleted(Toy deletedToy) => OnToySwapped(deletedToy, null);

    internal List<ComputeBatch> DequeuePendingWork()
    {
        List<ComputeBatch> batches;
        lock (_pendingBatches)
        {
            // A copy of the live list is handed to the caller and the live list is cleared, so the
            // caller can use it without holding the lock.
            batches = new List<ComputeBatch>(_pendingBatches);
            _pendingBatches.Clear();
        }
        return batches;
    }
}
}

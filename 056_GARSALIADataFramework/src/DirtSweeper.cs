/*
 * Runs the building's dirty-recompute sweeps from a packet queue whose handler takes sweep
 * requests, blocking sweep demands and wait markers in list order. Each sweep drains pending
 * batches from the compute engine, merges neighbouring ones and records the toys being swept in
 * _sweepingDirties. It then computes every batch in order, recursing into batches spawned
 * mid-computation, and marks each toy clean with a notification as it finishes. Callers can block
 * on a single toy through WaitToFinishSweeping; their events are set as the toy is cleaned or
 * swapped, or when a sweep fails. _sweepingDirties doubles as the lock for the waiter table.
 */
using GARSALIA.Data.Framework.Interfaces;
using GARSALIA.Logging;
using static GARSALIA.Core.IListExtensions;
using GARSALIA.Core;

namespace GARSALIA.Data.Framework;

internal class DirtSweeper : IDisposable
{
	private static readonly ILogIt logger = LogItFactory.Instance.GetLogger(nameof(DirtSweeper));

	/// <summary>
	/// Base type for queued items; HandleSweepPackets dispatches on the concrete subtype.
	/// </summary>
	private abstract class SweepPacket
	{
	}

	/// <summary>
	/// Sweep nobody blocks on; RequestCancelSweep removes any of these still waiting in the queue.
	/// </summary>
	private class SweepRequest : SweepPacket
	{
		public CancellationToken Token { get; }

		public SweepRequest(CancellationToken token)
		{
			Token = token;
		}
	}

	/// <summary>
	/// Sweep a caller blocks on; while it runs, RequestCancelSweep leaves the shared token source
	/// uncancelled.
	/// </summary>
	private class SweepDemand : SweepPacket
	{
		public CancellationToken Token { get; }

		public IRemoveFromBuilding Remover { get; }

		public SweepDemand(CancellationToken token, IRemoveFromBuilding remover)
		{
			Token = token;
			Remover = remover;
		}
	}

	/// <summary>
	/// Marker whose event is set after the optional action runs; because packets are handled in
	/// order, everything queued before it has been handled by then.
	/// </summary>
	private class WaitRequest : SweepPacket
	{
		public ManualResetEventSlim ResetEvent { get; }

		public Action ToExecuteWhenIdle { get; }

		public WaitRequest(ManualResetEventSlim resetEvent, Action toExecuteWhenIdle = null)
		{
			ResetEvent = resetEvent;
			ToExecuteWhenIdle = toExecuteWhenIdle;
		}
	}

	private readonly HashSet<IDirtManagement> _sweepingDirties = [];

	/// <summary>
	/// Per toy, the events of blocked callers, each paired with how many more cleanings of that toy
	/// must happen before the event is set.
	/// </summary>
	private readonly Dictionary<IDirtManagement, List<Tuple<ManualResetEventSlim, int>>> _waiters;

	/// <summary>
	/// Computations done so far in the current sweep for each unstable computable; passed in as
	/// ComputeCountIfUnstable and cleared when the sweep ends.
	/// </summary>
	private readonly Dictionary<IUnstableComputable, int> _computeCount;

	private const string ComputeLimitReached = "ComputeLimitReached";

	private const string ComputationAbortedEarly = "ComputationAbortedEarly";

	private const string ThisComputableIsCircular = "ThisComputableIsCircular";

	private const string ComputationAbortedEarlyDueToCircularDependency = "ComputationAbortedEarlyDueToCircularDependency";

	/// <summary>
	/// Set once a computation triggers the iteration limit; it stops spawned batches from being
	/// swept and is reset in Sweep's finally block.
	/// </summary>
	private bool _computeLimitReached;

	private bool _isCurrentSweepDemanded;

	private readonly object _isSweepDemandedLock;

	private readonly Building _bldg;

	private readonly ComputeEngine _engine;

	private readonly NQueue<SweepPacket> _sweepQueue;

	/// <summary>
	/// Replaced at the start of every sweep that has work, so an earlier cancel does not carry
	/// over.
	/// </summary>
	private CancellationTokenSource _cancelTokenSource;

	internal bool IsSweeping { get; set; }

	internal DirtSweeper(Building bldg, ComputeEngine engine)
	{
		_bldg = bldg;
		_engine = engine;
		_sweepQueue = new NQueue<SweepPacket>(HandleSweepPackets, "Sweep Queue");
		_computeCount = [];
		_computeLimitReached = false;
		_cancelTokenSource = new CancellationTokenSource();
		_isSweepDemandedLock = new object();
		_waiters = [];
	}

	public void Dispose()
	{
		DemandCancelSweep();
		_sweepQueue.Dispose();
		_cancelTokenSource.Dispose();
	}

	internal void RequestSweep(CancellationToken token)
	{
		_sweepQueue.Enqueue(new SweepRequest(token));
	}

	/// <summary>
	/// The trailing wait marker means this returns only after the demanded sweep loop has ended,
	/// whether it completed or threw, because HandleSweepPackets catches sweep exceptions.
	/// </summary>
	internal void DemandSweep(CancellationToken token, IRemoveFromBuilding remover = null)
	{
		using ManualResetEventSlim lck = new ManualResetEventSlim();
		_sweepQueue.Enqueue(new SweepDemand(token, remover));
		_sweepQueue.Enqueue(new WaitRequest(lck));
		lck.Wait();
	}

	internal void WaitForQueueToEmpty(Action toExecuteWhenIdle)
	{
		using ManualResetEventSlim lck = new ManualResetEventSlim();
		_sweepQueue.Enqueue(new WaitRequest(lck, toExecuteWhenIdle));
		lck.Wait();
	}

	/// <summary>
	/// Counts how often dirtyable still has to be cleaned: once if a pending batch dirtied it, once
	/// more if the running sweep still holds it. For example, a toy in both gets a count of 2 and
	/// is released on its second cleaning in OnComputed. Null means there is nothing to wait for.
	/// </summary>
	internal ManualResetEventSlim WaitToFinishSweeping(IDirtManagement dirtyable, List<ComputeBatch> pendingBatches)
	{
		lock (_sweepingDirties)
		{
			int releaseCount = 0;
			if (pendingBatches.Any((ComputeBatch batch) => batch.DirtiedToys.Contains(dirtyable)))
			{
				// Starts a sweep if none is running, so the pending batch is not left waiting.
				if (!IsSweeping)
				{
					RequestSweep(CancellationToken.None);
				}
				releaseCount++;
			}
			if (_sweepingDirties.Contains(dirtyable))
			{
				releaseCount++;
			}
			if (releaseCount == 0)
			{
				return null;
			}
			ManualResetEventSlim manualResetEventSlim = new ManualResetEventSlim();
			if (_waiters.TryGetValue(dirtyable, out var value))
			{
				value.Add(new Tuple<ManualResetEventSlim, int>(manualResetEventSlim, releaseCount));
			}
			else
			{
				_waiters.Add(dirtyable, [new Tuple<ManualResetEventSlim, int>(manualResetEventSlim, releaseCount)]);
			}
			return manualResetEventSlim;
		}
	}

	/// <summary>
	/// Moves waiters from a replaced toy to its replacement; if the replacement is not dirt-managed
	/// they are released at once.
	/// </summary>
	internal void OnToySwapped(Toy oldToy, Toy newToy)
	{
		if (oldToy is not IDirtManagement dirtyable)
		{
			return;
		}
		lock (_sweepingDirties)
		{
			if (!_waiters.TryGetValue(dirtyable, out var value))
			{
				return;
			}
			if (newToy is IDirtManagement dirtyable2)
			{
				_waiters.Add(dirtyable2, value);
			}
			else
			{
				foreach (Tuple<ManualResetEventSlim, int> item in value)
				{
					item.Item1.Set();
				}
			}
			_waiters.Remove(dirtyable);
		}
	}

	internal bool HasDirties()
	{
		lock (_sweepingDirties)
		{
			return _sweepingDirties.Any();
		}
	}

	/// <summary>
	/// Cancels as RequestCancelSweep does, then blocks until every packet queued before the call
	/// has been handled.
	/// </summary>
	internal void DemandCancelSweep()
	{
		RequestCancelSweep();
		WaitForQueueToEmpty(null);
	}

	internal void RequestCancelSweep()
	{
		// Only plain requests are dropped; queued demands and wait markers stay, so their blocked
		// callers are still released.
		_sweepQueue.RemovePacketsOfType(typeof(SweepRequest));
		lock (_isSweepDemandedLock)
		{
			if (!_isCurrentSweepDemanded)
			{
				_cancelTokenSource.Cancel();
			}
		}
	}

	/// <summary>
	/// Returns false when the engine has no pending work and true after a completed sweep;
	/// cancellation and other failures are rethrown. Callers loop until false so work queued during
	/// a sweep is also swept.
	/// </summary>
	private bool Sweep(CancellationToken cancelToken = default(CancellationToken), IRemoveFromBuilding toyRemover = null)
	{
		List<ComputeBatch> batches;
		lock (_sweepingDirties)
		{
			batches = _engine.DequeuePendingWork();
			if (!batches.Any())
			{
				return false;
			}
			lock (_isSweepDemandedLock)
			{
				_cancelTokenSource.Dispose();
				_cancelTokenSource = new CancellationTokenSource();
			}
			// The limit message is first posted with killMessage set; the finally block posts it
			// again with killMessage false only if the limit was hit.
			_bldg.AddNotificationToQueue(new GeneralMessage(ComputeLimitReached, TimeSpan.Zero, translateOnReceipt: true, this, killMessage: true));
			// Toys left in the set by an earlier failed or cancelled sweep are recomputed in an
			// extra batch.
			if (_sweepingDirties.Any())
			{
				ComputeBatch leftoverBatch = new ComputeBatch(_sweepingDirties.OfType<Thing>(), null, downstreamOnly: false);
				batches.Add(leftoverBatch);
				_sweepingDirties.Clear();
			}
			// Walks backwards so removing a merged batch never shifts an index not yet visited;
			// the later batch is removed whenever a merge succeeds.
			for (int index = batches.Count - 1; index > 0; index--)
			{
				if (batches[index].TryMergeWith(batches[index - 1]))
				{
					batches.RemoveAt(index);
				}
			}
			IsSweeping = true;
			_bldg.AddNotificationToQueue(new BuildingSweepingChanged());
			foreach (ComputeBatch batch in batches)
			{
				_sweepingDirties.UnionWith(batch.DirtiedToys);
			}
		}
		_bldg.AddNotificationToQueue(new ToysDirtied(new HashSet<IDirtManagement>(_sweepingDirties)));
		lock (_sweepQueue)
		{
			using CancellationTokenSource cancellationTokenSource = CancellationTokenSource.CreateLinkedTokenSource(cancelToken, _cancelTokenSource.Token);
			if (toyRemover == null)
			{
				toyRemover = new ToyRemover(_bldg);
			}
			bool wasCancelled = false;
			try
			{
				SweepInternal(batches, cancellationTokenSource.Token, toyRemover);
				lock (_sweepingDirties)
				{
					// Toys still in the set after a successful pass are flagged clean and reported
					// as cleaned.
					foreach (IDirtManagement sweepingDirty in _sweepingDirties)
					{
						sweepingDirty.Dirty = false;
						_bldg.AddNotificationToQueue(new ToyCleaned(sweepingDirty));
					}
					_sweepingDirties.Clear();
				}
			}
			catch (OutOfMemoryException ex)
			{
				Environment.FailFast("Out of Memory: " + ex.Message + " from Compute queue.");
			}
			catch (Exception ex2)
			{
				if (ex2 is OperationCanceledException)
				{
					wasCancelled = true;
				}
				else if (ex2 is CircularDependencyException { CircularThings: var circularThings })
				{
					wasCancelled = true;
					foreach (IDirtManagement circularThing in circularThings)
					{
						((IComputable)circularThing).InvalidComputationReason = ThisComputableIsCircular;
						circularThing.Dirty = false;
					}
					GeneralMessage notification = new GeneralMessage(ComputationAbortedEarlyDueToCircularDependency, TimeSpan.Zero, translateOnReceipt: true);
					_bldg.AddNotificationToQueue(notification);
				}
				lock (_sweepingDirties)
				{
					// Every toy still in the set is reported as cancelled; the set is not cleared,
					// so the next sweep picks these toys up again.
					_bldg.AddNotificationToQueue(new ToysCancelledComputing(new HashSet<IDirtManagement>(_sweepingDirties)));
				}
				if (wasCancelled)
				{
					logger.Info("DIRT SWEEP CANCELLED!");
				}
				throw;
			}
			finally
			{
				// After a limit hit, counted computables that already carry a reason are taken off
				// the list, and the rest get ComputationAbortedEarly and are reported as
				// cancelled.
				if (_computeLimitReached)
				{
					_bldg.AddNotificationToQueue(new GeneralMessage(ComputeLimitReached, TimeSpan.Zero, translateOnReceipt: true, this, killMessage: false));
					_computeLimitReached = false;
					List<IUnstableComputable> abortedComputables = _computeCount.Keys.ToList();
					for (int index = abortedComputables.Count - 1; index >= 0; index--)
					{
						IUnstableComputable unstableComputable = abortedComputables[index];
						if (unstableComputable.InvalidComputationReason != null)
						{
							abortedComputables.FastRemove(index);
						}
						else
						{
							unstableComputable.InvalidComputationReason = ComputationAbortedEarly;
						}
					}
					if (abortedComputables.Any())
					{
						_bldg.AddNotificationToQueue(new ToysCancelledComputing(new HashSet<IDirtManagement>(abortedComputables)));
					}
				}
				_computeCount.Clear();
				IsSweeping = false;
				_bldg.AddNotificationToQueue(new BuildingSweepingChanged(wasCancelled));
				if (!_engine.IsBuildingDirty)
				{
					_bldg.AddNotificationToQueue(new BuildingDirtyChanged());
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Index i lives outside the loop so the failure path knows how many batches finished; the list
	/// can grow while looping because OnSweepComplete may append a follow-up batch.
	/// </summary>
	private void SweepInternal(List<ComputeBatch> batches, CancellationToken cancelToken, IRemoveFromBuilding toyRemover, bool nested = false)
	{
		int i = 0;
		ComputeInformation computeInformation = new ComputeInformation(_bldg, toyRemover, cancelToken);
		try
		{
			for (; i < batches.Count; i++)
			{
				ComputeBatch computeBatch = batches[i];
				List<IComputable> computationOrder = computeBatch.DetermineComputationOrder();
				for (int j = 0; j < computationOrder.Count; j++)
				{
					IComputable computable = computationOrder[j];
					if (computable is IUnstableComputable unstableComputable)
					{
						int value = 0;
						// A computable not yet counted this sweep starts at 0.
						value = (_computeCount.TryGetValue(unstableComputable, out value) ? value : 0);
						computeInformation.ComputeCountIfUnstable = value;
						string reasonInvalid = computeBatch.Compute(computeInformation, computable);
						OnComputed(computable, reasonInvalid);
						cancelToken.ThrowIfCancellationRequested();
						// Past the limit the computable is marked aborted and its count stops
						// rising; otherwise its count goes up by one.
						if (computeInformation.TriggerIterationLimit)
						{
							_computeLimitReached = true;
							unstableComputable.InvalidComputationReason = ComputationAbortedEarly;
						}
						else
						{
							_computeCount[unstableComputable] = value + 1;
						}
					}
					else
					{
						string reasonInvalid2 = computeBatch.Compute(computeInformation, computable);
						OnComputed(computable, reasonInvalid2);
						cancelToken.ThrowIfCancellationRequested();
					}
					// A computation can name downstream computables to skip; only entries after j
					// are removed, walking backwards so the indexes stay valid.
					if (computeInformation.DownstreamComputablesToRemove.Any())
					{
						for (int index = computationOrder.Count - 1; index > j; index--)
						{
							if (computeInformation.DownstreamComputablesToRemove.Contains(computationOrder[index]))
							{
								computationOrder.RemoveAt(index);
							}
						}
						computeInformation.DownstreamComputablesToRemove.Clear();
					}
					// Spawned batches are merged, their dirtied toys added to the set and
					// announced, then swept recursively before this order continues; once the
					// limit is reached they are not swept.
					if (!_computeLimitReached && computeInformation.SpawnedBatches.Any())
					{
						for (int index = computeInformation.SpawnedBatches.Count - 1; index > 0; index--)
						{
							if (computeInformation.SpawnedBatches[index].TryMergeWith(computeInformation.SpawnedBatches[index - 1]))
							{
								computeInformation.SpawnedBatches.RemoveAt(index);
							}
						}
						foreach (ComputeBatch spawnedBatch in computeInformation.SpawnedBatches)
						{
							if (spawnedBatch.DirtiedToys.Any())
							{
								_bldg.AddNotificationToQueue(new ToysDirtied(spawnedBatch.DirtiedToys));
								lock (_sweepingDirties)
								{
									_sweepingDirties.UnionWith(spawnedBatch.DirtiedToys);
								}
							}
						}
						SweepInternal(computeInformation.SpawnedBatches, cancelToken, toyRemover, nested: true);
						computeInformation.SpawnedBatches.Clear();
					}
				}
				// A follow-up batch, if any, is appended and handled later in this same loop.
				ComputeBatch computeBatch2 = computeBatch.OnSweepComplete(_engine, _computeLimitReached);
				if (computeBatch2 != null)
				{
					batches.Add(computeBatch2);
				}
				if (computeBatch.ToUpdateAfterBatch.Any())
				{
					_bldg.AddNotificationToQueue(new ToysUpdated(computeBatch.ToUpdateAfterBatch));
				}
			}
		}
		catch (OutOfMemoryException ex)
		{
			Environment.FailFast("Out of Memory: " + ex.Message + " from SweepInternal() on Compute Queue.");
		}
		catch (Exception exception)
		{
			// On any failure every waiter is released, so no caller stays blocked.
			lock (_sweepingDirties)
			{
				foreach (KeyValuePair<IDirtManagement, List<Tuple<ManualResetEventSlim, int>>> waiter in _waiters)
				{
					foreach (Tuple<ManualResetEventSlim, int> item in waiter.Value)
					{
						item.Item1.Set();
					}
				}
				_waiters.Clear();
			}
			// Except for circular dependencies, finished batches are dropped from the caller's
			// list; a failure in the third batch (i = 2) removes the first two.
			if (exception is not CircularDependencyException)
			{
				batches.RemoveRange(0, i);
			}
			throw;
		}
	}

	/// <summary>
	/// Records the outcome and cleans the computable, then cleans any output that is dirt-managed
	/// but not computable; each cleaning leaves the sweep set, counts down waiters and is
	/// announced.
	/// </summary>
	private void OnComputed(IComputable computable, string reasonInvalid)
	{
		computable.InvalidComputationReason = reasonInvalid;
		computable.Dirty = false;
		lock (_sweepingDirties)
		{
			_sweepingDirties.Remove(computable);
			UpdateWaiters(computable);
		}
		_bldg.AddNotificationToQueue(new ToyCleaned(computable));
		IEnumerable<Toy> outputs = computable.GetOutputs() ?? new HashSet<Toy>();
		foreach (Toy toy in outputs)
		{
			if (toy is IDirtManagement dirtyable && dirtyable is not IComputable)
			{
				dirtyable.Dirty = false;
				lock (_sweepingDirties)
				{
					_sweepingDirties.Remove(dirtyable);
					UpdateWaiters(dirtyable);
				}
				_bldg.AddNotificationToQueue(new ToyCleaned(dirtyable));
			}
		}
		// Each cleaning lowers a waiter's count by one, and a count of 1 sets the event and
		// removes the entry. For example, 2 becomes 1 on the first cleaning and the event is set
		// on the second. A toy with no waiters left leaves the table.
		void UpdateWaiters(IDirtManagement dirtyable)
		{
			if (_waiters.TryGetValue(dirtyable, out var waiters))
			{
				for (int index = waiters.Count - 1; index >= 0; index--)
				{
					if (waiters[index].Item2 == 1)
					{
						waiters[index].Item1.Set();
						waiters.FastRemove(index);
					}
					else
					{
						waiters[index] = new Tuple<ManualResetEventSlim, int>(waiters[index].Item1, waiters[index].Item2 - 1);
					}
				}
				if (!waiters.Any())
				{
					_waiters.Remove(dirtyable);
				}
			}
		}
	}

	/// <summary>
	/// A failed packet does not stop later ones in the list; the demanded flag is reset so later
	/// cancels work again.
	/// </summary>
	private void HandleSweepPackets(List<SweepPacket> packets)
	{
		foreach (SweepPacket packet in packets)
		{
			try
			{
				if (packet is SweepRequest sweepRequest)
				{
					// Sweeps repeatedly until the engine has no pending work left.
					while (Sweep(sweepRequest.Token))
					{
					}
					continue;
				}
				if (packet is SweepDemand sweepDemand)
				{
					lock (_isSweepDemandedLock)
					{
						_isCurrentSweepDemanded = true;
					}
					while (Sweep(sweepDemand.Token, sweepDemand.Remover))
					{
					}
					lock (_isSweepDemandedLock)
					{
						_isCurrentSweepDemanded = false;
						continue;
					}
				}
				if (packet is WaitRequest waitRequest)
				{
					try
					{
						waitRequest.ToExecuteWhenIdle?.Invoke();
					}
					finally
					{
						// Setting the event in finally means the blocked caller is released even
						// if the action throws.
						waitRequest.ResetEvent.Set();
					}
				}
			}
			catch (Exception)
			{
				lock (_isSweepDemandedLock)
				{
					_isCurrentSweepDemanded = false;
				}
			}
		}
	}
}

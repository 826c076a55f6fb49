/*
 * Works out the steps that bring list A into line with list B under a given equality comparer,
 * then applies them to A in the computed order. A forced reset or a large size difference produces
 * a clear-and-refill followed by a reorder. Otherwise the steps are: remove items missing from B,
 * insert items missing from A at B's indices, then reorder, each only when needed. The reset and
 * reorder steps keep a reference to B itself, so B should not change before the operations are
 * applied.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace UI.Interfaces;

public static class CollectionSynchronizerExtensions
{
	/// <summary>
	/// Returns true when any operation was produced. syncOperations is never null on return.
	/// </summary>
	public static bool NeedToSynchronizeCalculateOperations<T>(
		this IList<T> collectionA,
		IList<T> collectionB,
		IEqualityComparer<T> comparer,
		bool forceResetEvent,
		out List<ISynchronizeCollection<T>> syncOperations)
	{
		var calculator = new CollectionSynchronizer<T>(collectionA, collectionB, comparer);
		return calculator.NeedToSynchronizeCalculateOperations(forceResetEvent, out syncOperations);
	}

	public static void SynchronizeCollection<T>(
		this IList<T> collectionA,
		List<ISynchronizeCollection<T>> syncOperations)
	{
		// A null or empty operation list leaves A untouched.
		if (syncOperations is null || !syncOperations.Any())
		{
			return;
		}

		// Operations run in list order. Removals come before insertions, so the insert indices,
		// taken from B, apply to a list that holds only items also found in B.
		foreach (var operation in syncOperations)
		{
			operation.Synchronize(collectionA);
		}
	}

	/// <summary>True when the sizes differ by more than half, so a reset is cheaper than item moves.</summary>
	private static bool CollectionDramaticallyChanged<T>(this IList<T> collectionA, IList<T> collectionB) =>
		Math.Abs(collectionA.Count - collectionB.Count) > Math.Max(collectionA.Count, collectionB.Count) / 2;

	private class CollectionSynchronizer< T>
	{
		private readonly IList<T> _collectionA;
		private readonly IList<T> _collectionB;
		private readonly IEqualityComparer<T> _comparer;

		public CollectionSynchronizer(
			IList<T> collectionA,
			IList<T> collectionB,
			IEqualityComparer<T> comparer)
		{
			_collectionA = collectionA;
			_collectionB = collectionB;
			_comparer = comparer;
		}

		public bool NeedToSynchronizeCalculateOperations(bool forceResetEvent, out List<ISynchronizeCollection<T>> syncOperations)
		{
			syncOperations = new List<ISynchronizeCollection<T>>();

			// Example: A has 10 items and B has 4, so the difference 6 is greater than 10/2 = 5
			// and A is reset. With B at 5 items, 5 is not greater than 5, so the incremental path
			// is taken.
			if (forceResetEvent || _collectionA.CollectionDramaticallyChanged(_collectionB))
			{
				syncOperations.Add(new ResetCollectionA(_collectionB));
				syncOperations.Add(new ReorderItemsInCollectionA(_collectionB, _comparer));

				return true;
			}

			if (HasItemsToRemove(out var removeOperation))
			{
				syncOperations.Add(removeOperation);
			}

			if (HasItemsToAdd(out var addOperation))
			{
				syncOperations.Add(addOperation);
			}

			// A reorder is queued after any add or remove. It is also queued when the counts match
			// but some position holds an item the comparer deems different, as checked against A
			// before any operation runs.
			if (syncOperations.Any() || HasItemsToSort())
			{
				syncOperations.Add(new ReorderItemsInCollectionA(_collectionB, _comparer));
			}

			return syncOperations.Any();
		}

		private bool HasItemsToSort()
		{
			if (_collectionA.Count != _collectionB.Count)
			{
				return true;
			}

			return _collectionA
				.Where((t, i) => !_comparer.Equals(t, _collectionB[i]))
				.Any();
		}

		private bool HasItemsToRemove(out ISynchronizeCollection<T> removeOperation)
		{
			removeOperation = null;

			var itemsToRemove = new List<T>();

			// Find items in A not found in B
			foreach (var itemA in _collectionA)
			{
				// Each A item is compared against all of B, so the cost grows with the product of
				// the sizes. An A item equal to any B item is kept, even if A holds more copies of
				// it than B.
				var foundInB = _collectionB.Any(itemB => _comparer.Equals(itemA, itemB));
				if (!foundInB)
				{
					// The A instance itself is stored, so Remove later finds that exact item even
					// though IList.Remove takes no comparer.
					itemsToRemove.Add(itemA);
				}
			}

			if (!itemsToRemove.Any())
			{
				return false;
			}

			removeOperation = new RemoveItemsFromCollectionA(itemsToRemove);
			return true;
		}

		private bool HasItemsToAdd(out ISynchronizeCollection<T> addOperation)
		{
			addOperation = null;
			var itemsToAdd = new List<(int insertIndex, T item)>();
			// Find items in B not found in A, using B's order for insertion
			for (int i = 0; i < _collectionB.Count; i++)
			{
				T itemB = _collectionB[i];
				var foundInA = _collectionA.Any(itemA => _comparer.Equals(itemA, itemB));

				if (!foundInA)
				{
					// The index is B's position. Example: with A = [x, z] and B = [x, y, z], y is
					// queued at index 1.
					itemsToAdd.Add((i, itemB));
				}
			}

			if (!itemsToAdd.Any())
			{
				return false;
			}

			addOperation = new AddItemsToCollectionA(itemsToAdd);
			return true;
		}


		private class ReorderItemsInCollectionA : ISynchronizeCollection<T>
		{
			private readonly IList<T> _collectionB;
			private readonly IEqualityComparer<T> _comparer;

			public ReorderItemsInCollectionA(IList<T> collectionB, IEqualityComparer<T> comparer)
			{
				_collectionB = collectionB;
				_comparer = comparer;
			}

			public void Synchronize(IList<T> collectionA)
			{
				// Take the combination of both lists, but keep A ordered like it was, then B after that
				// then reorder A to be in the order of B
				var combined = collectionA.ReorderBasedOn(_collectionB, _comparer).ToList();
				collectionA.Reorder(combined, _comparer);
			}
		}

		private class ResetCollectionA : ISynchronizeCollection<T>
		{
			private readonly IList<T> _collectionB;

			public ResetCollectionA(IList<T> collectionB)
			{
				_collectionB = collectionB;
			}

			public void Synchronize(IList<T> collectionA)
			{
				// Just clear it, at least it will keep the synchronized collection reference (which in different cases, we don't know)
				collectionA.Clear();

				// Add the items in the new order / collection
				foreach (var item in _collectionB)
				{
					collectionA.Add(item);
				}
			}
		}

		private class RemoveItemsFromCollectionA : ISynchronizeCollection<T>
		{
			private readonly IList<T> _itemsToRemove;

			public RemoveItemsFromCollectionA(IList<T> itemsToRemove)
			{
				_itemsToRemove = itemsToRemove;
			}

			public void Synchronize(IList<T> collectionA)
			{
				foreach (var item in _itemsToRemove)
				{
					// Remove deletes only the first matching occurrence of each queued item.
					collectionA.Remove(item);
				}
			}
		}

		private class AddItemsToCollectionA : ISynchronizeCollection<T>
		{
			private readonly List<(int , T item)> _itemsToAdd;

			public AddItemsToCollectionA(List<(int , T item)> itemsToAdd)
			{
				_itemsToAdd = itemsToAdd;
			}

			public void Synchronize(IList<T> collectionA)
			{
				foreach (var tuple in _itemsToAdd)
				{
					var index = tuple.Item1;
					var item = tuple.Item2;
					// An index past the end appends instead. Example: with A = [x] and y queued at
					// index 3, y is added at the end, and the later reorder step follows.
					if (index < collectionA.Count)
					{
						collectionA.Insert(index, item);
					}
					else
					{
						collectionA.Add(item);
					}
				}
			}
		}
	}


}

/*
 * Stores spreadsheet cells as a dictionary from cell context to a dynamic data field. It also
 * keeps a set of contexts removed through RemoveAndTrack. The Updated event fires when a cell is
 * added, replaced with a non-equal value, removed or cleared. Writing a cell through the indexer
 * drops that context from the removed set again. Serialization writes the dictionary and then the
 * removed set, and the protected constructor reads them back in that order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GARSALIA.Core;
using UI.Interfaces.Data;
using System.Linq;

namespace UI.Interfaces.Spreadsheet
{
	[Blur("DynamicCells", 0)]
	public class DynamicCells : IBlurSerializable, IEnumerable<KeyValuePair<SpreadsheetCellContext, IDynamicDataFieldWithInstance>>,
		UiCollectionManager.IItemProvider<KeyValuePair<SpreadsheetCellContext, IDynamicDataFieldWithInstance>>
	{
		private readonly Dictionary<SpreadsheetCellContext, IDynamicDataFieldWithInstance> _cells;
		private readonly HashSet<SpreadsheetCellContext> _removedCells;

		public event EventHandler Updated;

		/// <summary>
		/// Given collections are used as passed, not copied; null arguments are replaced with empty
		/// ones.
		/// </summary>
		public DynamicCells(
			Dictionary<SpreadsheetCellContext, IDynamicDataFieldWithInstance> cells = null,
			HashSet<SpreadsheetCellContext> removedCells = null)
		{
			_cells = cells ?? new Dictionary<SpreadsheetCellContext, IDynamicDataFieldWithInstance>();
			_removedCells = removedCells ?? new HashSet<SpreadsheetCellContext>();
		}

		protected DynamicCells(BlurSerializer s) : this(
			s.ReadDictionaryObOb<SpreadsheetCellContext, IDynamicDataFieldWithInstance>(),
			s.ReadObjectHashSet<SpreadsheetCellContext>())
		{
		}

		public void Serialize(BlurSerializer s)
		{
			s.WriteDictionaryObOb(_cells);
			s.WriteObjects(_removedCells);
		}

		// Called when copying state between ViewModels (when toy changes)
		public void MapInstances(
			DynamicCells mapFrom,
			Dictionary<IToyViewModel, IToyViewModel> sourceToTargetVmLookup)
		{
			// Iterates a snapshot, so writing into this instance is allowed even when mapFrom is
			// this same instance.
			foreach (var kv in mapFrom.ToList())
			{
				var cell = kv.Value;
				var fieldInstance = cell.Instance;
				IDynamicDataFieldWithInstance newValue = null;

				if (sourceToTargetVmLookup.TryGetValue(fieldInstance, out var vm))
				{
					// this source cell was one of the cells that this ViewModel wrote.  Update to the new instance
					// Clone the cell
					newValue = cell.CreateNew(vm);
				}
				else
				{
					// This source cell was not written by this ViewModel, simply copy
					newValue = cell;
				}

				// Goes through the indexer, so each write also clears any removed-set entry and
				// raises Updated when the value changed.
				this[kv.Key] = newValue;
			}
		}

		public void ClearRemovedCellsHistory()
		{
			_removedCells.Clear();
		}

		public IDynamicDataFieldWithInstance this[SpreadsheetCellContext context]
		{
			get
			{
				if (!_cells.TryGetValue(context, out var value))
				{
					// Throws rather than returning null; use TryGetValue when the context may be
					// absent.
					throw new KeyNotFoundException($"No dynamic data field found for context: {context}");
				}

				return value;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException(nameof(value));
				}

				// Counts as a change when the context is new or the stored field is not Equals to
				// the new one; replacing with an equal field stays silent.
				var changed = !_cells.TryGetValue(context, out var oldValue) || !oldValue.Equals(value);
				_cells[context] = value;
				// Explicitly not saving to removed cells.  Allow soft save cell as a tombstone so that the cell reappears upon INavisible change.
				_removedCells.Remove(context);

				if (changed)
				{
					OnChanged();
				}
			}
		}

		public int Count => _cells.Count;

		public IReadOnlyCollection<SpreadsheetCellContext> RemovedCells => _removedCells;

		public bool TryGetValue(SpreadsheetCellContext context, out IDynamicDataFieldWithInstance field)
		{
			return _cells.TryGetValue(context, out field);
		}

		public bool Remove(SpreadsheetCellContext context)
		{
			// Unlike RemoveAndTrack, this removal leaves no entry in the removed set.
			var toRet = _cells.Remove(context);
			if (toRet)
			{
				OnChanged();
			}
			return toRet;
		}

		public bool RemoveAndTrack(SpreadsheetCellContext context)
		{
			if (_cells.Remove(context))
			{
				_removedCells.Add(context);
				OnChanged();
				return true;
			}
			return false;
		}

		public void Clear()
		{
			// Removes only cells; the removed set is kept. Updated fires only if there was at
			// least one cell.
			if (_cells.Count > 0)
			{
				_cells.Clear();
				OnChanged();
			}
		}

		public bool ContainsKey(SpreadsheetCellContext context)
		{
			return _cells.ContainsKey(context);
		}

		private void OnChanged()
		{
			Updated?.Invoke(this, EventArgs.Empty);
		}

		public IEnumerator<KeyValuePair<SpreadsheetCellContext, IDynamicDataFieldWithInstance>> GetEnumerator()
		{
			// Enumerates the live dictionary, so changing cells during enumeration throws;
			// GetCurrentItems returns a snapshot instead.
			return _cells.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public IList<KeyValuePair<SpreadsheetCellContext, IDynamicDataFieldWithInstance>> GetCurrentItems()
		{
			return _cells.ToList();
		}
	}
}

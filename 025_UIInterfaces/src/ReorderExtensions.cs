using System.Collections.Generic;
using System.Linq;

namespace UI.Interfaces;

/// <summary>
/// Puts the items of a list into the order of another list, moving them in place so a bound
/// collection keeps its reference and items.
/// </summary>
public static class ReorderExtensions
{
	/// <summary>
	/// The items of <paramref name="items"/> sorted by their position in <paramref name="order"/>;
	/// items not found there follow in their current order.
	/// </summary>
	public static IEnumerable<T> ReorderBasedOn<T>(this IList<T> items, IList<T> order, IEqualityComparer<T> comparer) =>
		items.OrderBy(i => IndexIn(order, i, comparer));

	/// <summary>
	/// As above, matching the unwrapped value of each wrapped item with the wrapper's comparer.
	/// </summary>
	public static IEnumerable<TWrapped> ReorderBasedOn<TWrapped, TUnwrapped>(this IList<TWrapped> items, IList<TUnwrapped> order,
		IWrapObject<TUnwrapped, TWrapped> wrapper) =>
		items.OrderBy(i => IndexIn(order, wrapper.Unwrap(i), wrapper.UnwrappedComparer));

	/// <summary>
	/// Moves the items so they follow <paramref name="order"/>; order entries that are not in the
	/// list are skipped, and items not in the order stay at the end.
	/// </summary>
	public static void Reorder<T>(this IList<T> items, IEnumerable<T> order, IEqualityComparer<T> comparer)
	{
		int target = 0;
		foreach (var wanted in order)
		{
			int found = -1;
			for (int i = target; i < items.Count && found < 0; i++)
				if (comparer.Equals(items[i], wanted))
					found = i;
			if (found < 0) continue;

			if (found != target)
			{
				var item = items[found];
				items.RemoveAt(found);
				items.Insert(target, item);
			}
			target++;
		}
	}

	/// <summary>
	/// Moves wrapped items so their unwrapped values follow <paramref name="order"/>.
	/// </summary>
	public static void Reorder<TWrapped, TUnwrapped>(this IList<TWrapped> items, IList<TUnwrapped> order,
		IWrapObject<TUnwrapped, TWrapped> wrapper, IEqualityComparer<TUnwrapped> comparer)
	{
		var sorted = items.OrderBy(i => IndexIn(order, wrapper.Unwrap(i), comparer)).ToList();
		items.Reorder(sorted, EqualityComparer<TWrapped>.Default);
	}

	private static int IndexIn<T>(IList<T> list, T item, IEqualityComparer<T> comparer)
	{
		for (int i = 0; i < list.Count; i++)
			if (comparer.Equals(list[i], item))
				return i;
		return int.MaxValue;
	}
}

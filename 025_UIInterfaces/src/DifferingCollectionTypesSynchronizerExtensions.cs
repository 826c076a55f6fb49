/*
 * Makes a list of wrapped items follow a list of unwrapped items by handing both lists, the
 * wrapper and the disposeUnused flag (true by default) to DifferingCollectionTypesSynchronizer and
 * running it.
 */
using GARSALIA.Core;
using System.Collections.Generic;

namespace UI.Interfaces;

public static class DifferingCollectionTypesSynchronizerExtensions
{
	public static void SynchronizeBasedOn<TWrapped, TUnwrapped>(
		this IList<TWrapped> wrappedItems,
		IList<TUnwrapped> unwrappedItems,
		IWrapObject<TUnwrapped, TWrapped> wrapper,
		bool disposeUnused = true)
	{
		var synchronizer = new DifferingCollectionTypesSynchronizer<TWrapped, TUnwrapped>(
			wrappedItems,
			unwrappedItems,
			wrapper,
			disposeUnused
		);

		synchronizer.Run();
	}
}

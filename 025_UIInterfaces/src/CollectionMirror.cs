/*
 * Keeps a mirrored collection in step with an original collection. Each UpdateMirroredCollection
 * call reads the originals again through the supplied function. It maps every mirrored object back
 * to its original and hands the mirror collection two sets: the originals that have no mirror yet,
 * and the mirrored objects whose originals are gone. The nested ChangeTracker is built for one
 * comparison only and caches whether each side has items. Both sides empty means no change, and an
 * empty or null original side means every mirrored item is removed. Otherwise the two sides are
 * compared as sets of originals.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace UI.Interfaces
{
	public class CollectionMirror<TOriginal, TMirrored>
	{
		private readonly IMirrorCollection<TOriginal, TMirrored> _mirroredCollection;
		private readonly Func<ICollection<TOriginal>> _originalCollection;

		public CollectionMirror(Func<ICollection<TOriginal>> originalCollection, IMirrorCollection<TOriginal, TMirrored> mirroredCollection)
		{
			_originalCollection = originalCollection;
			_mirroredCollection = mirroredCollection;
		}

		public void UpdateMirroredCollection()
		{
			// A fresh tracker per call keeps its cached emptiness flags from outliving the
			// collections they describe.
			var changeTracker = new ChangeTracker(_originalCollection(), _mirroredCollection.MirroredObjects, GetOriginal);
			if (!changeTracker.HasChanges(out var toMirror, out var toRemove))
			{
				return;
			}
			// UpdateMirrored is reached only when at least one of the two lists has something in
			// it.
			_mirroredCollection.UpdateMirrored(toMirror, toRemove);
		}

		private TOriginal GetOriginal(TMirrored mirrored)
		{
			return _mirroredCollection.GetOriginal(mirrored);
		}

		private class ChangeTracker
		{
			private readonly Func<TMirrored, TOriginal> _getOriginal;
			private readonly IList<TMirrored> _mirrored;
			private readonly ICollection<TOriginal> _originals;
			private bool? _mirroredExist;
			private bool? _originalsExist;

			public ChangeTracker(ICollection<TOriginal> originals, IList<TMirrored> mirrored, Func<TMirrored, TOriginal> getOriginal)
			{
				_originals = originals;
				_mirrored = mirrored;
				_getOriginal = getOriginal;
			}

			/// <summary>
			/// The flag is computed on first read and then reused; a null collection counts as
			/// empty.
			/// </summary>
			private bool OriginalsExist => _originalsExist ?? (_originalsExist = _originals?.Any() ?? false).GetValueOrDefault();
			private bool MirroredExist => _mirroredExist ?? (_mirroredExist = _mirrored?.Any() ?? false).GetValueOrDefault();
			private bool CollectionsAreBothEmpty => !OriginalsExist && !MirroredExist;
			private bool NeedToClearMirrored => !OriginalsExist && MirroredExist;

			public bool HasChanges(out List<TOriginal> toMirror, out IEnumerable<TMirrored> toRemove)
			{
				toMirror = new List<TOriginal>();
				toRemove = new List<TMirrored>();

				if (CollectionsAreBothEmpty)
				{
					return false;
				}

				if (NeedToClearMirrored)
				{
					// The mirrored list itself is handed back as the removal set rather than a
					// filtered copy, since every item in it must go.
					toRemove = _mirrored;
					return true;
				}

				CompareCollections(out toMirror, out toRemove);

				return toMirror.Any() || toRemove.Any();
			}

			private void CompareCollections(out List<TOriginal> toMirror, out IEnumerable<TMirrored> toRemove)
			{
				// ToDictionary throws on duplicate keys, so each mirrored object must map back to
				// a distinct original.
				var originalToMirror = OriginalElementsMirrored(_mirrored);
				var mirroredOriginals = originalToMirror.Keys;

				GetCollectionDifferences(_originals, mirroredOriginals, out toMirror, out var toRemoveOriginal);
				// The Select is lazy: each original is looked up in the dictionary only when the
				// caller enumerates the removal set.
				toRemove = toRemoveOriginal.Select(i => originalToMirror[i]);
			}

			private void GetCollectionDifferences(ICollection<TOriginal> originals, ICollection<TOriginal> mirrored, out List<TOriginal> toMirror, out List<TOriginal> toRemove)
			{
				toMirror = FindMissing(originals, mirrored);
				toRemove = FindMissing(mirrored, originals);
			}

			private static List<TOriginal> FindMissing(ICollection<TOriginal> obsA, ICollection<TOriginal> obsB)
			{
				// Uses the collection's own Contains, so matching follows the originals' equality.
				// Example: originals {A,B,C} against mirrored originals {B,D} give A,C to mirror
				// and D to remove.
				return obsA.Where(original => !obsB.Contains(original)).ToList();
			}

			private Dictionary<TOriginal, TMirrored> OriginalElementsMirrored(IList<TMirrored> mirrored)
			{
				return mirrored.ToDictionary(GetOriginal, Self);
			}

			private TMirrored Self(TMirrored mirrored)
			{
				return mirrored;
			}

			private TOriginal GetOriginal(TMirrored mirrored)
			{
				return _getOriginal(mirrored);
			}
		}
	}
}

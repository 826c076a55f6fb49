/*
 * Takes a copy of a value when constructed and later reports whether the current value, fetched
 * again through the same delegate, differs from that copy under the given comparer.
 */
using System;
using System.Collections.Generic;
using GARSALIA.Core;

namespace UI.BusinessLogic.Helpers
{
	using UI.Interfaces;

    public class ObjectChangedTracker<T> : IObjectChangedTracker where T : class
    {
        private readonly Func<T> _getValue;
        private readonly IEqualityComparer<T> _equalityComparer;
        private readonly T _initialValue;

        public ObjectChangedTracker(Func<T> getValue, IEqualityComparer<T> equalityComparer)
        {
            _getValue = getValue;
            _equalityComparer = equalityComparer;
            // getValue runs here, so the snapshot reflects the state when the tracker was created.
            _initialValue = getValue().MakeCopy();
        }

        public bool HasChanged()
        {
            var latestValue = _getValue();
            return !_equalityComparer.Equals(_initialValue, latestValue);
        }
    }
}

namespace GARSALIA.Core
{
    /// <summary>
    /// Sequence helpers.
    /// </summary>
    public static class IEnumerableExtensions
    {
        /// <summary>A sequence holding just the item.</summary>
        public static IEnumerable<T> Yield<T>(this T item)
        {
            yield return item;
        }

        /// <summary>A new list holding just the item.</summary>
        public static List<T> YieldList<T>(this T item) => new List<T> { item };

        /// <summary>True when the sequence is not null and has at least one element.</summary>
        public static bool HasElements<T>(this IEnumerable<T> source) => source != null && source.Any();

        /// <summary>Each item's ToString().</summary>
        public static IEnumerable<string> ToStrings<T>(this IEnumerable<T> source) => source.Select(item => item?.ToString());

        /// <summary>Arithmetic mean; NaN for an empty sequence.</summary>
        public static double Avg(this IEnumerable<double> source)
        {
            double sum = 0;
            int count = 0;
            foreach (var value in source)
            {
                sum += value;
                count++;
            }
            return count == 0 ? double.NaN : sum / count;
        }

        /// <summary>Root mean square; NaN for an empty sequence.</summary>
        public static double RMS(this IEnumerable<double> source) => Math.Sqrt(source.Select(v => v * v).Avg());

        /// <summary>The largest absolute value; 0 for an empty sequence.</summary>
        public static double MaxAbs(this IEnumerable<double> source) => source.Select(Math.Abs).DefaultIfEmpty().Max();

        /// <summary>Mean of the absolute values; NaN for an empty sequence.</summary>
        public static double AvgAbs(this IEnumerable<double> source) => source.Select(Math.Abs).Avg();

        /// <summary>Population standard deviation; NaN for an empty sequence.</summary>
        public static double StandardDeviation(this IEnumerable<double> source)
        {
            var values = source.ToList();
            double mean = values.Avg();
            return Math.Sqrt(values.Select(v => (v - mean) * (v - mean)).Avg());
        }

        /// <summary>Mean point (centroid); NaN components for an empty sequence.</summary>
        public static NVector3 Avg(this IEnumerable<NVector3> source)
        {
            var sum = NVector3.Zero;
            int count = 0;
            foreach (var v in source)
            {
                sum += v;
                count++;
            }
            return sum / count;
        }

        /// <summary>Mean of single-precision vectors; NaN components for an empty sequence.</summary>
        public static NVector3f Avg(this IEnumerable<NVector3f> source)
        {
            double x = 0, y = 0, z = 0;
            int count = 0;
            foreach (var v in source)
            {
                x += v.x;
                y += v.y;
                z += v.z;
                count++;
            }
            return new NVector3f((float)(x / count), (float)(y / count), (float)(z / count));
        }

        /// <summary>The value of largest magnitude, sign kept; 0 for an empty sequence.</summary>
        public static double MaxAbsSignedValue(this IEnumerable<double> source) =>
            source.Aggregate(0.0, (best, v) => Math.Abs(v) > Math.Abs(best) ? v : best);

        /// <summary>Stride that spreads max samples over the collection: Count / max.</summary>
        public static double ComputeIncrement<T>(this ICollection<T> source, int max) => (double)source.Count / max;

        /// <summary>Thins the list in place to at most max items taken at the stride <see cref="ComputeIncrement{T}"/>.</summary>
        public static void GetLimitedSubset<T>(this List<T> list, int max)
        {
            if (list.Count <= max || max <= 0)
                return;
            double increment = list.ComputeIncrement(max);
            for (int i = 0; i < max; i++)
                list[i] = list[(int)(i * increment)];
            list.RemoveRange(max, list.Count - max);
        }

        /// <summary>The list's backing array (valid up to Count), without a copy.</summary>
        public static T[] GetInternalArray<T>(this List<T> list) => ListItems<T>.Get(list);

        private static class ListItems<T>
        {
            [System.Runtime.CompilerServices.UnsafeAccessor(System.Runtime.CompilerServices.UnsafeAccessorKind.Field, Name = "_items")]
            public static extern ref T[] Get(List<T> list);
        }

        /// <summary>Adds every pair (a repeated key throws) and returns the dictionary.</summary>
        public static Dictionary<TKey, TValue> AddRange<TKey, TValue>(this Dictionary<TKey, TValue> target, IEnumerable<KeyValuePair<TKey, TValue>> source)
        {
            foreach (var pair in source)
                target.Add(pair.Key, pair.Value);
            return target;
        }

        public static GarsaliaThreadSafeDictionary<TKey, TValue> ToGarsaliaThreadSafeDictionary<TKey, TValue>(this IEnumerable<KeyValuePair<TKey, TValue>> source)
            => new GarsaliaThreadSafeDictionary<TKey, TValue>(source);

        public static GarsaliaThreadSafeDictionary<TKey, TValue> ToGarsaliaThreadSafeDictionary<TSourceKey, TSourceValue, TKey, TValue>(
            this IEnumerable<KeyValuePair<TSourceKey, TSourceValue>> source, Func<TSourceKey, TKey> keySelector, Func<TSourceValue, TValue> valueSelector)
            => new GarsaliaThreadSafeDictionary<TKey, TValue>(source.Select(p => new KeyValuePair<TKey, TValue>(keySelector(p.Key), valueSelector(p.Value))));
    }
}

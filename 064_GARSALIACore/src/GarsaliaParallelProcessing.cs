namespace GARSALIA.Core
{
    /// <summary>
    /// Helpers that split list work over the computation threads.
    /// </summary>
    public static class GarsaliaParallelProcessing
    {
        /// <summary>Threads used for heavy computations: all cores but one, at least one.</summary>
        public static int GetNumComputationThreads()
        {
            return Math.Max(1, Environment.ProcessorCount - 1);
        }

        /// <summary>Maps every item in parallel; the result keeps the source order.</summary>
        public static List<TOut> ParallelizeOperation<TIn, TOut>(IList<TIn> source, Func<TIn, TOut> operation)
        {
            var result = new TOut[source.Count];
            Parallel.For(0, source.Count, new ParallelOptions { MaxDegreeOfParallelism = GetNumComputationThreads() },
                i => result[i] = operation(source[i]));
            return result.ToList();
        }

        /// <summary>
        /// Splits the list into one contiguous chunk per thread and runs func(start, count) on each;
        /// results are in chunk order. An empty list gives one call with count 0.
        /// </summary>
        public static TResult[] SubdivideListIntoChunks<T, TResult>(this IList<T> list, Func<int, int, TResult> func)
        {
            int total = list?.Count ?? 0;
            int chunks = Math.Max(1, Math.Min(GetNumComputationThreads(), total));
            int size = (total + chunks - 1) / chunks;
            var results = new TResult[chunks];
            Parallel.For(0, chunks, c =>
            {
                int start = Math.Min(c * size, total);
                results[c] = func(start, Math.Min(size, total - start));
            });
            return results;
        }
    }
}

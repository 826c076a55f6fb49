namespace GARSALIA.Core
{
    /// <summary>
    /// List helpers; Push/Pop use the front of the list as the top of a stack.
    /// </summary>
    public static class IListExtensions
    {
        public static void Push<T>(this IList<T> list, T item) => list.Insert(0, item);

        /// <summary>Removes and returns the top (first) item.</summary>
        public static T Pop<T>(this IList<T> list)
        {
            var item = list[0];
            list.RemoveAt(0);
            return item;
        }

        /// <summary>Removes the item at the index in O(1) by moving the last item into its place (order is not kept).</summary>
        public static void FastRemove<T>(this IList<T> list, int index) => list.FastRemove(index, list.Count - 1);

        /// <summary>As <see cref="FastRemove{T}(IList{T}, int)"/>, with the index of the last item given.</summary>
        public static void FastRemove<T>(this IList<T> list, int index, int last)
        {
            list[index] = list[last];
            list.RemoveAt(last);
        }

        /// <summary>True when the index lies inside the list.</summary>
        public static bool HasIndex<T>(this IList<T> list, int index) => index >= 0 && index < list.Count;
    }
}

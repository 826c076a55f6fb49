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
        public static void FastRemove<T>(this IList<T> list, int index)
        {
            int last = list.Count - 1;
            list[index] = list[last];
            list.RemoveAt(last);
        }
    }
}

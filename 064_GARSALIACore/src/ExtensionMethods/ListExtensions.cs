namespace GARSALIA.Core.ExtensionMethods
{
    /// <summary>
    /// List creation helpers.
    /// </summary>
    public static class ListExtensions
    {
        /// <summary>A list of <paramref name="size"/> default elements, ready to be filled by index.</summary>
        public static List<T> CreateListWithSize<T>(this int size)
        {
            var list = new List<T>(size);
            for (int i = 0; i < size; i++)
            {
                list.Add(default);
            }
            return list;
        }
    }
}

// Stand-in for PrizMetrik.GdtAnalysis.GdtObjectCollection (named parts items, looked up by name).
namespace PrizMetrik.GdtAnalysis
{
    public class GdtObjectCollection<T> : List<T> where T : GdtObject
    {
        /// <summary>The first item with this name, or null.</summary>
        public T this[string name] => Find(o => o.Name == name);
    }
}

// Stand-in for Prism.Navigation.Regions.IViewsCollection of Prism.
using System.Collections.Specialized;

namespace Prism.Navigation.Regions
{
    /// <summary>
    /// A read-only, observable list of the views of a region.
    /// </summary>
    public interface IViewsCollection : IEnumerable<object>, INotifyCollectionChanged
    {
        bool Contains(object value);
    }
}

// Stand-in for Prism.Navigation.Regions.ViewsCollection of Prism.
using System.Collections.ObjectModel;

namespace Prism.Navigation.Regions
{
    /// <summary>
    /// A read-only view of a region's own list.
    /// </summary>
    public class ViewsCollection : ReadOnlyObservableCollection<object>, IViewsCollection
    {
        public ViewsCollection(ObservableCollection<object> list) : base(list)
        {
        }
    }
}

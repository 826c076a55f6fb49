// Stand-in for Prism.Navigation.Regions.IRegion of Prism.
using System.ComponentModel;

namespace Prism.Navigation.Regions
{
    /// <summary>
    /// A named place in the UI that holds views, some of them active.
    /// </summary>
    public interface IRegion : INotifyPropertyChanged
    {
        string Name { get; set; }

        IViewsCollection Views { get; }

        IViewsCollection ActiveViews { get; }

        object Context { get; set; }

        IRegionManager RegionManager { get; set; }

        IDictionary<string, IRegionBehavior> Behaviors { get; }

        IRegionNavigationService NavigationService { get; }

        void Add(object view);

        void Remove(object view);

        void Activate(object view);

        void Deactivate(object view);

        void RequestNavigate(Uri target);
    }
}

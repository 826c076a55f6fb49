// Stand-in for Prism.Navigation.Regions.IHostAwareRegionBehavior of Prism.
using System.Windows;

namespace Prism.Navigation.Regions
{
    /// <summary>
    /// A region behavior that also knows the control hosting the region.
    /// </summary>
    public interface IHostAwareRegionBehavior : IRegionBehavior
    {
        DependencyObject HostControl { get; set; }
    }
}

// Stand-in for Prism.Navigation.Regions.RegionNavigationContentLoader of Prism.
using Prism.Ioc;

namespace Prism.Navigation.Regions
{
    /// <summary>
    /// Takes the region's view whose type is named by the target, or resolves the view registered under that
    /// name and adds it to the region.
    /// </summary>
    public class RegionNavigationContentLoader : IRegionNavigationContentLoader
    {
        private readonly IContainerExtension _container;

        public RegionNavigationContentLoader(IContainerExtension container)
        {
            _container = container;
        }

        public object LoadContent(IRegion region, Uri target)
        {
            var name = target.OriginalString.Split('?')[0];
            var view = region.Views.FirstOrDefault(v => v.GetType().Name == name || v.GetType().FullName == name);
            if (view == null)
            {
                view = _container.Resolve(typeof(object), name);
                region.Add(view);
            }
            return view;
        }
    }
}

// Stand-in for the region collection of Prism's RegionManager (Prism 8 kept the regions in namespace Prism.Regions).
using System.Collections;
using Prism.Navigation.Regions;
using Prism.Properties;

namespace Prism.Regions
{
    /// <summary>
    /// Regions by unique name; adding one hands it its region manager, removing takes it back.
    /// </summary>
    internal class RegionCollection : IRegionCollection
    {
        private readonly IRegionManager _regionManager;
        private readonly List<IRegion> _regions = new();

        public RegionCollection(IRegionManager regionManager)
        {
            _regionManager = regionManager;
        }

        /// <summary>
        /// Unlike Prism, no pending region updates run before a lookup, add or remove here.
        /// </summary>
        public IRegion this[string regionName] =>
            _regions.FirstOrDefault(r => r.Name == regionName) ?? throw new KeyNotFoundException(string.Format(Resources.RegionNotFound, regionName));

        /// <summary>
        /// Unlike Prism, adding or removing raises no CollectionChanged here.
        /// </summary>
        public void Add(IRegion region)
        {
            if (ContainsRegionWithName(region.Name))
            {
                throw new ArgumentException(string.Format(Resources.RegionNameExists, region.Name));
            }
            _regions.Add(region);
            region.RegionManager = _regionManager;
        }

        public bool Remove(string regionName)
        {
            var region = _regions.FirstOrDefault(r => r.Name == regionName);
            if (region == null)
            {
                return false;
            }
            _regions.Remove(region);
            region.RegionManager = null;
            return true;
        }

        public bool ContainsRegionWithName(string regionName) => _regions.Any(r => r.Name == regionName);

        public IEnumerator<IRegion> GetEnumerator() => _regions.ToList().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}

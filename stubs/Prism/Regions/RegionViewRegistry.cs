// Stand-in for Prism.Navigation.Regions.RegionViewRegistry of Prism.
namespace Prism.Navigation.Regions
{
    /// <summary>
    /// Keeps view factories per region name.
    /// </summary>
    public class RegionViewRegistry : IRegionViewRegistry
    {
        private readonly Dictionary<string, List<Func<object>>> _registered = new();

        public event Action<string, Func<object>> ContentRegistered;

        public IEnumerable<object> GetContents(string regionName)
        {
            lock (_registered)
            {
                return _registered.TryGetValue(regionName, out var factories) ? factories.Select(f => f()).ToList() : new List<object>();
            }
        }

        public void RegisterViewWithRegion(string regionName, Func<object> getContentDelegate)
        {
            lock (_registered)
            {
                if (!_registered.TryGetValue(regionName, out var factories))
                {
                    _registered[regionName] = factories = new List<Func<object>>();
                }
                factories.Add(getContentDelegate);
            }
            // Exceptions from handlers pass through unchanged here; Prism wraps them in
            // ViewRegistrationException.
            ContentRegistered?.Invoke(regionName, getContentDelegate);
        }
    }
}

// Stand-in for Prism.Navigation.Regions.RegionBehaviorFactory of Prism.
using System.Collections;
using Prism.Ioc;

namespace Prism.Navigation.Regions
{
    /// <summary>
    /// Keeps behavior types by key, in the order added, and makes them with the container.
    /// </summary>
    public class RegionBehaviorFactory : IRegionBehaviorFactory
    {
        private readonly IContainerExtension _container;
        private readonly List<KeyValuePair<string, Type>> _behaviors = new();

        public RegionBehaviorFactory(IContainerExtension container)
        {
            _container = container;
        }

        public void AddIfMissing(string behaviorKey, Type behaviorType)
        {
            if (!typeof(IRegionBehavior).IsAssignableFrom(behaviorType))
            {
                throw new ArgumentException($"{behaviorType} is not a region behavior.", nameof(behaviorType));
            }
            if (!ContainsKey(behaviorKey))
            {
                _behaviors.Add(new KeyValuePair<string, Type>(behaviorKey, behaviorType));
            }
        }

        public bool ContainsKey(string behaviorKey) => _behaviors.Any(b => b.Key == behaviorKey);

        /// <summary>
        /// An unknown key throws InvalidOperationException from First here, where Prism throws
        /// ArgumentException.
        /// </summary>
        public IRegionBehavior CreateFromKey(string key) =>
            (IRegionBehavior)_container.Resolve(_behaviors.First(b => b.Key == key).Value);

        public IEnumerator<string> GetEnumerator() => _behaviors.Select(b => b.Key).ToList().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}

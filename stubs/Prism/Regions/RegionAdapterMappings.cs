// Stand-in for Prism.Navigation.Regions.RegionAdapterMappings of Prism.
using Prism.Ioc;
using Prism.Properties;

namespace Prism.Navigation.Regions
{
    /// <summary>
    /// Region adapters by control type; a control without its own mapping takes its nearest base type's.
    /// </summary>
    public class RegionAdapterMappings
    {
        private readonly Dictionary<Type, IRegionAdapter> _mappings = new();

        public void RegisterMapping(Type controlType, IRegionAdapter adapter)
        {
            if (!_mappings.TryAdd(controlType, adapter ?? throw new ArgumentNullException(nameof(adapter))))
            {
                throw new InvalidOperationException($"A region adapter is already mapped for {controlType}.");
            }
        }

        public void RegisterMapping<TControl, TAdapter>() where TAdapter : IRegionAdapter =>
            RegisterMapping(typeof(TControl), ContainerLocator.Container.Resolve<TAdapter>());

        public IRegionAdapter GetMapping(Type controlType)
        {
            for (var type = controlType; type != null; type = type.BaseType)
            {
                if (_mappings.TryGetValue(type, out var adapter))
                {
                    return adapter;
                }
            }
            throw new KeyNotFoundException(string.Format(Resources.NoRegionAdapter, controlType));
        }
    }
}

// Stand-in for Prism.Navigation.Regions.RegionAdapterBase<T> of Prism.
using System.Windows;

namespace Prism.Navigation.Regions
{
    /// <summary>
    /// Makes the region, lets the subclass tie it to the control, then attaches every behavior of the factory.
    /// </summary>
    public abstract class RegionAdapterBase<T> : IRegionAdapter where T : class
    {
        protected RegionAdapterBase(IRegionBehaviorFactory regionBehaviorFactory)
        {
            RegionBehaviorFactory = regionBehaviorFactory;
        }

        protected IRegionBehaviorFactory RegionBehaviorFactory { get; }

        public IRegion Initialize(T regionTarget, string regionName)
        {
            var region = CreateRegion();
            region.Name = regionName;
            Adapt(region, regionTarget);
            AttachBehaviors(region, regionTarget);
            return region;
        }

        /// <summary>
        /// A target of another type throws InvalidCastException here, where Prism throws
        /// InvalidOperationException; a null target passes on as null, where Prism throws
        /// ArgumentNullException.
        /// </summary>
        IRegion IRegionAdapter.Initialize(object regionTarget, string regionName) => Initialize((T)regionTarget, regionName);

        protected virtual void AttachBehaviors(IRegion region, T regionTarget)
        {
            foreach (var key in RegionBehaviorFactory)
            {
                var behavior = RegionBehaviorFactory.CreateFromKey(key);
                if (behavior is IHostAwareRegionBehavior hostAware)
                {
                    hostAware.HostControl = regionTarget as DependencyObject;
                }
                behavior.Region = region;
                region.Behaviors.Add(key, behavior);
                behavior.Attach();
            }
        }

        protected abstract void Adapt(IRegion region, T regionTarget);

        protected abstract IRegion CreateRegion();
    }
}

// Stand-in for Prism.Navigation.Regions.RegionBehavior of Prism.
namespace Prism.Navigation.Regions
{
    /// <summary>
    /// Base of the region behaviors: attaches once, to a region that is set.
    /// </summary>
    public abstract class RegionBehavior : IRegionBehavior
    {
        public IRegion Region { get; set; }

        public bool IsAttached { get; private set; }

        public void Attach()
        {
            if (Region == null)
            {
                throw new InvalidOperationException("The region must be set before the behavior attaches.");
            }
            if (!IsAttached)
            {
                IsAttached = true;
                OnAttach();
            }
        }

        protected abstract void OnAttach();
    }
}

// Stand-in for Prism.Navigation.Regions.Behaviors.AutoPopulateRegionBehavior of Prism.
namespace Prism.Navigation.Regions.Behaviors
{
    /// <summary>
    /// Adds the views registered for the region's name, now and whenever one is registered later.
    /// </summary>
    public class AutoPopulateRegionBehavior : RegionBehavior
    {
        public const string BehaviorKey = "AutoPopulate";

        private readonly IRegionViewRegistry _regionViewRegistry;

        public AutoPopulateRegionBehavior(IRegionViewRegistry regionViewRegistry)
        {
            _regionViewRegistry = regionViewRegistry;
        }

        /// <summary>
        /// Unlike Prism, which waits for an empty region name to be set before populating, this
        /// stub reads the registry at once.
        /// </summary>
        protected override void OnAttach()
        {
            foreach (var view in _regionViewRegistry.GetContents(Region.Name))
            {
                AddView(view);
            }
            _regionViewRegistry.ContentRegistered += (regionName, getContent) =>
            {
                if (regionName == Region.Name)
                {
                    AddView(getContent());
                }
            };
        }

        private void AddView(object view)
        {
            if (!Region.Views.Contains(view))
            {
                Region.Add(view);
            }
        }
    }
}

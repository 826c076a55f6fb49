// Stand-in for Prism.Navigation.Regions.RegionManager of Prism.
using System.ComponentModel;
using System.Windows;
using Prism.Ioc;
using Prism.Navigation.Regions.Behaviors;
using Prism.Regions;

namespace Prism.Navigation.Regions
{
    /// <summary>
    /// The region manager, and the attached properties that name a control's region, give a subtree its
    /// region manager and carry a region's context.
    /// </summary>
    public class RegionManager : IRegionManager
    {
        private readonly IRegionViewRegistry _regionViewRegistry;

        public static readonly DependencyProperty RegionNameProperty = DependencyProperty.RegisterAttached(
            "RegionName", typeof(string), typeof(RegionManager), new PropertyMetadata(OnRegionNameChanged));

        public static readonly DependencyProperty RegionManagerProperty = DependencyProperty.RegisterAttached(
            "RegionManager", typeof(IRegionManager), typeof(RegionManager), new PropertyMetadata(null));

        public static readonly DependencyProperty RegionContextProperty = DependencyProperty.RegisterAttached(
            "RegionContext", typeof(object), typeof(RegionManager), new PropertyMetadata(null));

        public RegionManager(IRegionViewRegistry regionViewRegistry)
        {
            _regionViewRegistry = regionViewRegistry;
            Regions = new RegionCollection(this);
        }

        /// <summary>Raised by <see cref="UpdateRegions"/> so that waiting regions try to get created and registered.</summary>
        public static event EventHandler UpdatingRegions;

        public IRegionCollection Regions { get; }

        /// <summary>
        /// A null target throws NullReferenceException in these accessors, where Prism throws
        /// ArgumentNullException.
        /// </summary>
        public static string GetRegionName(DependencyObject target) => (string)target.GetValue(RegionNameProperty);

        public static void SetRegionName(DependencyObject target, string value) => target.SetValue(RegionNameProperty, value);

        public static IRegionManager GetRegionManager(DependencyObject target) => (IRegionManager)target.GetValue(RegionManagerProperty);

        public static void SetRegionManager(DependencyObject target, IRegionManager value) => target.SetValue(RegionManagerProperty, value);

        public static object GetRegionContext(DependencyObject target) => target.GetValue(RegionContextProperty);

        public static void SetRegionContext(DependencyObject target, object value) => target.SetValue(RegionContextProperty, value);

        public static void UpdateRegions() => UpdatingRegions?.Invoke(null, EventArgs.Empty);

        public IRegionManager RegisterViewWithRegion(string regionName, Func<object> getContentDelegate)
        {
            _regionViewRegistry.RegisterViewWithRegion(regionName, getContentDelegate);
            return this;
        }

        public IRegionManager AddToRegion(string regionName, object view)
        {
            Regions[regionName].Add(view);
            return this;
        }

        /// <summary>
        /// Clearing the name to null attaches nothing here; Prism attaches a creation behavior on
        /// every change of the name outside design mode.
        /// </summary>
        private static void OnRegionNameChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            if (!DesignerProperties.GetIsInDesignMode(target) && e.NewValue != null)
            {
                var behavior = ContainerLocator.Container.Resolve<DelayedRegionCreationBehavior>();
                behavior.TargetElement = target;
                behavior.Attach();
            }
        }
    }
}

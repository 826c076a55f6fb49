/*
 * A view model exposes an ellipse behavior's radial and planar settings as bindables. Each
 * bindable is built on first access and cached. It is given a delegate so it reads the behavior's
 * current settings objects. `PlanarSettings` returns the live planar settings object on each call,
 * without caching, for `IPlanarSettingBehaviorViewModel`.
 */
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Mapping;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.ViewModels.Behaviors.Settings
{
    [Blur]
    public class EllipseBehaviorSettingsViewModel : GeometryBehaviorSettingsViewModel<EllipseBehavior>, IPlanarSettingBehaviorViewModel
    {
        private PlanarSettingsBindable _planarSettings;
        private RadialSettingsBindable _radialSettings;

        protected EllipseBehaviorSettingsViewModel(BlurSerializer s) : base(s) { }
        
        public EllipseBehaviorSettingsViewModel(IFacade facade, Construction toy, EllipseBehavior beh) : base(facade, toy, beh)
        {
        }

        /// <summary>
        /// Not cached: each call reads `Behavior.EllipseBehaviorSettings.Planar` afresh.
        /// </summary>
        public GeometryPlanarSettings PlanarSettings => Behavior.EllipseBehaviorSettings.Planar;

        [Drillable(Group.Geomfit_Settings)]
        public RadialSettingsBindable RadialSettings => _radialSettings ?? (_radialSettings =
            new RadialSettingsBindable(_facade, Toy, () => Behavior.EllipseBehaviorSettings.Radial));

        [Drillable(Group.Geomfit_Settings)]
        public PlanarSettingsBindable PlanarSettingsBindable => _planarSettings ?? (_planarSettings =
            new PlanarSettingsBindable(_facade, Toy, () => Behavior.EllipseBehaviorSettings.Planar));
    }
}

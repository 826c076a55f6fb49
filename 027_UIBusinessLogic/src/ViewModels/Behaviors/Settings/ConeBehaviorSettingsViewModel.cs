/*
 * Exposes a cone behavior's settings as display values for the property panel: a cloud extraction
 * bindable, the radial fit settings and an exhaustive-search checkbox. Each one is created lazily
 * on first access and cached in its field. Each reads its state from
 * Behavior.ConeBehaviorSettings, and a user edit to the checkbox becomes a
 * SetPropertyOrFieldCommand for Toy.
 */
#region namespaces

using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.DisplayProperties.Base;
using UI.BusinessLogic.Mapping;
using UI.Interfaces.Data;
using UI.Localization;

#endregion

namespace UI.BusinessLogic.ViewModels.Behaviors.Settings
{
    [Blur]
    public class ConeBehaviorSettingsViewModel : GeometryBehaviorSettingsViewModel<ConeBehavior>
    {
        #region constructors

        /// <summary>
        /// This is the deserializing constructor, and the base reads all the stored state.
        /// </summary>
        protected ConeBehaviorSettingsViewModel(BlurSerializer s) : base(s)
        {
        }

        public ConeBehaviorSettingsViewModel(IFacade facade, Construction toy, ConeBehavior beh) : base(facade, toy, beh) { }

        #endregion

        #region properties
        /// <summary>
        /// Toy is cast with as, so a Toy that is not a GeometryConstruction reaches the bindable as
        /// null.
        /// </summary>
        [Drillable(Group.None)]
        public override IGeometryConstructionCloudExtractionSettingsBindable CloudExtractionSettingsBindable => _cloudExtractionSettingsBindable ?? (_cloudExtractionSettingsBindable = new ConeGeometryConstructionCloudExtractionSettingsBindable(_facade, Toy as GeometryConstruction));

        private RadialSettingsBindable _radialSettings;
        [Drillable(Group.Geomfit_Settings)]
        public RadialSettingsBindable RadialSettings => _radialSettings ?? (_radialSettings = new RadialSettingsBindable(_facade, Toy, () => Behavior.ConeBehaviorSettings.Radial));
        private BoolValue _useExhaustiveSearch;
        /// <summary>
        /// The checkbox is disabled while Toy is locked. Its command writes the pending
        /// BuildingValue into the settings by member name.
        /// </summary>
        [Property(Group.Geomfit_Settings, true, 55, PreferedTemplate ="BoolEntryLabelLeft")]
        public BoolValue UseExhaustiveSearch => _useExhaustiveSearch ?? (_useExhaustiveSearch = new BoolValue(()=> PropertyStrings.UseExhaustiveSearch,
            DisplayPropertyTooltip.None)
        {
            DataSource = () => Behavior.ConeBehaviorSettings.UseExhaustiveSearch,
            OnUserChanged = () => new SetPropertyOrFieldCommand(_facade, Behavior.ConeBehaviorSettings, nameof(Behavior.ConeBehaviorSettings.UseExhaustiveSearch), _useExhaustiveSearch.BuildingValue, Toy),
            EnabledCheck = () => !Toy.Locked
        });
        #endregion
    }
}

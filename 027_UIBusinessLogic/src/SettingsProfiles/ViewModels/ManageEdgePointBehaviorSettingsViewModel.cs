/*
 * Backs the editing view for edge point behavior settings profiles with five lazily created
 * display fields: three point spacings, a cloud slice thickness and a noise filter switch. Each
 * field reads its value through a delegate that casts the selected profile on every call. Edits go
 * back through the base class's CommandToChangeSettingProfileValue, keyed by the settings member
 * name. Because the delegates resolve the profile each time they run, a field created for one
 * profile keeps working after the selection changes.
 */
using GARSALIA.Core.Interfaces;
using UI.BusinessLogic.DisplayProperties;
using UI.Interfaces.Attributes;
using UI.Interfaces.Data;
using UI.Localization;
using GARSALIA.Data.Metrology.Constructions.GeometryConstructions;
using UI.Interfaces.Settings;

namespace UI.BusinessLogic.SettingsProfiles.ViewModels
{
    public class ManageEdgePointBehaviorSettingsViewModel : ManageSettingsProfilesViewModel
    {
        #region construction

        protected override string TypeName => CommandStrings.Edge_Point;

        /// <summary>
        /// The cast gives the null the static type IFacade, so overload resolution picks the base
        /// constructor that takes an IFacade in that position.
        /// </summary>
        public ManageEdgePointBehaviorSettingsViewModel()
            : base(typeof(EdgePointBehaviorSettings), (IFacade)null)
        {
        }

        /// <summary>
        /// Arguments go to the base in its order: profile set, refresh target, then the facade
        /// last.
        /// </summary>
        public ManageEdgePointBehaviorSettingsViewModel(IFacade facade, ISettingsProfile managedSettingsObjects, IRefreshable toRefresh)
            : base(typeof(EdgePointBehaviorSettings), managedSettingsObjects, toRefresh, facade )
        {
        }

        public ManageEdgePointBehaviorSettingsViewModel(IManageSettingsProfilesViewModel[] viewModels)
            : base(typeof(EdgePointBehaviorSettings), viewModels )
        {
        }

        #endregion // construction

        #region refreshable properties

        /// <summary>
        /// This is a hard cast, so it throws InvalidCastException if the selected profile is not an
        /// EdgePointBehaviorSettings. It is re-evaluated on every access.
        /// </summary>
        private EdgePointBehaviorSettings SelectedEdgePointProfile => (EdgePointBehaviorSettings) SelectedProfile.Profile;

        private LengthValue _ptSpacingD1;
        [Refreshable]
        public LengthValue PointSpacingD1
        {
            get
            {
                if (_ptSpacingD1 == null)
                {
                    // The D1 caption is a fixed literal, not a localized string. The field is
                    // created once and then cached in _ptSpacingD1.
                    _ptSpacingD1 = new LengthValue(() => Facade, () => "D1", DisplayPropertyTooltip.None, canBeNegative: false);
                    _ptSpacingD1.DataSource = () => SelectedEdgePointProfile.PointSpacingD1;
                    // Writes go through the base command, with the member name taken from nameof,
                    // rather than by assigning to the profile directly.
                    _ptSpacingD1.CommandWhenChanged = val => CommandToChangeSettingProfileValue(nameof(EdgePointBehaviorSettings.PointSpacingD1), val);
                }
                return _ptSpacingD1;
            }
        }

        private LengthValue _ptSpacingD2;
        [Refreshable]
        public LengthValue PointSpacingD2
        {
            get
            {
                if (_ptSpacingD2 == null)
                {
                    _ptSpacingD2 = new LengthValue( () => Facade, () => "D2", DisplayPropertyTooltip.None, canBeNegative: false );
                    _ptSpacingD2.DataSource = () => SelectedEdgePointProfile.PointSpacingD2;
                    _ptSpacingD2.CommandWhenChanged = val => CommandToChangeSettingProfileValue(nameof(EdgePointBehaviorSettings.PointSpacingD2), val);
                }
                return _ptSpacingD2;
            }
        }
        private LengthValue _ptSpacingD3;
        [Refreshable]
        public LengthValue PointSpacingD3
        {
            get
            {
                if (_ptSpacingD3 == null)
                {
                    _ptSpacingD3 = new LengthValue( () => Facade, () => "D3", DisplayPropertyTooltip.None, canBeNegative: false );
                    _ptSpacingD3.DataSource = () => SelectedEdgePointProfile.PointSpacingD3;
                    _ptSpacingD3.CommandWhenChanged = val => CommandToChangeSettingProfileValue(nameof(EdgePointBehaviorSettings.PointSpacingD3), val);
                }
                return _ptSpacingD3;
            }
        }

        private LengthValue _cloudSliceThickness;
        [Refreshable]
        public LengthValue CloudSliceThickness
        {
            get
            {
                if (_cloudSliceThickness == null)
                {
                    // This follows the same pattern as the spacings but with a localized caption,
                    // and canBeNegative is set to false.
                    _cloudSliceThickness = new LengthValue( () => Facade, () => PropertyStrings.Slice_Thickness, DisplayPropertyTooltip.None, canBeNegative: false );
                    _cloudSliceThickness.DataSource = () => SelectedEdgePointProfile.CloudSliceThickness;
                    _cloudSliceThickness.CommandWhenChanged = val => CommandToChangeSettingProfileValue(nameof(EdgePointBehaviorSettings.CloudSliceThickness), val);
                }
                return _cloudSliceThickness;
            }
        }


        private BoolValue _noiseFilter;
        [Refreshable]
        public BoolValue NoiseFilter
        {
            get
            {
                if (_noiseFilter == null)
                {
                    // Unlike the length fields, this BoolValue takes no facade and carries a
                    // dedicated tooltip.
                    _noiseFilter = new BoolValue(() => Strings.Noise_Filter, DisplayPropertyTooltip.SettingProfilesEdgePointNoiseFilterTooltip);
                    _noiseFilter.DataSource = () => SelectedEdgePointProfile.NoiseFilter;
                    _noiseFilter.CommandWhenChanged = val => CommandToChangeSettingProfileValue(nameof(EdgePointBehaviorSettings.NoiseFilter), val);
                }
                return _noiseFilter;
            }
        }
        #endregion // refreshable properties
    }
}

/*
 * Provides the editing view models for cylinder and cone cloud extraction settings profiles. The
 * two classes differ only in the settings type they pass to the shared base and the title they
 * report. Each exposes one lazily built LinearOffset length field. Its value, edits and visibility
 * all go through delegates that resolve whichever profile is selected when they run, so the cached
 * field follows profile switches without being rebuilt.
 */
using GARSALIA.Core.Interfaces;
using UI.Interfaces.Attributes;
using UI.Interfaces.Data;
using GARSALIA.Data.Metrology;
using UI.Localization;
using UI.BusinessLogic.DisplayProperties;
using UI.Interfaces.Settings;

namespace UI.BusinessLogic.SettingsProfiles.ViewModels
{
    public class ManageCylinderCloudExtractionSettingsViewModel : ManageWithAdvancedCloudExtractions, IManageCylinderConeSettings
    {
        protected override string TypeName => PropertyStrings.CylinderExtraction;

        public ManageCylinderCloudExtractionSettingsViewModel()
            : base(typeof(CylinderCloudExtractionSettings))
        {
            
        }

        /// <summary>
        /// The base takes the facade first, then the profile set and the refresh target. The view
        /// models that derive directly from ManageSettingsProfilesViewModel pass the facade last
        /// instead.
        /// </summary>
        public ManageCylinderCloudExtractionSettingsViewModel(IFacade facade, ISettingsProfile managedSettingsObjects, IRefreshable toRefresh) 
            : base(typeof(CylinderCloudExtractionSettings), facade, managedSettingsObjects, toRefresh )
        {
            
        }

        public ManageCylinderCloudExtractionSettingsViewModel(IManageSettingsProfilesViewModel[] viewModels)
            : base(typeof(CylinderCloudExtractionSettings), viewModels)
        {
        }

        /// <summary>
        /// This casts with as, so it is null when the selected profile is not a
        /// CylinderCloudExtractionSettings. Every lambda below dereferences it, so they rely on the
        /// selection matching this view model's type.
        /// </summary>
        CylinderCloudExtractionSettings settings => SelectedCloudSettingsProfile as CylinderCloudExtractionSettings;

        private LengthValue _linearOffset;
        [Refreshable]
        public LengthValue LinearOffset
        {
            get
            {
                if (_linearOffset == null)
                {
                    // The field is built once on first read and then cached, with canBeNegative
                    // set to false.
                    _linearOffset = new LengthValue(() => Facade, () => PropertyStrings.Endpoint_Trim_Depth, DisplayPropertyTooltip.None, canBeNegative: false);
                    _linearOffset.DataSource = () => settings.LinearOffset;
                    // nameof keeps the change key equal to the settings member name, so renaming
                    // that member updates the key along with it.
                    _linearOffset.CommandWhenChanged = val => CommandToChangeSettingProfileValue(nameof(CylinderCloudExtractionSettings.LinearOffset), val);
                    _linearOffset.VisibilityCheck = () => !settings.Automatic;
                }
                return _linearOffset;
            }
        }
    }

    public class ManageConeCloudExtractionSettingsViewModel : ManageWithAdvancedCloudExtractions, IManageCylinderConeSettings
    {
        protected override string TypeName => PropertyStrings.ConeExtraction;

        public ManageConeCloudExtractionSettingsViewModel()
            : base(typeof(ConeCloudExtractionSettings))
        {
        
        }

        public ManageConeCloudExtractionSettingsViewModel(IFacade facade, ISettingsProfile managedSettingsObjects, IRefreshable toRefresh)
            : base(typeof(ConeCloudExtractionSettings), facade, managedSettingsObjects, toRefresh )
        {
        
        }

        public ManageConeCloudExtractionSettingsViewModel(IManageSettingsProfilesViewModel[] viewModels)
            : base(typeof(ConeCloudExtractionSettings), viewModels)
        {
        }

        ConeCloudExtractionSettings settings => SelectedCloudSettingsProfile as ConeCloudExtractionSettings;

        private LengthValue _linearOffset;
        [Refreshable]
        public LengthValue LinearOffset
        {
            get
            {
                if (_linearOffset == null)
                {
                    _linearOffset = new LengthValue(() => Facade, () => PropertyStrings.Endpoint_Trim_Depth, DisplayPropertyTooltip.None, canBeNegative: false);
                    _linearOffset.DataSource = () => settings.LinearOffset;
                    _linearOffset.CommandWhenChanged = val => CommandToChangeSettingProfileValue(nameof(ConeCloudExtractionSettings.LinearOffset), val);
                    // The field is hidden while the selected profile's Automatic flag is true. The
                    // check runs each time it is evaluated, not once at construction.
                    _linearOffset.VisibilityCheck = () => !settings.Automatic;
                }
                return _linearOffset;
            }
        }
    }

}

/*
 * Adds an edge filter distance and a maximum point count to the cloud extraction editor. Both are
 * built lazily and wired like the base values: they read from the selected profile and write back
 * by property name through CommandToChangeSettingProfileValue. Both are hidden while the selected
 * profile is automatic. The class is abstract and its constructors are protected, so a derived
 * editor always supplies the settings type.
 */
using GARSALIA.Core.Interfaces;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.DisplayProperties;
using UI.Interfaces.Attributes;
using UI.Interfaces.Data;
using UI.Interfaces.Settings;
using UI.Localization;

namespace UI.BusinessLogic.SettingsProfiles.ViewModels
{
    /// <summary>
    /// Base of the feature-specific cloud extraction editors: adds the edge filter distance and
    /// the maximum point count, hidden while the profile is automatic.
    /// </summary>
    public abstract class ManageWithAdvancedCloudExtractions : ManageCloudExtractionSettingsViewModel
    {
        private LengthValue _edgeFilterDistance;
        private IntValue _maxPointCount;

        protected ManageWithAdvancedCloudExtractions(Type settingsType)
            : base(settingsType)
        {
        }

        protected ManageWithAdvancedCloudExtractions(Type settingsType, IFacade facade, ISettingsProfile managedSettingsObjects, IRefreshable toRefresh)
            : base(settingsType, facade, managedSettingsObjects, toRefresh)
        {
        }

        protected ManageWithAdvancedCloudExtractions(Type settingsType, IManageSettingsProfilesViewModel[] viewModels)
            : base(settingsType, viewModels)
        {
        }

        /// <summary>
        /// Returning false hides only the maximum point count. The edge filter distance ignores
        /// this flag and depends on the automatic switch alone.
        /// </summary>
        protected virtual bool ShowEdgeFilterMaxPointCount => true;

        [Refreshable]
        public LengthValue EdgeFilterDistance => _edgeFilterDistance ??= new LengthValue(() => Facade, () => PropertyStrings.EdgeFilterDistance, DisplayPropertyTooltip.None)
        {
            DataSource = () => SelectedCloudSettingsProfile.EdgeFilterDistance,
            VisibilityCheck = () => !SelectedCloudSettingsProfile.Automatic,
            CommandWhenChanged = val => CommandToChangeSettingProfileValue(nameof(IBaseGeometryConstructionCloudExtractionSettings.EdgeFilterDistance), val)
        };

        /// <summary>
        /// MinValue of zero bounds the count from below. Visibility needs both
        /// ShowEdgeFilterMaxPointCount and a non-automatic profile.
        /// </summary>
        [Refreshable]
        public IntValue MaxPointCount => _maxPointCount ??= new IntValue(() => Facade, () => PropertyStrings.Max_Point_Count, DisplayPropertyTooltip.None)
        {
            MinValue = 0,
            DataSource = () => SelectedCloudSettingsProfile.MaxPointCount,
            VisibilityCheck = () => ShowEdgeFilterMaxPointCount && !SelectedCloudSettingsProfile.Automatic,
            CommandWhenChanged = val => CommandToChangeSettingProfileValue(nameof(IBaseGeometryConstructionCloudExtractionSettings.MaxPointCount), val)
        };
    }
}

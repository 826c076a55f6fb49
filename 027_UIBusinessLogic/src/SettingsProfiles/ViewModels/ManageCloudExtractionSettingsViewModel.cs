/*
 * Edits cloud extraction profiles through two lazily built display values, an automatic switch and
 * a tolerance length. Each value reads from the selected profile through
 * SelectedCloudSettingsProfile. It writes back by passing its property name and the new value to
 * CommandToChangeSettingProfileValue. The public constructors fix the settings type to
 * GeometryConstructionCloudExtractionSettings. The protected ones take the type as a parameter, so
 * feature-specific editors reuse the same values with their own settings type.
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
    /// Editor for cloud extraction profiles: the automatic switch and the extraction tolerance.
    /// Base of the editors for the specific feature types.
    /// </summary>
    public class ManageCloudExtractionSettingsViewModel : ManageSettingsProfilesViewModel
    {
        private BoolValue _automatic;
        private LengthValue _tolerance;

        public ManageCloudExtractionSettingsViewModel()
            : this(typeof(GeometryConstructionCloudExtractionSettings))
        {
        }

        public ManageCloudExtractionSettingsViewModel(IFacade facade, ISettingsProfile managedSettingsObjects, IRefreshable toRefresh)
            : this(typeof(GeometryConstructionCloudExtractionSettings), facade, managedSettingsObjects, toRefresh)
        {
        }

        public ManageCloudExtractionSettingsViewModel(IManageSettingsProfilesViewModel[] viewModels)
            : this(typeof(GeometryConstructionCloudExtractionSettings), viewModels)
        {
        }

        /// <summary>
        /// The cast to IFacade makes the null argument pick the base overload that takes a facade,
        /// so this chain starts with no facade.
        /// </summary>
        protected ManageCloudExtractionSettingsViewModel(Type settingsType)
            : base(settingsType, (IFacade)null)
        {
        }

        protected ManageCloudExtractionSettingsViewModel(Type settingsType, IFacade facade, ISettingsProfile managedSettingsObjects, IRefreshable toRefresh)
            : base(settingsType, managedSettingsObjects, toRefresh, facade)
        {
        }

        protected ManageCloudExtractionSettingsViewModel(Type settingsType, IManageSettingsProfilesViewModel[] viewModels)
            : base(settingsType, viewModels)
        {
        }

        protected override string TypeName => PropertyStrings.Cloud_Extraction;

        /// <summary>The selected profile as cloud extraction settings.</summary>
        protected IBaseGeometryConstructionCloudExtractionSettings SelectedCloudSettingsProfile => SelectedProfile?.Profile as IBaseGeometryConstructionCloudExtractionSettings;

        /// <summary>
        /// A subclass returns false here to hide the tolerance even when the profile is not
        /// automatic.
        /// </summary>
        protected virtual bool ShowTolerance => true;

        [Refreshable]
        public BoolValue Automatic => _automatic ??= new BoolValue(() => UI.Localization.Strings.Auto, DisplayPropertyTooltip.None)
        {
            DataSource = () => SelectedCloudSettingsProfile.Automatic,
            CommandWhenChanged = val => CommandToChangeSettingProfileValue(nameof(IBaseGeometryConstructionCloudExtractionSettings.Automatic), val)
        };

        /// <summary>
        /// Visible only when ShowTolerance is true and the selected profile is not automatic; with
        /// Automatic set to true the tolerance is hidden whatever ShowTolerance says. The facade is
        /// read through a lambda, so each use sees the current Facade rather than the one present
        /// at construction.
        /// </summary>
        [Refreshable]
        public LengthValue Tolerance => _tolerance ??= new LengthValue(() => Facade, () => UI.Localization.Strings.Tolerance, DisplayPropertyTooltip.None)
        {
            DataSource = () => SelectedCloudSettingsProfile.Tolerance,
            VisibilityCheck = () => ShowTolerance && !SelectedCloudSettingsProfile.Automatic,
            CommandWhenChanged = val => CommandToChangeSettingProfileValue(nameof(IBaseGeometryConstructionCloudExtractionSettings.Tolerance), val)
        };
    }
}

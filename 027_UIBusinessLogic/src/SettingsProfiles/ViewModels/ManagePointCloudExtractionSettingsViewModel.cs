/*
 * Supplies the editing view model for point cloud extraction settings profiles, building on the
 * shared advanced cloud extraction base and switching off two of its flags. It adds a zone caption
 * and a pair of exclusive spherical and cylindrical switches backed by the single ExtractionMode
 * value. It also adds radius and length fields. Every item resolves the selected profile through
 * the settings property on each call and is visible only while that profile's Automatic flag is
 * false.
 */
using GARSALIA.Core.Interfaces;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.DisplayProperties.Base;
using UI.Interfaces.Attributes;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Settings;
using GARSALIA.Data.Metrology;
using UI.Localization;

namespace UI.BusinessLogic.SettingsProfiles.ViewModels
{
    public class ManagePointCloudExtractionSettingsViewModel : ManageWithAdvancedCloudExtractions
    {
        ////////////////////////////////////////////////////////////////////////////////
        #region Construction

        protected override string TypeName => PropertyStrings.PointExtraction;
        /// <summary>
        /// Both base flags are forced to false for this settings type, so whatever the base gates
        /// on them stays off here.
        /// </summary>
        protected override bool ShowEdgeFilterMaxPointCount => false;
        protected override bool ShowTolerance => false;

        public ManagePointCloudExtractionSettingsViewModel()
            : base(typeof(PointCloudExtractionSettings))
        {
        }

        public ManagePointCloudExtractionSettingsViewModel(IFacade facade, ISettingsProfile managedSettingsObjects, IRefreshable toRefresh)
            : base(typeof(PointCloudExtractionSettings), facade, managedSettingsObjects, toRefresh )
        {
        }

        public ManagePointCloudExtractionSettingsViewModel(IManageSettingsProfilesViewModel[] viewModels) 
            : base(typeof(PointCloudExtractionSettings), viewModels)
        {
        }

        #endregion // construction

        #region Refreshable properties

        /// <summary>
        /// This casts with as, so it is null when the selected profile is another type. Every
        /// delegate below dereferences it without a check, so they require a
        /// PointCloudExtractionSettings to be selected.
        /// </summary>
        PointCloudExtractionSettings settings => SelectedCloudSettingsProfile as PointCloudExtractionSettings;

        private LabelValue _extractionZoneLabel;
        [Refreshable]
        public LabelValue ExtractionZoneLabel => _extractionZoneLabel ??
            (_extractionZoneLabel = new LabelValue( () => Strings.Extraction_Zone) { VisibilityCheck = () => !settings.Automatic } );

        private BoolValue _sphericalMode;
        [Refreshable]
        public BoolValue SphericalMode
        {
            get
            {
                if (_sphericalMode == null)
                {
                    _sphericalMode = new BoolValue(() => PropertyStrings.Spherical, DisplayPropertyTooltip.None);
                    // Both switches derive from the one ExtractionMode value, so they are not
                    // stored independently and at most one reads true.
                    _sphericalMode.DataSource = () => settings.ExtractionMode == PointCloudExtractionSettings.ExtractionMethods.Spherical;
                    // Unticking stores the opposite mode. Passing false writes Cylindrical, after
                    // which CylindricalMode reads true and this switch reads false on its next
                    // read.
                    _sphericalMode.CommandWhenChanged = val => CommandToChangeSettingProfileValue(nameof(PointCloudExtractionSettings.ExtractionMode), val
                        ? PointCloudExtractionSettings.ExtractionMethods.Spherical
                        : PointCloudExtractionSettings.ExtractionMethods.Cylindrical);
                    _sphericalMode.VisibilityCheck = () => !settings.Automatic;
                }
                return _sphericalMode;
            }
        }

        private BoolValue _cylindricalMode;
        [Refreshable]
        public BoolValue CylindricalMode
        {
            get
            {
                if (_cylindricalMode == null)
                {
                    _cylindricalMode = new BoolValue(() => PropertyStrings.Cylindrical, DisplayPropertyTooltip.None);
                    _cylindricalMode.DataSource = () => settings.ExtractionMode == PointCloudExtractionSettings.ExtractionMethods.Cylindrical;
                    // This mirrors SphericalMode: true stores Cylindrical and false stores
                    // Spherical, so toggling either switch flips the same value. If ExtractionMode
                    // holds any other value, both switches read false.
                    _cylindricalMode.CommandWhenChanged = val => CommandToChangeSettingProfileValue(nameof(PointCloudExtractionSettings.ExtractionMode), val 
                        ? PointCloudExtractionSettings.ExtractionMethods.Cylindrical
                        : PointCloudExtractionSettings.ExtractionMethods.Spherical);
                    _cylindricalMode.VisibilityCheck = () => !settings.Automatic;
                }
                return _cylindricalMode;
            }
        }

        private LengthValue _extractionRadius;
        [Refreshable]
        public LengthValue ExtractionRadius
        {
            get
            {
                if (_extractionRadius == null)
                {
                    // Radius and length are created once, take their captions from localization
                    // strings, and have canBeNegative set to false.
                    _extractionRadius = new LengthValue(() => Facade, () => PropertyStrings.Radius, DisplayPropertyTooltip.None, canBeNegative: false);
                    _extractionRadius.DataSource = () => settings.ExtractionRadius;
                    _extractionRadius.CommandWhenChanged = val => CommandToChangeSettingProfileValue(nameof(PointCloudExtractionSettings.ExtractionRadius), val);
                    // The visibility lambda is stored rather than evaluated, so turning Automatic
                    // on in the profile hides the field without rebuilding it.
                    _extractionRadius.VisibilityCheck = () => !settings.Automatic;
                }
                return _extractionRadius;
            }
        }

        private LengthValue _extractionLength;
        [Refreshable]
        public LengthValue ExtractionLength
        {
            get
            {
                if (_extractionLength == null)
                {
                    _extractionLength = new LengthValue(() => Facade, () => Strings.Length, DisplayPropertyTooltip.None, canBeNegative: false);
                    _extractionLength.DataSource = () => settings.ExtractionLength;
                    _extractionLength.CommandWhenChanged = val => CommandToChangeSettingProfileValue(nameof(PointCloudExtractionSettings.ExtractionLength), val);
                    _extractionLength.VisibilityCheck = () => !settings.Automatic;
                }
                return _extractionLength;
            }
        }
        #endregion // refreshable properties
    }

}

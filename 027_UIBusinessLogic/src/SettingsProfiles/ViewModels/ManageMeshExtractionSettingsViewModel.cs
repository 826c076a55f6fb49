/*
 * Supplies the editing view model for mesh extraction settings profiles. It exposes tolerance,
 * radial offset, radial bandwidth and noise filter as lazily created display fields. Every field
 * reads from the currently selected GeometryConstructionMeshExtractionSettings through delegates
 * and sends edits as commands keyed by property name through the base class.
 */
using UI.BusinessLogic.DisplayProperties;
using UI.Interfaces.Attributes;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;
using GARSALIA.Data.Metrology;
using GARSALIA.Core.Interfaces;
using GARSALIA.Data.Metrology.Constructions.GeometryConstructions;
using UI.Interfaces.Settings;

namespace UI.BusinessLogic.SettingsProfiles.ViewModels
{
    public class ManageMeshExtractionSettingsViewModel : ManageSettingsProfilesViewModel
    {
        protected override string TypeName => PropertyStrings.MeshExtraction;

        public ManageMeshExtractionSettingsViewModel()
            : base(typeof(GeometryConstructionMeshExtractionSettings), (IFacade)null)
        {
        }
        /// <summary>
        /// The facade is passed last, after the profile set and refresh target, matching the base
        /// overload used by the edge point view model.
        /// </summary>
        public ManageMeshExtractionSettingsViewModel(IFacade facade, ISettingsProfile managedSettingsObjects, IRefreshable toRefresh)
            : base(typeof(GeometryConstructionMeshExtractionSettings), managedSettingsObjects, toRefresh, facade )
        {
        }

        public ManageMeshExtractionSettingsViewModel(IManageSettingsProfilesViewModel[] viewModels)
            : base(typeof(GeometryConstructionMeshExtractionSettings), viewModels )
        {
        }

        /// <summary>
        /// This property is public and hard-cast, so reading it while a profile of another type is
        /// selected throws InvalidCastException. Every field delegate goes through it on each call.
        /// </summary>
        public GeometryConstructionMeshExtractionSettings SelectedMeshSettingsProfile => (GeometryConstructionMeshExtractionSettings) SelectedProfile.Profile;

        private LengthValue _extractionTolerance;
        [Refreshable]
        public LengthValue ExtractionTolerance
        {
            get
            {
                if (_extractionTolerance == null)
                {
                    // The object initializer sets the data source and change command before the
                    // new instance is stored in the field.
                    _extractionTolerance = new LengthValue( () => Facade, () => Strings.Tolerance, DisplayPropertyTooltip.SettingsProfilesNoToleranceOnPointsTooltip, canBeNegative: false)
                    {
                        DataSource = () => SelectedMeshSettingsProfile.Tolerance,
                        CommandWhenChanged = val => CommandToChangeSettingProfileValue(nameof(GeometryConstructionMeshExtractionSettings.Tolerance), val)
                    };
                }
                return _extractionTolerance;
            }
        }

        private LengthValue _radialOffset;
        [Refreshable]
        public LengthValue RadialOffset
        {
            get
            {
                // The ?? operator returns the cached instance, or builds, configures and stores a
                // new one in a single expression. A null field is the only trigger for
                // construction.
                return _radialOffset ?? (_radialOffset = new LengthValue( () => Facade, () => Strings.Radial_Offset, DisplayPropertyTooltip.None, canBeNegative: false)
                {
                    DataSource = () => SelectedMeshSettingsProfile.RadialOffset,
                    CommandWhenChanged = val => CommandToChangeSettingProfileValue(nameof(GeometryConstructionMeshExtractionSettings.RadialOffset), val)
                });
            }
        }

        private LengthValue _radialBandwidth;
        [Refreshable]
        public LengthValue RadialBandwidth
        {
            get
            {
                return _radialBandwidth ?? (_radialBandwidth = new LengthValue(() => Facade, () => PropertyStrings.Radial_Bandwidth, DisplayPropertyTooltip.None, canBeNegative: false)
                {
                    DataSource = () => SelectedMeshSettingsProfile.RadialBandwith,
                    CommandWhenChanged = val => CommandToChangeSettingProfileValue(nameof(GeometryConstructionMeshExtractionSettings.RadialBandwith), val)
                });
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
                    // This noise filter has no tooltip, while the edge point view model gives its
                    // own noise filter one.
                    _noiseFilter = new BoolValue(() => Strings.Noise_Filter, DisplayPropertyTooltip.None);
                    _noiseFilter.DataSource = () => SelectedMeshSettingsProfile.NoiseFilter;
                    _noiseFilter.CommandWhenChanged = val => CommandToChangeSettingProfileValue(
                        nameof(GeometryConstructionMeshExtractionSettings.NoiseFilter), val);
                }
                return _noiseFilter;
            }
        }

    }
}

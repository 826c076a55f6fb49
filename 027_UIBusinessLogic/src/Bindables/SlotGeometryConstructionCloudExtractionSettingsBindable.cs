/*
 * Exposes a slot construction's advanced cloud extraction settings as display values. Each value
 * is created once on first read and wired with delegates. DataSource reads the current
 * SlotCloudExtractionSettings. OnUserChanged builds a command that applies the edit to the
 * construction. EnabledCheck blocks edits while the construction is locked. VisibilityCheck hides
 * fields that the chosen extraction method does not use. Three flags stand for the extraction
 * methods: each reads true only when its method is the desired one, and choosing it issues a
 * command for that fixed method. Settings, Construction and _facade come from the base class.
 */
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.SettingsProfiles.ViewModels;
using UI.Interfaces.Data;
using UI.Interfaces.Settings;
using UI.Localization;
using GARSALIA.Core.Interfaces;
using GARSALIA.Data.Metrology;
using static GARSALIA.Fitting.Geometry.SlotExtraction;
using UI.Interfaces.Commands.Base;
using GARSALIA.Core;

namespace UI.BusinessLogic.Bindables
{
    public class SlotGeometryConstructionCloudExtractionSettingsBindable : GeometryConstructionCloudExtractionSettingsBindable
    {
        /// <summary>
        /// Backing fields stay null until their property is first read.
        /// </summary>
        private LengthValue _radialOffset;
        private LengthValue _radialBandwidth;
        private LengthValue _depthOffset;
        private LengthValue _depthBandwidth;
        private BoolValue _useThickAlgorithm;
        private BoolValue _useThinAlgorithm;
        private BoolValue _useSectionCutAlgorithm;
        private BoolValue _noiseFilter;
        private BoolValue _useBoundaryPoints;

        /// <summary>
        /// Supplies the view model for managing saved slot extraction settings profiles, built from
        /// the facade and the current settings.
        /// </summary>
        protected override IManageSettingsProfilesViewModel CreateManageCloudExtractionSettingsVm()
        {
            // The refreshable passed in is the view model found for this construction.
            return new ManageSlotCloudExtractionSettingsViewModel(_facade, Settings, _facade.ViewModelManager.ViewModelForToy(Construction));
        }

        public SlotGeometryConstructionCloudExtractionSettingsBindable(IFacade facade, GeometryConstruction toys) : base(facade, toys)
        {
        }

        /// <summary>
        /// Returns true unconditionally, so this construction type always reports that it has
        /// advanced settings.
        /// </summary>
        protected override bool HasAdvancedSettings
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Null when Settings is missing or is not slot settings. The ?. reads below then give null
        /// instead of throwing.
        /// </summary>
        private SlotCloudExtractionSettings _settings => Settings as SlotCloudExtractionSettings;

        [Property(Group.Inputs_CloudExtraction_Advanced, true, Composite = CompositeGroup.SlotCloudExtractionSettings)]
        public BoolValue UseThickAlgorithm
        {
            get
            {
                // The lambdas capture this object and re-read _settings each time they run, so the
                // value follows later settings changes rather than a snapshot. With no slot
                // settings, null == ThickAlgorithm is false, so the flag reads unchecked.
                return _useThickAlgorithm ?? (_useThickAlgorithm = new BoolValue(() => PropertyStrings.Thick, DisplayPropertyTooltip.None)
                {
                    DataSource = () => _settings?.DesiredExtractionMethod == SlotExtractionMethod.ThickAlgorithm,
                    OnUserChanged = () => new SetSlotCloudExtractionAlgorithmCommand(_facade, Construction.Yield(), SlotExtractionMethod.ThickAlgorithm),
                    EnabledCheck = () => !Construction.Locked
                });
            }
        }

        /// <summary>
        /// NoiseFilter and UseBoundaryPoints take their visibility from this flag's DisplayValue.
        /// </summary>
        [Property(Group.Inputs_CloudExtraction_Advanced, true, Composite = CompositeGroup.SlotCloudExtractionSettings)]
        public BoolValue UseThinAlgorithm
        {
            get
            {
                return _useThinAlgorithm ?? (_useThinAlgorithm = new BoolValue(()=>Strings.Thin, DisplayPropertyTooltip.None)
                {
                    DataSource = () => _settings?.DesiredExtractionMethod == SlotExtractionMethod.ThinAlgorithm,
                    OnUserChanged = () => new SetSlotCloudExtractionAlgorithmCommand(_facade, Construction.Yield(), SlotExtractionMethod.ThinAlgorithm),
                    EnabledCheck = () => !Construction.Locked
                });
            }
        }

        /// <summary>
        /// RadialOffset takes its visibility from this flag's BuildingValue.
        /// </summary>
        [Property(Group.Inputs_CloudExtraction_Advanced, true, Composite = CompositeGroup.SlotCloudExtractionSettings)]
        public BoolValue UseSectionCutAlgorithm
        {
            get
            {
                return _useSectionCutAlgorithm ?? (_useSectionCutAlgorithm = new BoolValue(() => Strings.Cross_Section, DisplayPropertyTooltip.None)
                {
                    DataSource = () => _settings?.DesiredExtractionMethod == SlotExtractionMethod.SectionCut,
                    OnUserChanged = () => new SetSlotCloudExtractionAlgorithmCommand(_facade, Construction.Yield(), SlotExtractionMethod.SectionCut),
                    EnabledCheck = () => !Construction.Locked
                });
            }
        }

        [Property(Group.Inputs_CloudExtraction_Advanced, true, Composite = CompositeGroup.SlotCloudExtractionSettings)]
        public LengthValue RadialOffset
        {
            get
            {
                // The OnUserChanged lambda reads _radialOffset, which is already assigned by the
                // time a user edit runs it.
                return _radialOffset ?? (_radialOffset = new LengthValue(() => _facade, ()=>Strings.Radial_Offset, DisplayPropertyTooltip.None, false)
                {
                    DataSource = () => _settings?.RadialOffset,
                    OnUserChanged = () => new SetSlotRadialOffsetCloudSettingCommand(_facade, Construction.Yield(), _radialOffset.BuildingValue),
                    VisibilityCheck = () => !UseSectionCutAlgorithm.BuildingValue,
                    EnabledCheck = () => !Construction.Locked
                });
            }
        }

        [Property(Group.Inputs_CloudExtraction_Advanced, true, Composite = CompositeGroup.SlotCloudExtractionSettings)]
        public LengthValue RadialBandwidth
        {
            get
            {
                // No VisibilityCheck is set, so the radial bandwidth stays shown for every method.
                // It reads the settings' RadialBandwith member under that name.
                return _radialBandwidth ?? (_radialBandwidth = new LengthValue(() => _facade, ()=>PropertyStrings.Radial_Bandwidth, DisplayPropertyTooltip.None, false)
                {
                    DataSource = () => _settings?.RadialBandwith,
                    OnUserChanged = () => new SetSlotRadialBandwidthCloudSettingCommand(_facade, Construction.Yield(), _radialBandwidth.BuildingValue),
                    EnabledCheck = () => !Construction.Locked
                });
            }
        }

        [Property(Group.Inputs_CloudExtraction_Advanced, true, Composite = CompositeGroup.SlotCloudExtractionSettings)]
        public LengthValue DepthOffset
        {
            get
            {
                // Shown unless the desired method is Thin. With no slot settings, null !=
                // ThinAlgorithm is true, so the field stays visible.
                return _depthOffset ?? (_depthOffset = new LengthValue(() => _facade, ()=>PropertyStrings.Depth_Offset, DisplayPropertyTooltip.None, false)
                {
                    DataSource = () => _settings?.DepthOffset,
                    OnUserChanged = () => new SetSlotDepthOffsetCloudSettingsCommand(_facade, Construction.Yield(), _depthOffset.BuildingValue),
                    VisibilityCheck = () => _settings?.DesiredExtractionMethod != SlotExtractionMethod.ThinAlgorithm,
                    EnabledCheck = () => !Construction.Locked
                });
            }
        }

        [Property(Group.Inputs_CloudExtraction_Advanced, true, Composite = CompositeGroup.SlotCloudExtractionSettings)]
        public LengthValue DepthBandwidth 
        {
            get
            {
                // No VisibilityCheck is set, so the depth bandwidth stays shown for every method.
                return _depthBandwidth ?? (_depthBandwidth = new LengthValue(() => _facade, ()=>Strings.Depth_Bandwidth, DisplayPropertyTooltip.None, false)
                {
                    DataSource = () => _settings?.DepthBandwith,
                    OnUserChanged = () => new SetSlotDepthBandwidthCloudSettingsCommand(_facade, Construction.Yield(), _depthBandwidth.BuildingValue),
                    EnabledCheck = () => !Construction.Locked
                });
            }
        }

        [Property(Group.Inputs_CloudExtraction_Advanced, true, Composite = CompositeGroup.SlotCloudExtractionSettings)]
        public BoolValue NoiseFilter
        {
            get
            {
                // The ?? false treats an unknown thin-flag display value as unchecked, which keeps
                // the filter hidden.
                return _noiseFilter ?? (_noiseFilter = new BoolValue(()=>Strings.Noise_Filter, DisplayPropertyTooltip.None)
                {
                    DataSource = () => _settings?.NoiseFilter,
                    EnabledCheck = () => !Construction.Locked,
                    VisibilityCheck = () => UseThinAlgorithm.DisplayValue ?? false,
                    OnUserChanged = () => new SetNoiseFilterSlotCloudSettingCommand(_facade, Construction.Yield(), _noiseFilter.BuildingValue)
                });
            }
        }

        [Property(Group.Inputs_CloudExtraction_Advanced, true, Composite = CompositeGroup.SlotCloudExtractionSettings)]
        public BoolValue UseBoundaryPoints
        {
            get
            {
                // Uses the same visibility rule as NoiseFilter, so both appear and disappear
                // together when the thin algorithm is toggled.
                return _useBoundaryPoints ?? (_useBoundaryPoints = new BoolValue(()=>Strings.Use_Boundary_Points, DisplayPropertyTooltip.None)
                {
                    DataSource = () => _settings?.UseBoundaryPoints,
                    EnabledCheck = () => !Construction.Locked,
                    VisibilityCheck = () => UseThinAlgorithm.DisplayValue ?? false,
                    OnUserChanged = () => new SetUseBoundaryPointsSlotCloudSettingCommand(_facade, Construction.Yield(), _useBoundaryPoints.BuildingValue)
                });
            }
        }
    }
}

/*
 * Presents a slot cloud extraction settings profile as nine lazily built display values for the
 * profile editor. Each value caches itself on first access. It then reads its field, decides
 * whether it is shown, and sends edits through lambdas that consult the selected profile each
 * time, so the same objects follow a change of profile. Edits go to
 * CommandToChangeSettingProfileValue as a settings property name plus value rather than being
 * assigned here. Every value is hidden while the profile's Automatic flag is true, and the Thick,
 * Thin and SectionCut choices further control which of the others appear.
 */
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.DisplayProperties;
using UI.Interfaces.Data;
using UI.Interfaces.Settings;
using UI.Localization;
using UI.Interfaces.Attributes;
using GARSALIA.Core.Interfaces;
using GARSALIA.Fitting.Geometry;
using UI.Interfaces.Commands.Base;

namespace UI.BusinessLogic.SettingsProfiles.ViewModels
{
    public class ManageSlotCloudExtractionSettingsViewModel : ManageWithAdvancedCloudExtractions
                                                               , IManageCircleSlotExtractionSettings
    {
        /// <summary>
        /// Evaluated anew on each access. If the selected profile is absent or not a
        /// SlotCloudExtractionSettings, the as cast gives null and any lambda reading it throws a
        /// NullReferenceException.
        /// </summary>
        private SlotCloudExtractionSettings settings => SelectedCloudSettingsProfile as SlotCloudExtractionSettings;

        protected override string TypeName => PropertyStrings.SlotExtraction;

        /// <summary>
        /// Keeps the base class's edge filter max point count field out of view for slot profiles.
        /// </summary>
        protected override bool ShowEdgeFilterMaxPointCount => false;

        #region NoiseFilter

        /// <summary>
        /// Visible only when Automatic is off and the Thin checkbox's DisplayValue equals true; a
        /// null display value counts as hidden.
        /// </summary>
        private BoolValue _noiseFilter;
        [Refreshable]
        public BoolValue NoiseFilter => _noiseFilter ?? (_noiseFilter = new BoolValue(
                                                                                      ()=>Strings.Noise_Filter) {
								DataSource      = () => settings.NoiseFilter,
								VisibilityCheck = () => !settings.Automatic && UseThinAlgorithm.DisplayValue == true,
								CommandWhenChanged = val => CommandToChangeSettingProfileValue(nameof(NoiseFilter), val)
                                        });
        #endregion


        #region RadialOffset

        /// <summary>
        /// Uses the section-cut checkbox's BuildingValue, so it disappears whenever that box is
        /// being set to true.
        /// </summary>
        private LengthValue _radialOffset;
        [Refreshable]
        public LengthValue RadialOffset => _radialOffset ?? (_radialOffset = new LengthValue(() => Facade, () => Strings.Radial_Offset) {
		DataSource   = () => settings.RadialOffset,
		VisibilityCheck = () => !UseSectionCutAlgorithm.BuildingValue && !settings.Automatic,
		CommandWhenChanged = val => CommandToChangeSettingProfileValue(nameof(RadialOffset), val)
        });



        #endregion

        #region RadialBandwidth

        /// <summary>
        /// The settings property is spelled RadialBandwith, so the change key comes from
        /// nameof(settings.RadialBandwith), giving RadialBandwith; nameof(RadialBandwidth) would
        /// give a different string.
        /// </summary>
        private LengthValue _radialBandwidth;
        [Refreshable]
        public LengthValue RadialBandwidth => _radialBandwidth ?? (_radialBandwidth = 
                                                  new LengthValue(() => Facade, () => PropertyStrings.Radial_Bandwidth) {
		DataSource   = () => settings.RadialBandwith,
		VisibilityCheck = () => !settings.Automatic,
		CommandWhenChanged = val => CommandToChangeSettingProfileValue(nameof(settings.RadialBandwith), val)
        });

        #endregion

        #region DepthOffset

        /// <summary>
        /// Reads the method from the settings rather than a checkbox. With Automatic off, Thin
        /// hides it, while Thick, SectionCut or Automatic as the method show it.
        /// </summary>
        private LengthValue _depthOffset;
        [Refreshable]
        public LengthValue DepthOffset => _depthOffset ?? (_depthOffset = new LengthValue(() => Facade, ()=>PropertyStrings.Depth_Offset) {
		DataSource   = () => settings.DepthOffset,
		VisibilityCheck = () => !settings.Automatic && settings.DesiredExtractionMethod != SlotExtraction.SlotExtractionMethod.Thin,
		CommandWhenChanged = val => CommandToChangeSettingProfileValue(nameof(DepthOffset), val)
        });

        #endregion

        #region DepthBandwidth

        /// <summary>
        /// As with RadialBandwidth, the key is taken from the settings member, spelled
        /// DepthBandwith, not from this property's name.
        /// </summary>
        private LengthValue _depthBandwidth;
        [Refreshable]
        public LengthValue DepthBandwidth => _depthBandwidth ?? (_depthBandwidth = new LengthValue(() => Facade, ()=>Strings.Depth_Bandwidth) {
		DataSource   = () => settings.DepthBandwith,
		VisibilityCheck = () => !settings.Automatic,
		CommandWhenChanged = val => CommandToChangeSettingProfileValue(nameof(settings.DepthBandwith), val)
        });

        #endregion

        #region UseThickAlgorithm

        /// <summary>
        /// Thick, Thin and SectionCut share DesiredExtractionMethod, and each reads true only for
        /// its own method. Checking Thick while Thin is selected writes Thick, and Thin then reads
        /// false. Unchecking Thick writes Automatic, leaving all three false.
        /// </summary>
        private BoolValue _useThickAlgorithm;
        [Refreshable]
        public BoolValue UseThickAlgorithm => _useThickAlgorithm ?? (_useThickAlgorithm =
                                                  new BoolValue(()=>PropertyStrings.Thick) {
		DataSource   = () => settings.DesiredExtractionMethod == SlotExtraction.SlotExtractionMethod.Thick,
		VisibilityCheck = () => !settings.Automatic,
		CommandWhenChanged = val => CommandToChangeSettingProfileValue(nameof(settings.DesiredExtractionMethod), val ? SlotExtraction.SlotExtractionMethod.Thick : SlotExtraction.SlotExtractionMethod.Automatic)
        });

        #endregion

        #region UseThinAlgorithm

        /// <summary>
        /// NoiseFilter and UseBoundaryPoints show only while this reads true.
        /// </summary>
        private BoolValue _useThinAlgorithm;
        [Refreshable]
        public BoolValue UseThinAlgorithm => _useThinAlgorithm ?? (_useThinAlgorithm =
                                                 new BoolValue(()=>Strings.Thin) {
		DataSource   = () => settings.DesiredExtractionMethod == SlotExtraction.SlotExtractionMethod.Thin,
		VisibilityCheck = () => !settings.Automatic,
		CommandWhenChanged = val => CommandToChangeSettingProfileValue(nameof(settings.DesiredExtractionMethod), val ? SlotExtraction.SlotExtractionMethod.Thin : SlotExtraction.SlotExtractionMethod.Automatic)
        });

        #endregion

        #region UseSectionCutAlgorithm

        /// <summary>
        /// RadialOffset checks this value's BuildingValue to decide its visibility.
        /// </summary>
        private BoolValue _useSectionCutAlgorithm;
        [Refreshable]
        public BoolValue UseSectionCutAlgorithm => _useSectionCutAlgorithm ?? (_useSectionCutAlgorithm = 
                                                       new BoolValue(()=>Strings.Cross_Section) {
		DataSource   = () => settings.DesiredExtractionMethod == SlotExtraction.SlotExtractionMethod.SectionCut,
		VisibilityCheck = () => !settings.Automatic,
		CommandWhenChanged = val => CommandToChangeSettingProfileValue(nameof(settings.DesiredExtractionMethod), val ? SlotExtraction.SlotExtractionMethod.SectionCut : SlotExtraction.SlotExtractionMethod.Automatic)
        });

        #endregion


        #region UseBoundaryPoints

        /// <summary>
        /// Follows the same visibility rule as NoiseFilter.
        /// </summary>
        private BoolValue _useBoundaryPoints;
        [Refreshable]
        public BoolValue UseBoundaryPoints => _useBoundaryPoints ?? (_useBoundaryPoints =
                                                  new BoolValue(()=>Strings.Use_Boundary_Points) {
		DataSource   = () => settings.UseBoundaryPoints,
		VisibilityCheck = () => !settings.Automatic && UseThinAlgorithm.DisplayValue == true,
		CommandWhenChanged = val => CommandToChangeSettingProfileValue(nameof(UseBoundaryPoints), val)
        });

        #endregion

        /// <summary>
        /// Each constructor hands typeof(SlotCloudExtractionSettings) to the base, matching the
        /// type the settings cast expects.
        /// </summary>
        public ManageSlotCloudExtractionSettingsViewModel() : base(typeof(SlotCloudExtractionSettings))
        {
        }

        public ManageSlotCloudExtractionSettingsViewModel(IFacade facade, ISettingsProfile managedSettingsObjects, IRefreshable toRefresh) 
            : base(typeof(SlotCloudExtractionSettings), facade, managedSettingsObjects, toRefresh)
        {
        }

        public ManageSlotCloudExtractionSettingsViewModel(IManageSettingsProfilesViewModel[] viewModels) 
            : base(typeof(SlotCloudExtractionSettings), viewModels)
        {
        }
    }
}

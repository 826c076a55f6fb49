/*
 * Exposes the editable fields of a circle cloud extraction settings profile as nine lazily created
 * display values for the settings-profile editor. Each value is built once on first access. It
 * then reads its field, decides whether it is shown, and sends edits through lambdas that go back
 * to the currently selected profile on every call, so switching profiles needs no rebuilding.
 * Edits are not assigned here: each passes a settings property name and the new value to
 * CommandToChangeSettingProfileValue. All nine values are hidden while the profile's Automatic
 * flag is set, and several also depend on which extraction method is chosen.
 */
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.DisplayProperties;
using UI.Interfaces.Data;
using UI.Interfaces.Settings;
using UI.Localization;
using UI.Interfaces.Attributes;
using GARSALIA.Core.Interfaces;
using GARSALIA.Data.Metrology.Constructions;
using GARSALIA.Fitting.Geometry;
using UI.Interfaces.Commands.Base;

namespace UI.BusinessLogic.SettingsProfiles.ViewModels
{
    public class ManageCircleCloudExtractionSettingsViewModel : ManageWithAdvancedCloudExtractions
                                                               , IManageCircleSlotExtractionSettings
    {
        /// <summary>
        /// Re-evaluated on every access. The as cast yields null when no profile is selected or it
        /// is of another type, and every lambda below would then throw a NullReferenceException
        /// when evaluated, so they rely on a CircleCloudExtractionSettings profile being selected.
        /// </summary>
        private CircleCloudExtractionSettings settings => SelectedCloudSettingsProfile as CircleCloudExtractionSettings;

        protected override string TypeName => PropertyStrings.CircleExtraction;

        /// <summary>
        /// Hides the base class's edge filter max point count field for this profile type.
        /// </summary>
        protected override bool ShowEdgeFilterMaxPointCount => false;

        #region NoiseFilter

        /// <summary>
        /// Shown only for the thin method. It compares the Thin checkbox's DisplayValue with true,
        /// so a false or unset display value hides it; UseBoundaryPoints uses the same rule.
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
        /// Hidden while the section-cut checkbox's BuildingValue is true, unlike DepthOffset, which
        /// tests the method on the settings directly.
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

        private LengthValue _radialBandwidth;
        [Refreshable]
        public LengthValue RadialBandwidth => _radialBandwidth ?? (_radialBandwidth = 
                                                  new LengthValue(() => Facade, () => PropertyStrings.Radial_Bandwidth) {
		DataSource   = () => settings.RadialBandwidth,
		VisibilityCheck = () => !settings.Automatic,
		CommandWhenChanged = val => CommandToChangeSettingProfileValue(nameof(RadialBandwidth), val)
        });

        #endregion

        #region DepthOffset

        /// <summary>
        /// Hidden only when DesiredExtractionMethod is Thin. For example, with Automatic off,
        /// Thick, SectionCut and Automatic as the method all leave it visible.
        /// </summary>
        private LengthValue _depthOffset;
        [Refreshable]
        public LengthValue DepthOffset => _depthOffset ?? (_depthOffset = new LengthValue(() => Facade, ()=>PropertyStrings.Depth_Offset) {
		DataSource   = () => settings.DepthOffset,
		VisibilityCheck = () => !settings.Automatic && settings.DesiredExtractionMethod != CircleExtraction.CircleExtractionMethod.Thin,
		CommandWhenChanged = val => CommandToChangeSettingProfileValue(nameof(DepthOffset), val)
        });

        #endregion

        #region DepthBandwidth

        private LengthValue _depthBandwidth;
        [Refreshable]
        public LengthValue DepthBandwidth => _depthBandwidth ?? (_depthBandwidth = new LengthValue(() => Facade, ()=>Strings.Depth_Bandwidth) {
		DataSource   = () => settings.DepthBandwidth,
		VisibilityCheck = () => !settings.Automatic,
		CommandWhenChanged = val => CommandToChangeSettingProfileValue(nameof(DepthBandwidth), val)
        });

        #endregion

        #region UseThickAlgorithm

        /// <summary>
        /// Thick, Thin and SectionCut act as a radio group over one enum field: each reads true
        /// only when DesiredExtractionMethod equals its method. Checking one writes its method, so
        /// the other two read false on their next read. Unchecking the selected one writes
        /// Automatic, so all three then read false. The name passed is
        /// nameof(settings.DesiredExtractionMethod), which yields DesiredExtractionMethod for all
        /// three.
        /// </summary>
        private BoolValue _useThickAlgorithm;
        [Refreshable]
        public BoolValue UseThickAlgorithm => _useThickAlgorithm ?? (_useThickAlgorithm =
                                                  new BoolValue(()=>PropertyStrings.Thick) {
		DataSource   = () => settings.DesiredExtractionMethod == CircleExtraction.CircleExtractionMethod.Thick,
		VisibilityCheck = () => !settings.Automatic,
		CommandWhenChanged = val => CommandToChangeSettingProfileValue(nameof(settings.DesiredExtractionMethod), val ? CircleExtraction.CircleExtractionMethod.Thick : CircleExtraction.CircleExtractionMethod.Automatic)
        });

        #endregion

        #region UseThinAlgorithm

        /// <summary>
        /// Its DisplayValue also drives the visibility of NoiseFilter and UseBoundaryPoints, so
        /// changing this mapping changes when those appear.
        /// </summary>
        private BoolValue _useThinAlgorithm;
        [Refreshable]
        public BoolValue UseThinAlgorithm => _useThinAlgorithm ?? (_useThinAlgorithm =
                                                 new BoolValue(()=>Strings.Thin) {
		DataSource   = () => settings.DesiredExtractionMethod == CircleExtraction.CircleExtractionMethod.Thin,
		VisibilityCheck = () => !settings.Automatic,
		CommandWhenChanged = val => CommandToChangeSettingProfileValue(nameof(settings.DesiredExtractionMethod), val ? CircleExtraction.CircleExtractionMethod.Thin : CircleExtraction.CircleExtractionMethod.Automatic)
        });

        #endregion

        #region UseSectionCutAlgorithm

        /// <summary>
        /// Its BuildingValue decides whether RadialOffset is shown.
        /// </summary>
        private BoolValue _useSectionCutAlgorithm;
        [Refreshable]
        public BoolValue UseSectionCutAlgorithm => _useSectionCutAlgorithm ?? (_useSectionCutAlgorithm = 
                                                       new BoolValue(()=>Strings.Cross_Section) {
		DataSource   = () => settings.DesiredExtractionMethod == CircleExtraction.CircleExtractionMethod.SectionCut,
		VisibilityCheck = () => !settings.Automatic,
		CommandWhenChanged = val => CommandToChangeSettingProfileValue(nameof(settings.DesiredExtractionMethod), val ? CircleExtraction.CircleExtractionMethod.SectionCut : CircleExtraction.CircleExtractionMethod.Automatic)
        });

        #endregion


        #region UseBoundaryPoints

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
        /// Every constructor passes typeof(CircleCloudExtractionSettings) to the base, the same
        /// type the settings cast expects.
        /// </summary>
        public ManageCircleCloudExtractionSettingsViewModel() : base(typeof(CircleCloudExtractionSettings))
        {
        }

        public ManageCircleCloudExtractionSettingsViewModel(IFacade facade, ISettingsProfile managedSettingsObjects, IRefreshable toRefresh) 
            : base(typeof(CircleCloudExtractionSettings), facade, managedSettingsObjects, toRefresh)
        {
        }

        public ManageCircleCloudExtractionSettingsViewModel(IManageSettingsProfilesViewModel[] viewModels) 
            : base(typeof(CircleCloudExtractionSettings), viewModels)
        {
        }
    }
}

/*
 * A view model exposes an edge-point behavior's settings: three point spacings, a cloud slice
 * thickness and a noise-filter toggle. Each value finds its settings with `(Toy.Behavior as
 * GeometryBehavior)?.TypedSettings is EdgePointBehaviorSettings beh`. When the behavior or its
 * settings have another type, the value reads null and the write command gets a null target. A
 * nested settings-profile view model is built lazily and shown inside a container. This class
 * refreshes and disposes that nested model together with itself.
 */
using GARSALIA.Core;
using GARSALIA.Core.Interfaces;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Constructions.GeometryConstructions;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.SettingsProfiles.ViewModels;
using UI.Interfaces.Data;
using UI.Interfaces.Settings;
using UI.Localization;

namespace UI.BusinessLogic.ViewModels.Behaviors.Settings
{
    [Blur]
    public class EdgePointBehaviorSettingsViewModel : GeometryBehaviorSettingsViewModel<EdgePointBehavior>
    {
        /// <summary>
        /// Cached container that hosts `ConfigSettingsVm`.
        /// </summary>
        private SettingsProfileContainerDetail _distanceSpacingContainer;
        /// <summary>
        /// Cached nested profile view model; it is also refreshed and disposed by this class.
        /// </summary>
        private IManageSettingsProfilesViewModel _configSettingsVm;

        private LengthValue _ptSpacingD1;
        private LengthValue _ptSpacingD2;
        private LengthValue _ptSpacingD3;
        private LengthValue _cloudSliceThickness;
        
        private BoolValue _noiseFilter;

        protected EdgePointBehaviorSettingsViewModel(BlurSerializer s) : base(s) { }

        /// <summary>
        /// `IsVisible` re-checks `Toy.Behavior` on each call. The container hides when the
        /// construction method is `ByRadii` and also when the behavior is not an
        /// `EdgePointBehavior`, because then the pattern match is false. Its content locks while
        /// `Toy` is locked.
        /// </summary>
        [Container(Group.DistanceSpacing, Group.None, 1000, null, false, Order = 100)]
        public SettingsProfileContainerDetail DistanceSpacingContainer => _distanceSpacingContainer
                                                                          ?? (_distanceSpacingContainer = new SettingsProfileContainerDetail(() => ConfigSettingsVm,
                                                                              SettingsProfileExpanderType.Blue)
                                                                          {
                                                                              IsContentLocked = () => Toy.Locked,
                                                                              ShowBasedOnIsVisible = true,
                                                                              IsVisible = () => Toy.Behavior is EdgePointBehavior beh && beh.DesiredConstructionMethod != ConstructionMethod.ByRadii
                                                                          });
        /// <summary>
        /// Casts `Toy.Behavior.Settings` directly, so on first access the settings must be
        /// `EdgePointBehaviorSettings` or the cast throws. It is handed the toy's own view model
        /// from `ViewModelManager`.
        /// </summary>
        public IManageSettingsProfilesViewModel ConfigSettingsVm => _configSettingsVm
                                                                    ?? (_configSettingsVm =
                                                                        new ManageEdgePointBehaviorSettingsViewModel(_facade,
                                                                            (EdgePointBehaviorSettings)Toy.Behavior.Settings, _facade.ViewModelManager.ViewModelForToy(Toy)));

        public EdgePointBehaviorSettingsViewModel(IFacade facade, Construction toy, EdgePointBehavior beh) : base(facade, toy, beh)
        {
        }


        /// <summary>
        /// D1, D2 and D3 share the same attribute and the literal labels "D1" to "D3", and differ
        /// only in the settings member they read and write.
        /// </summary>
        [Property(Group.DistanceSpacing, true, 15, "EdgePointTextInput", CompositeGroup.None, false, false)]
        public LengthValue PointSpacingD1 => _ptSpacingD1 ?? (_ptSpacingD1 = new LengthValue(()=>_facade, () => "D1",
                                                 DisplayProperties.DisplayPropertyTooltip.None, false)
        {
            DataSource = () => (Toy.Behavior as GeometryBehavior)?.TypedSettings is EdgePointBehaviorSettings beh ? beh.PointSpacingD1 : null,
            OnUserChanged = () => new SetPropertyOrFieldCommand(_facade,
                (Toy.Behavior as GeometryBehavior)?.TypedSettings is EdgePointBehaviorSettings beh ? beh : null,
                nameof(EdgePointBehaviorSettings.PointSpacingD1), _ptSpacingD1.BuildingValue, Toy),
            EnabledCheck = () => !Toy.Locked
        });

        /// <summary>
        /// Same pattern as D1, bound to `PointSpacingD2`.
        /// </summary>
        [Property(Group.DistanceSpacing, true, 15, "EdgePointTextInput", CompositeGroup.None, false, false)]
        public LengthValue PointSpacingD2 => _ptSpacingD2 ?? (_ptSpacingD2 = new LengthValue(() => _facade, () => "D2",
                                                 DisplayProperties.DisplayPropertyTooltip.None, false)
        {
            DataSource = () => (Toy.Behavior as GeometryBehavior)?.TypedSettings is EdgePointBehaviorSettings beh ? beh.PointSpacingD2 : null,
            OnUserChanged = () => new SetPropertyOrFieldCommand(_facade,
                (Toy.Behavior as GeometryBehavior)?.TypedSettings is EdgePointBehaviorSettings beh ? beh : null,
                nameof(EdgePointBehaviorSettings.PointSpacingD2), _ptSpacingD2.BuildingValue, Toy),
            EnabledCheck = () => !Toy.Locked
        });

        /// <summary>
        /// Same pattern as D1, bound to `PointSpacingD3`.
        /// </summary>
        [Property(Group.DistanceSpacing, true, 15, "EdgePointTextInput", CompositeGroup.None, false, false)]
        public LengthValue PointSpacingD3 => _ptSpacingD3 ?? (_ptSpacingD3 = new LengthValue(() => _facade, ()=> "D3",
                                                 DisplayProperties.DisplayPropertyTooltip.None, false)
        {
            DataSource = () => (Toy.Behavior as GeometryBehavior)?.TypedSettings is EdgePointBehaviorSettings beh ? beh.PointSpacingD3 : null,
            OnUserChanged = () => new SetPropertyOrFieldCommand(_facade,
                (Toy.Behavior as GeometryBehavior)?.TypedSettings is EdgePointBehaviorSettings beh ? beh : null,
                nameof(EdgePointBehaviorSettings.PointSpacingD3), _ptSpacingD3.BuildingValue, Toy),
            EnabledCheck = () => !Toy.Locked
        });

        /// <summary>
        /// Same group as the spacings, but with a localized label and the `"TextEntryLabelLeft"`
        /// template instead of `"EdgePointTextInput"`.
        /// </summary>
        [Property(Group.DistanceSpacing, true, 15, "TextEntryLabelLeft", CompositeGroup.None, false,
            false)]
        public LengthValue CloudSliceThickness => _cloudSliceThickness ?? (_cloudSliceThickness = new LengthValue(()=>_facade, () => PropertyStrings.Slice_Thickness,
            DisplayProperties.DisplayPropertyTooltip.None, false) {
            DataSource = () => (Toy.Behavior as GeometryBehavior)?.TypedSettings is EdgePointBehaviorSettings beh ? beh.CloudSliceThickness : null,
            OnUserChanged = () => new SetPropertyOrFieldCommand(_facade,
                (Toy.Behavior as GeometryBehavior)?.TypedSettings is EdgePointBehaviorSettings beh ? beh : null,
                nameof(EdgePointBehaviorSettings.CloudSliceThickness), _cloudSliceThickness.BuildingValue, Toy),
            EnabledCheck = () => !Toy.Locked
        });

        /// <summary>
        /// Visible only for ScanEdgePointBH and ScanEdgePointBK; a missing behavior maps to Unknown and
        /// hides the toggle.
        /// </summary>
        [Property(Group.Inputs, true, 14, "BoolEntryLabelLeft", CompositeGroup.None, false, false)]
        public BoolValue NoiseFilter => _noiseFilter ?? (_noiseFilter = new BoolValue(() => Strings.Noise_Filter)
        {
            DataSource = () =>
                (Toy.Behavior as GeometryBehavior)?.TypedSettings is EdgePointBehaviorSettings beh
                    ? beh.NoiseFilter
                    : null,
            EnabledCheck = () => !Toy.Locked,
            VisibilityCheck = () => ((Toy.Behavior as GeometryBehavior)?.DesiredConstructionMethod ?? ConstructionMethod.Unknown)
                                    is ConstructionMethod.ScanEdgePointBH or ConstructionMethod.ScanEdgePointBK,
            OnUserChanged = () => new SetPropertyOrFieldCommand(_facade,
                (Toy.Behavior as GeometryBehavior)?.TypedSettings is EdgePointBehaviorSettings beh ? beh : null,
                nameof(EdgePointBehaviorSettings.NoiseFilter), _noiseFilter.BuildingValue, Toy)
        });

        /// <summary>
        /// Refreshes the base first and then the nested profile view model. Reading
        /// `ConfigSettingsVm` here builds that model if nothing has accessed it yet.
        /// </summary>
        public override void ProcessorRefresh()
        {
            base.ProcessorRefresh();
            ConfigSettingsVm.ProcessorRefresh();
        }

        /// <summary>
        /// Disposes the nested view model before the base. The getter builds that model here if it
        /// was never accessed, so the direct cast in `ConfigSettingsVm` runs even on this path.
        /// </summary>
        protected override void OnDispose()
        {
            ConfigSettingsVm.Dispose();
            base.OnDispose();
        }
    }
}

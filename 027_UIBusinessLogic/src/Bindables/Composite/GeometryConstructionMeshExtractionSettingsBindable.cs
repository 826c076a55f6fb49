/*
 * Exposes one geometry construction's mesh extraction settings as display properties for the mesh
 * extraction inputs group: a settings-profile manager plus tolerance, radial offset, radial
 * bandwidth and noise filter. Each property is built on first access and then cached. Every value
 * reads the settings through _settings, which walks down from the construction on each call, and
 * each user edit becomes a command aimed at this construction. All four values are disabled while
 * the construction is locked, and some are hidden for particular behaviors. ProcessorRefresh and
 * OnDispose pass through to the profiles view model, so calling either one creates that view model
 * if it has not been read yet.
 */
using UI.BusinessLogic.Commands.DisplayPropertyCommands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.SettingsProfiles.ViewModels;
using UI.BusinessLogic.ViewModels.Base;
using GARSALIA.Data.Metrology;
using GARSALIA.Core;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using GARSALIA.Instruments;
using UI.Localization;
using UI.Interfaces.Settings;

namespace UI.BusinessLogic.Bindables.Composite
{
    public class GeometryConstructionMeshExtractionSettingsBindable : RefreshableVmBase, IBindableWithManageSettingsProfiles
    {
        protected readonly IFacade _facade;
        /// <summary>
        /// The chain is walked again on every call rather than stored, so the DataSource lambdas
        /// always read whatever settings object the behavior currently holds; if
        /// MeshExtractionSettings is null they yield null instead of a value.
        /// </summary>
        private GeometryConstructionMeshExtractionSettings _settings => Construction.TypedBehavior.TypedSettings.MeshExtractionSettings;

        #region Properties

        protected GeometryConstruction Construction { get; }

        [UI.BusinessLogic.Mapping.Property(Group.Inputs_MeshExtraction, true, priority: 1000,
            composite: CompositeGroup.GeometryConstructionMeshExtractionSettings)]
        public IManageSettingsProfilesViewModel ManageProfilesVm 
            => _manageProfilesVm ??= new ManageMeshExtractionSettingsViewModel(_facade, _settings, _facade.ViewModelManager.ViewModelForToy(Construction));

        /// <summary>
        /// Tolerance is hidden only for point behaviors, so, unlike the other values below, it
        /// stays visible for cylinder, sphere and plane behaviors.
        /// </summary>
        [UI.BusinessLogic.Mapping.Property(Group.Inputs_MeshExtraction, true, priority: 1000,
            composite: CompositeGroup.GeometryConstructionMeshExtractionSettings)]
        public LengthValue ExtractionTolerance => _extractionTolerance
            ??= new LengthValue(() => _facade, () => Strings.Tolerance)
            {
                DataSource = () => _settings?.Tolerance,
                OnUserChanged = () => new SetMeshExtractionToleranceCommand(_facade, Construction.Yield(), _extractionTolerance.BuildingValue),
                VisibilityCheck = () => Construction.Behavior is not PointBehavior,
                EnabledCheck = () => !Construction.Locked
            };

        [UI.BusinessLogic.Mapping.Property(Group.Inputs_MeshExtraction, true, priority: 1000, composite: CompositeGroup.None,
            Composite = CompositeGroup.GeometryConstructionMeshExtractionSettings)]
        public LengthValue RadialOffset => _radialOffset
            ??= new LengthValue(() => _facade, () => Strings.Radial_Offset)
            {
                DataSource = () => _settings?.RadialOffset,
                OnUserChanged = () => new SetRadialOffsetMeshSettingCommand(_facade, Construction.Yield(), _radialOffset.BuildingValue),
                EnabledCheck = () => !Construction.Locked,
                VisibilityCheck = () => Construction.Behavior is not (CylinderBehavior or SphereBehavior or PlaneBehavior)
            };

        [UI.BusinessLogic.Mapping.Property(Group.Inputs_MeshExtraction, true, priority: 1000, composite: CompositeGroup.None,
            Composite = CompositeGroup.GeometryConstructionMeshExtractionSettings)]
        public LengthValue RadialBandwidth => _radialBandwidth
            ??= new LengthValue(() => _facade, () => PropertyStrings.Radial_Bandwidth)
            {
                DataSource = () => _settings?.RadialBandwith,
                OnUserChanged = () => new SetRadialBandwidthMeshSettingCommand(_facade, Construction.Yield(), _radialBandwidth.BuildingValue),
                EnabledCheck = () => !Construction.Locked,
                VisibilityCheck = () => Construction.Behavior is not (CylinderBehavior or SphereBehavior or PlaneBehavior)
            };

        [UI.BusinessLogic.Mapping.Property(Group.Inputs_MeshExtraction, true, priority: 1000, composite: CompositeGroup.None,
            Composite = CompositeGroup.GeometryConstructionMeshExtractionSettings)]
        public BoolValue NoiseFilter => _noiseFilter
            ??= new BoolValue(() => Strings.Noise_Filter)
            {
                DataSource = () => _settings?.NoiseFilter,
                EnabledCheck = () => !Construction.Locked,
                OnUserChanged = () => new SetNoiseFilterMeshSettingCommand(_facade, Construction.Yield(), _noiseFilter.BuildingValue),
                VisibilityCheck = () => Construction.Behavior is not (CylinderBehavior or SphereBehavior or PlaneBehavior)
            };
        #endregion Properties

        #region Member Variables

        private LengthValue _extractionTolerance;
        private LengthValue _radialOffset;
        private LengthValue _radialBandwidth;
        private ManageMeshExtractionSettingsViewModel _manageProfilesVm;
        private BoolValue _noiseFilter;

        #endregion Member Variables

        public GeometryConstructionMeshExtractionSettingsBindable(IFacade facade, GeometryConstruction toy)
        {
            _facade = facade;
            Construction = toy;
        }

        /// <summary>
        /// Reading ManageProfilesVm here creates the profiles view model if it does not exist yet,
        /// so every refresh reaches it.
        /// </summary>
        public override void ProcessorRefresh()
        {
            base.ProcessorRefresh();
            ManageProfilesVm.ProcessorRefresh();
        }

        protected override void OnDispose()
        {
            // The profiles view model is disposed before the base class; if it was never read,
            // this line creates it just so it can be disposed.
            ManageProfilesVm.Dispose();
            base.OnDispose();
        }
    }
}

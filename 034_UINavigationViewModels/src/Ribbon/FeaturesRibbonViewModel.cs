/*
 * Backs a ribbon tab that starts feature creation and edits persisted application settings. Each
 * creation command is enabled only when CanFeatureBeCreated allows it: an SPCControlNode must be
 * active, the program must be licensed, and some commands are also blocked in cross-section views.
 * UpdateCanExecutes re-runs these checks after the facade, the license state or the SPC context
 * changes. When a command runs, GetParentNextFeatureNameAndPrefilledCubbies finds a parent, a next
 * name and, with Shift held, the selected cubbies; the command then either runs at once or begins
 * a prompt workflow. The settings controls read
 * OverwriteSettingsProfile<ApplicationSettings>.Instance and write back to it, saving on every
 * change, and keyboard shortcuts are registered on construction and removed on dispose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Composition;
using Prism.Commands;
using GARSALIA.Core;
using GARSALIA.CloudOperations;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Commands.Thing;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Helpers;
using static UI.BusinessLogic.KeyboardShortcuts;
using UI.BusinessLogic.Prompting;
using UI.BusinessLogic.Prompting.Steps;
using UI.BusinessLogic.SettingsProfiles.ViewModels;
using UI.BusinessLogic.ViewModels;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Injection;
using UI.Interfaces.Attributes;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Prompting;
using UI.Interfaces.Settings;
using UI.Interfaces.UI;
using UI.Localization;
using UI.Settings;
using UI.Settings.Base;
using ICommand = System.Windows.Input.ICommand;

namespace UI.Navigation.ViewModels.Ribbon
{
    /// <summary>
    /// With System.Composition, Shared makes the container hand out one instance, so the
    /// constructor's shortcut registration happens once per container.
    /// </summary>
    [Export, Shared]
    public class FeaturesRibbonViewModel : RibbonViewModelBase
    {
        /// <summary>
        /// A mode whose GetLocalizationKey is null or empty is dropped here, so every listed mode
        /// has a key that the namer passed to DefaultColoringMode can translate.
        /// </summary>
        private static readonly List<CloudColoringMode> _availableColoringModes = Enum.GetValues(typeof(CloudColoringMode))
            .Cast<CloudColoringMode>()
            .Where(mode => !string.IsNullOrEmpty(EnumHelper.GetLocalizationKey(mode)))
            .ToList();

        /// <summary>
        /// The enabled state of each command comes from CanFeatureBeCreated. WPF learns of a change
        /// only when UpdateCanExecutes raises CanExecuteChanged on it.
        /// </summary>
        public DelegateCommand OnCreatePointFeature { get; }
        public DelegateCommand OnCreateLineFeature { get; }
        public DelegateCommand OnCreatePlaneFeature { get; }
        public DelegateCommand OnCreateCircleFeature { get; }
        public DelegateCommand OnCreateSlotFeature { get; }
        public DelegateCommand OnCreateEllipseFeature { get; }
        public DelegateCommand OnCreateCylinderFeature { get; }
        public DelegateCommand OnCreateSphereFeature { get; }
        public DelegateCommand OnCreateConeFeature { get; }
        public DelegateCommand OnCreateTorusFeature { get; }
        public DelegateCommand OnCreateParaboloidFeature { get; }
        public DelegateCommand OnCreateAvgPointFeature { get; }
        public DelegateCommand OnCreatePatternFeature { get; }
        public DelegateCommand OnCreatePerimeterFeature { get; }
        public DelegateCommand OnCreatePointGroup { get; }
        public DelegateCommand OnCreateCloud { get; }
        public DelegateCommand OnCreateCustomFeature { get; }
        public DelegateCommand OnCreateOffsetPoints { get; }

        /// <summary>
        /// Builds the eighteen commands, then the settings controls, and registers shortcuts last.
        /// Each settings control reads its value from the settings profile through DataSource, so
        /// it shows the saved value rather than a copy held here.
        /// </summary>
        public FeaturesRibbonViewModel()
        {
            // The second argument says whether the command stays enabled in a cross-section view.
            // It is true for point, line, plane, circle, slot and ellipse, and false for the five
            // solid shapes that follow.
            OnCreatePointFeature = MakeFeatureCreationCommand(() => new PointBehavior(), true);
            OnCreateLineFeature = MakeFeatureCreationCommand(() => new LineBehavior(), true);
            OnCreatePlaneFeature = MakeFeatureCreationCommand(() => new PlaneBehavior(), true);
            OnCreateCircleFeature = MakeFeatureCreationCommand(() => new CircleBehavior(), true);
            OnCreateSlotFeature = MakeFeatureCreationCommand(() => new SlotBehavior(), true);
            OnCreateEllipseFeature = MakeFeatureCreationCommand(() => new EllipseBehavior(), true);
            OnCreateCylinderFeature = MakeFeatureCreationCommand(() => new CylinderBehavior(), false);
            OnCreateSphereFeature = MakeFeatureCreationCommand(() => new SphereBehavior(), false);
            OnCreateConeFeature = MakeFeatureCreationCommand(() => new ConeBehavior(), false);
            OnCreateTorusFeature = MakeFeatureCreationCommand(() => new TorusBehavior(), false);
            OnCreateParaboloidFeature = MakeFeatureCreationCommand(() => new ParaboloidBehavior(), false);
            // Uses the same PointBehavior as the point command but asks for FitToPoints. In a
            // cross-section view CreateConstruction replaces this with FitToCloud, so the two
            // point commands act the same there.
            OnCreateAvgPointFeature = MakeFeatureCreationCommand(() => new PointBehavior { DesiredConstructionMethod = ConstructionMethod.FitToPoints }, true);
            // IsAddToInputModifierPressed is read when the command executes, not when it is built.
            // Holding Shift at that moment pre-fills the new item's input with the current
            // selection.
            OnCreatePatternFeature = new DelegateCommand(() => CreatePattern(IsAddToInputModifierPressed()), () => CanFeatureBeCreated(false));
            OnCreatePerimeterFeature = new DelegateCommand(() => CreatePerimeter(IsAddToInputModifierPressed()), () => CanFeatureBeCreated(false));
            // The point group is the only hand-built command allowed in cross-section views;
            // pattern, perimeter, cloud, custom feature and offset points pass false.
            OnCreatePointGroup = new DelegateCommand(() => CreatePointGroup(IsAddToInputModifierPressed()), () => CanFeatureBeCreated(true));
            // These three commands take no Shift pre-fill; they use neither the selection nor the
            // parent lookup.
            OnCreateCloud = new DelegateCommand(CreateCloud, () => CanFeatureBeCreated(false));
            OnCreateCustomFeature = new DelegateCommand(AddCustomFeatureAsync, () => CanFeatureBeCreated(false));
            OnCreateOffsetPoints = new DelegateCommand(CreateOffsetPoints, () => CanFeatureBeCreated(false));

            // Like every settings control here, its CommandWhenChanged stores the new value on the
            // profile instance and then saves the whole profile, so each edit is persisted at
            // once.
            PreserveRawDataInProjectFile = new BoolValue(() => Strings.PreserveRawDataOnSave, DisplayPropertyTooltip.PreserveRawDataOnSave)
            {
                DataSource = () => OverwriteSettingsProfile<ApplicationSettings>.Instance.PreserveRawDataOnSave,
                CommandWhenChanged = val =>
                                     {
                                         OverwriteSettingsProfile<ApplicationSettings>.Instance.PreserveRawDataOnSave = val;
                                         OverwriteSettingsProfile<ApplicationSettings>.Save();
                                         return null;
                                     }
            };

            // The coloring mode choices are the named values of CloudColoringMode, listed once in
            // the static field.
            DefaultColoringMode = new SelectableValue<CloudColoringMode>(false, () => _availableColoringModes, () => OverwriteSettingsProfile<ApplicationSettings>.Instance.DefaultCloudColoringMode, () => Strings.DefaultCloudColoringMode, DisplayPropertyTooltip.DefaultColoringMode,
                namer: mode => EnumHelper.GetLocalizationKey(mode).Translate());

                // The inner length value wrapped by the iterator below. Its minimum is 0.0005, and
                // it is enabled only while VoxelizeNewClouds is true, which is why the voxelize
                // toggle refreshes NewCloudVoxelSize.
                LengthValue v = new LengthValue(() => Facade, () => Strings.Default_Voxel_Size, DisplayPropertyTooltip.VoxelSize_DefaultColoring)
            {
                DataSource = () => OverwriteSettingsProfile<ApplicationSettings>.Instance.NewCloudVoxelSize,
                CommandWhenChanged = val =>
                {
                    OverwriteSettingsProfile<ApplicationSettings>.Instance.NewCloudVoxelSize = val;
                    OverwriteSettingsProfile<ApplicationSettings>.Save();
                    return null;
                },
                MinValue = .0005,
                EnabledCheck = () => OverwriteSettingsProfile<ApplicationSettings>.Instance.VoxelizeNewClouds,
            };
            // Each step changes the voxel size by 0.005, about ten times the 0.0005 minimum. This
            // iterator alone also receives a lambda that assigns the setting directly; that lambda
            // does not call Save.
            NewCloudVoxelSize = new LengthIterator(() => Facade, v, val => OverwriteSettingsProfile<ApplicationSettings>.Instance.NewCloudVoxelSize = val)
            {
                StepSizeFunction = _ => .005,
            };
            VoxelizeNewClouds = new BoolValue(() => Strings.VoxelizeNewClouds, DisplayPropertyTooltip.VoxelizeNewClouds_DefaultColoring)
            {
                DataSource = () => OverwriteSettingsProfile<ApplicationSettings>.Instance.VoxelizeNewClouds,
                CommandWhenChanged = val =>
                {
                    OverwriteSettingsProfile<ApplicationSettings>.Instance.VoxelizeNewClouds = val;
                    // The voxel size field's enabled state reads VoxelizeNewClouds, so it is
                    // refreshed after the new flag is stored and before saving; refreshing before
                    // the assignment would leave the size field showing the old enabled state. The
                    // iterator is refreshed, as its template binds the iterator's IsEnabled.
                    NewCloudVoxelSize.ProcessorRefresh();
                    OverwriteSettingsProfile<ApplicationSettings>.Save();
                    return null;
                },
            };
            // The maximum deviation may range from 0 to 0.5. With the 0.0005 step below, crossing
            // the whole range takes 1000 steps.
            LengthValue lengthValue3 = new LengthValue(() => Facade, () => Strings.StripeMaxDeviation, DisplayPropertyTooltip.StripeMaxDeviation)
            {
                DataSource = () => OverwriteSettingsProfile<ApplicationSettings>.Instance.StripeMaxDeviation,
                CommandWhenChanged = val =>
                {
                    OverwriteSettingsProfile<ApplicationSettings>.Instance.StripeMaxDeviation = val;
                    OverwriteSettingsProfile<ApplicationSettings>.Save();
                    return null;
                },
                MinValue = .0,
                MaxValue = .5,
            };
            StripeMaxDeviation = new LengthIterator(() => Facade, lengthValue3)
            {
                StepSizeFunction = _ => .0005,
            };
            // Point spacing may range from 0 to 5. With a step of 0.001, crossing the range takes
            // 5000 steps.
            LengthValue lengthValue4 = new LengthValue(() => Facade, () => Strings.StripeMaxPtSpacing, DisplayPropertyTooltip.StripeMaxPtSpacing)
            {
                DataSource = () => OverwriteSettingsProfile<ApplicationSettings>.Instance.StripeMaxPointSpacing,
                CommandWhenChanged = val =>
                {
                    OverwriteSettingsProfile<ApplicationSettings>.Instance.StripeMaxPointSpacing = val;
                    OverwriteSettingsProfile<ApplicationSettings>.Save();
                    return null;
                },
                MinValue = .0,
                MaxValue = 5
            };
            StripeMaxPtSpacing = new LengthIterator(() => Facade, lengthValue4)
            {
                StepSizeFunction = _ => .001,
            };
            // The hole size has the same range and step as the point spacing, but it is stored in
            // StripeHoleSize.
            LengthValue lengthValue5 = new LengthValue(() => Facade, () => Strings.MinimumHoleSize, DisplayPropertyTooltip.StripeHoleSize)
            {
                DataSource = () => OverwriteSettingsProfile<ApplicationSettings>.Instance.StripeHoleSize,
                CommandWhenChanged = val =>
                {
                    OverwriteSettingsProfile<ApplicationSettings>.Instance.StripeHoleSize = val;
                    OverwriteSettingsProfile<ApplicationSettings>.Save();
                    return null;
                },
                MinValue = .0,
                MaxValue = 5
            };
            StripeHoleSize = new LengthIterator(() => Facade, lengthValue5)
            {
                StepSizeFunction = _ => .001,
            };
            // The acceptance angle is limited to 0 to 90, and the iterator below moves it by 1 per
            // step. It uses AngleValue and AngleIterator instead of the length types.
            AngleValue angleValue1 = new AngleValue(() => Facade, () => Strings.MaxAcceptanceAngle, DisplayPropertyTooltip.StripeAngleFilter)
            {
                DataSource = () => OverwriteSettingsProfile<ApplicationSettings>.Instance.StripeAngleFilter,
                MinValue = .0,
                MaxValue = 90,
                CommandWhenChanged = value =>
                {
                    OverwriteSettingsProfile<ApplicationSettings>.Instance.StripeAngleFilter = value;
                    OverwriteSettingsProfile<ApplicationSettings>.Save();
                    return null;
                },
            };
            StripeAngleFilter = new AngleIterator(() => Facade, angleValue1)
            {
                StepSizeFunction = _ => 1,
            };
            // A plain toggle saved the same way as PreserveRawDataInProjectFile; it has no range
            // and no iterator.
            FilterMeltaRio = new BoolValue(() => Strings.FilterMeltaRio, DisplayPropertyTooltip.FilterMeltaRio)
            {
                DataSource = () => OverwriteSettingsProfile<ApplicationSettings>.Instance.FilterMeltaRio,
                CommandWhenChanged = val =>
                {
                    OverwriteSettingsProfile<ApplicationSettings>.Instance.FilterMeltaRio = val;
                    OverwriteSettingsProfile<ApplicationSettings>.Save();
                    return null;
                },
            };
            // Every shortcut pushed here has a matching entry in RemoveHotkeys, which OnDispose
            // calls.
            SetupHotkeys();
        }

        /// <summary>
        /// The commands are re-evaluated before the base handler runs, because CanFeatureBeCreated
        /// reads Inspire.IsLicensed.
        /// </summary>
        protected override void InspireOnOnLicenseStateChanged(bool islicensed)
        {
            UpdateCanExecutes();
            base.InspireOnOnLicenseStateChanged(islicensed);
        }

        /// <summary>
        /// Raises CanExecuteChanged on all eighteen creation commands. A command added to the class
        /// must also be added here, or its enabled state will not follow changes to the license,
        /// facade or SPC context.
        /// </summary>
        private void UpdateCanExecutes()
        {
            OnCreatePointFeature.RaiseCanExecuteChanged();
            OnCreateLineFeature.RaiseCanExecuteChanged();
            OnCreatePlaneFeature.RaiseCanExecuteChanged();
            OnCreateCircleFeature.RaiseCanExecuteChanged();
            OnCreateSlotFeature.RaiseCanExecuteChanged();
            OnCreateEllipseFeature.RaiseCanExecuteChanged();
            OnCreateCylinderFeature.RaiseCanExecuteChanged();
            OnCreateSphereFeature.RaiseCanExecuteChanged();
            OnCreateConeFeature.RaiseCanExecuteChanged();
            OnCreateTorusFeature.RaiseCanExecuteChanged();
            OnCreateParaboloidFeature.RaiseCanExecuteChanged();
            OnCreateAvgPointFeature.RaiseCanExecuteChanged();
            OnCreatePatternFeature.RaiseCanExecuteChanged();
            OnCreatePerimeterFeature.RaiseCanExecuteChanged();
            OnCreatePointGroup.RaiseCanExecuteChanged();
            OnCreateCloud.RaiseCanExecuteChanged();
            OnCreateCustomFeature.RaiseCanExecuteChanged();
            OnCreateOffsetPoints.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// When the new facade is null, the commands are not re-evaluated and the mesh settings are
        /// kept. Each non-null facade gets a new ManageMeshGeneratorSettingsViewModel.
        /// </summary>
        protected override void OnFacadeDidChange()
        {
            if (Facade != null)
            {
                UpdateCanExecutes();
                MeshGeneratorSettings = new ManageMeshGeneratorSettingsViewModel();
                // The ribbon view has bound already, so its drop-down is told of the new settings.
                RaisePropertyChanged(nameof(MeshGeneratorSettings));
            }

            base.OnFacadeDidChange();
        }

        /// <summary>
        /// A new SPC context can change the active node that SpcControlNodeIsActive tests, so every
        /// command's enabled state is checked again.
        /// </summary>
        protected override void OnSpcContextChanged(object sender, EventArgs e)
        {
            UpdateCanExecutes();
            base.OnSpcContextChanged(sender, e);
        }

        /// <summary>
        /// Each Push binds a key and modifier combination to a lambda. Most features get both Alt
        /// and Alt+Control, and the lambdas read Facade or the command property only when the key
        /// is pressed.
        /// </summary>
        void SetupHotkeys()
        {
            // The Control and Control+Shift shortcuts call user actions on Facade.UserActions
            // rather than this class's commands, so Facade must be set by the time they are
            // pressed.
            ApplicationShortcuts.Push(() => Facade.UserActions.ExtractFromCadUserAction.ExecuteIfAble(), Key.E, ModifierKeys.Control, false, false);
            ApplicationShortcuts.Push(() => Facade.UserActions.ExtractMultipleHolesFromCadUserAction.ExecuteIfAble(), Key.H, ModifierKeys.Control, false, false);

            ApplicationShortcuts.Push(() => Facade.UserActions.ExtractFromCloudUserAction.ExecuteIfAble(), Key.E, ModifierKeys.Control | ModifierKeys.Shift, false, false);

            ApplicationShortcuts.Push(() => Facade.UserActions.ExtractFeaturesFromCrossSectionUsingPointsUserAction.ExecuteIfAble(), Key.P, ModifierKeys.Control | ModifierKeys.Shift, false,
                                      false);

            ApplicationShortcuts.Push(() => OnCreatePointFeature.ExecuteIfAble(), Key.OemPeriod, ModifierKeys.Alt, false, false);
            ApplicationShortcuts.Push(() => OnCreatePointFeature.ExecuteIfAble(), Key.OemPeriod, ModifierKeys.Alt | ModifierKeys.Control, false, false);

            ApplicationShortcuts.Push(() => OnCreateLineFeature.ExecuteIfAble(), Key.L, ModifierKeys.Alt, false, false);
            ApplicationShortcuts.Push(() => OnCreateLineFeature.ExecuteIfAble(), Key.L, ModifierKeys.Alt | ModifierKeys.Control, false, false);

            ApplicationShortcuts.Push(() => OnCreatePlaneFeature.ExecuteIfAble(), Key.P, ModifierKeys.Alt, false, false);
            ApplicationShortcuts.Push(() => OnCreatePlaneFeature.ExecuteIfAble(), Key.P, ModifierKeys.Alt | ModifierKeys.Control, false, false);

            ApplicationShortcuts.Push(() => OnCreateCircleFeature.ExecuteIfAble(), Key.C, ModifierKeys.Alt, false, false);
            ApplicationShortcuts.Push(() => OnCreateCircleFeature.ExecuteIfAble(), Key.C, ModifierKeys.Alt | ModifierKeys.Control, false, false);

            ApplicationShortcuts.Push(() => OnCreateSlotFeature.ExecuteIfAble(), Key.O, ModifierKeys.Alt, false, false);
            ApplicationShortcuts.Push(() => OnCreateSlotFeature.ExecuteIfAble(), Key.O, ModifierKeys.Alt | ModifierKeys.Control, false, false);

            ApplicationShortcuts.Push(() => OnCreateEllipseFeature.ExecuteIfAble(), Key.E, ModifierKeys.Alt, false, false);
            ApplicationShortcuts.Push(() => OnCreateEllipseFeature.ExecuteIfAble(), Key.E, ModifierKeys.Alt | ModifierKeys.Control, false, false);

            ApplicationShortcuts.Push(() => OnCreateCylinderFeature.ExecuteIfAble(), Key.Y, ModifierKeys.Alt, false, false);
            ApplicationShortcuts.Push(() => OnCreateCylinderFeature.ExecuteIfAble(), Key.Y, ModifierKeys.Alt | ModifierKeys.Control, false, false);

            ApplicationShortcuts.Push(() => OnCreateSphereFeature.ExecuteIfAble(), Key.S, ModifierKeys.Alt, false, false);
            ApplicationShortcuts.Push(() => OnCreateSphereFeature.ExecuteIfAble(), Key.S, ModifierKeys.Alt | ModifierKeys.Control, false, false);

            ApplicationShortcuts.Push(() => OnCreateConeFeature.ExecuteIfAble(), Key.V, ModifierKeys.Alt, false, false);
            ApplicationShortcuts.Push(() => OnCreateConeFeature.ExecuteIfAble(), Key.V, ModifierKeys.Alt | ModifierKeys.Control, false, false);

            ApplicationShortcuts.Push(() => OnCreateTorusFeature.ExecuteIfAble(), Key.T, ModifierKeys.Alt, false, false);
            ApplicationShortcuts.Push(() => OnCreateTorusFeature.ExecuteIfAble(), Key.T, ModifierKeys.Alt | ModifierKeys.Control, false, false);

            ApplicationShortcuts.Push(() => OnCreateParaboloidFeature.ExecuteIfAble(), Key.U, ModifierKeys.Alt, false, false);
            ApplicationShortcuts.Push(() => OnCreateParaboloidFeature.ExecuteIfAble(), Key.U, ModifierKeys.Alt | ModifierKeys.Control, false, false);

            ApplicationShortcuts.Push(() => OnCreateAvgPointFeature.ExecuteIfAble(), Key.A, ModifierKeys.Alt, false, false);
            ApplicationShortcuts.Push(() => OnCreateAvgPointFeature.ExecuteIfAble(), Key.A, ModifierKeys.Alt | ModifierKeys.Control, false, false);

            ApplicationShortcuts.Push(() => OnCreatePatternFeature.ExecuteIfAble(), Key.B, ModifierKeys.Alt, false, false);
            ApplicationShortcuts.Push(() => OnCreatePatternFeature.ExecuteIfAble(), Key.B, ModifierKeys.Alt | ModifierKeys.Control, false, false);

            ApplicationShortcuts.Push(() => OnCreatePointGroup.ExecuteIfAble(), Key.G, ModifierKeys.Alt, false, false);
            ApplicationShortcuts.Push(() => OnCreatePointGroup.ExecuteIfAble(), Key.G, ModifierKeys.Alt | ModifierKeys.Control, false, false);

            // The cloud command gets only Alt+K, with no Alt+Control variant; RemoveHotkeys
            // removes only that one binding for it.
            ApplicationShortcuts.Push(() => OnCreateCloud.ExecuteIfAble(), Key.K, ModifierKeys.Alt, false, false);

            // Mesh creation is reached through a facade user action, not through a command of this
            // class.
            ApplicationShortcuts.Push(() => Facade.UserActions.AddMeshMakerUserAction.ExecuteIfAble(), Key.M, ModifierKeys.Alt, false, false);
            ApplicationShortcuts.Push(() => Facade.UserActions.AddMeshMakerUserAction.ExecuteIfAble(), Key.M, ModifierKeys.Alt | ModifierKeys.Control, false, false);

            ApplicationShortcuts.Push(() => OnCreatePerimeterFeature.ExecuteIfAble(), Key.OemPipe, ModifierKeys.Alt, false, false);
            ApplicationShortcuts.Push(() => OnCreatePerimeterFeature.ExecuteIfAble(), Key.OemPipe, ModifierKeys.Alt | ModifierKeys.Control, false, false);

            // The custom feature gets only Alt+OemQuestion. Offset points get only Alt+Control+O.
            ApplicationShortcuts.Push(() => OnCreateCustomFeature.ExecuteIfAble(), Key.OemQuestion, ModifierKeys.Alt, false, false);
            ApplicationShortcuts.Push(() => OnCreateOffsetPoints.ExecuteIfAble(), Key.O, ModifierKeys.Alt | ModifierKeys.Control, false, false);
        }

        /// <summary>
        /// Removes bindings by key, modifiers and the same two flags used in SetupHotkeys. It
        /// touches only ApplicationShortcuts, which is why it can be static.
        /// </summary>
        private static void RemoveHotkeys()
        {
            ApplicationShortcuts.Remove(Key.E, ModifierKeys.Control, false, false);
            ApplicationShortcuts.Remove(Key.H, ModifierKeys.Control, false, false);
            ApplicationShortcuts.Remove(Key.E, ModifierKeys.Control | ModifierKeys.Shift, false, false);
            ApplicationShortcuts.Remove(Key.P, ModifierKeys.Control | ModifierKeys.Shift, false, false);
            ApplicationShortcuts.Remove(Key.OemPeriod, ModifierKeys.Alt, false, false);
            ApplicationShortcuts.Remove(Key.OemPeriod, ModifierKeys.Alt | ModifierKeys.Control, false, false);
            ApplicationShortcuts.Remove(Key.L, ModifierKeys.Alt, false, false);
            ApplicationShortcuts.Remove(Key.L, ModifierKeys.Alt | ModifierKeys.Control, false, false);
            ApplicationShortcuts.Remove(Key.P, ModifierKeys.Alt, false, false);
            ApplicationShortcuts.Remove(Key.P, ModifierKeys.Alt | ModifierKeys.Control, false, false);
            ApplicationShortcuts.Remove(Key.C, ModifierKeys.Alt, false, false);
            ApplicationShortcuts.Remove(Key.C, ModifierKeys.Alt | ModifierKeys.Control, false, false);
            ApplicationShortcuts.Remove(Key.O, ModifierKeys.Alt, false, false);
            ApplicationShortcuts.Remove(Key.O, ModifierKeys.Alt | ModifierKeys.Control, false, false);
            ApplicationShortcuts.Remove(Key.E, ModifierKeys.Alt, false, false);
            ApplicationShortcuts.Remove(Key.E, ModifierKeys.Alt | ModifierKeys.Control, false, false);
            ApplicationShortcuts.Remove(Key.Y, ModifierKeys.Alt, false, false);
            ApplicationShortcuts.Remove(Key.Y, ModifierKeys.Alt | ModifierKeys.Control, false, false);
            ApplicationShortcuts.Remove(Key.S, ModifierKeys.Alt, false, false);
            ApplicationShortcuts.Remove(Key.S, ModifierKeys.Alt | ModifierKeys.Control, false, false);
            ApplicationShortcuts.Remove(Key.V, ModifierKeys.Alt, false, false);
            ApplicationShortcuts.Remove(Key.V, ModifierKeys.Alt | ModifierKeys.Control, false, false);
            ApplicationShortcuts.Remove(Key.T, ModifierKeys.Alt, false, false);
            ApplicationShortcuts.Remove(Key.T, ModifierKeys.Alt | ModifierKeys.Control, false, false);
            ApplicationShortcuts.Remove(Key.U, ModifierKeys.Alt, false, false);
            ApplicationShortcuts.Remove(Key.U, ModifierKeys.Alt | ModifierKeys.Control, false, false);
            ApplicationShortcuts.Remove(Key.A, ModifierKeys.Alt, false, false);
            ApplicationShortcuts.Remove(Key.A, ModifierKeys.Alt | ModifierKeys.Control, false, false);
            ApplicationShortcuts.Remove(Key.B, ModifierKeys.Alt, false, false);
            ApplicationShortcuts.Remove(Key.B, ModifierKeys.Alt | ModifierKeys.Control, false, false);
            ApplicationShortcuts.Remove(Key.G, ModifierKeys.Alt, false, false);
            ApplicationShortcuts.Remove(Key.G, ModifierKeys.Alt | ModifierKeys.Control, false, false);
            ApplicationShortcuts.Remove(Key.K, ModifierKeys.Alt, false, false);
            ApplicationShortcuts.Remove(Key.M, ModifierKeys.Alt, false, false);
            ApplicationShortcuts.Remove(Key.M, ModifierKeys.Alt | ModifierKeys.Control, false, false);
            ApplicationShortcuts.Remove(Key.OemPipe, ModifierKeys.Alt, false, false);
            ApplicationShortcuts.Remove(Key.OemPipe, ModifierKeys.Alt | ModifierKeys.Control, false, false);
            ApplicationShortcuts.Remove(Key.OemQuestion, ModifierKeys.Alt, false, false);
            ApplicationShortcuts.Remove(Key.O, ModifierKeys.Alt | ModifierKeys.Control, false, false);
        }

        /// <summary>
        /// The getter builds a new DelegateCommand each time it is read. An argument that is not a
        /// StripeFilterOption does nothing.
        /// </summary>
        public ICommand SetStripeConfigFromDefault
        {
            get
            {
                return new DelegateCommand<object>(arg =>
                                                   {
                                                       StripeFilterOption option;
                                                       if (arg is StripeFilterOption)
                                                           option = (StripeFilterOption)arg;
                                                       else
                                                           return;

                                                       ICloudOperations.StripeFilterConfiguration sfc;
                                                       // FastAndSmooth, HighDensity and Slow each pick
                                                       // their own configuration from
                                                       // ProviderStubHub.CloudOperations. Every other
                                                       // option value falls to the normal configuration.
                                                       switch (option)
                                                       {
                                                           case StripeFilterOption.FastAndSmooth:
                                                               sfc = ProviderStubHub.CloudOperations.GetFastSmoothedStripeFilterConfiguration();
                                                               break;
                                                           case StripeFilterOption.HighDensity:
                                                               sfc = ProviderStubHub.CloudOperations.GetHighDensityStripeFilterConfiguration();
                                                               break;
                                                           case StripeFilterOption.Slow:
                                                               sfc = ProviderStubHub.CloudOperations.GetSlowAndDetailedStripeFilterConfiguration();
                                                               break;
                                                           default:
                                                               sfc = ProviderStubHub.CloudOperations.GetNormalStripeFilterConfiguration();
                                                               break;
                                                       }

                                                       // All four stripe settings are written before one
                                                       // Save, so the profile is never saved with a mix of
                                                       // old and new values from this preset.
                                                       OverwriteSettingsProfile<ApplicationSettings>.Instance.StripeMaxDeviation = sfc.MaxDeviation;
                                                       OverwriteSettingsProfile<ApplicationSettings>.Instance.StripeMaxPointSpacing = sfc.MaxPointSpacing;
                                                       OverwriteSettingsProfile<ApplicationSettings>.Instance.StripeHoleSize = sfc.HoleSize;
                                                       OverwriteSettingsProfile<ApplicationSettings>.Instance.StripeAngleFilter = sfc.AngleFilter;
                                                       OverwriteSettingsProfile<ApplicationSettings>.Save();

                                                       // The stripe iterators read these settings through
                                                       // their DataSource lambdas, and refreshing lets them
                                                       // show the preset values just written.
                                                       ProcessorRefresh();
                                                   });
            }
        }

        /// <summary>
        /// The getter returns a new command on each read, and an argument that is not a
        /// CloudColoringMode is ignored. Only DefaultColoringMode is refreshed afterward, not the
        /// whole view model.
        /// </summary>
        public ICommand SetCloudColorMode
        {
            get
            {
                return new DelegateCommand<object>(arg =>
                                                   {
                                                       CloudColoringMode option;
                                                       if (arg is CloudColoringMode)
                                                           option = (CloudColoringMode)arg;
                                                       else
                                                           return;

                                                       OverwriteSettingsProfile<ApplicationSettings>.Instance.DefaultCloudColoringMode = option;
                                                       OverwriteSettingsProfile<ApplicationSettings>.Save();

                                                       DefaultColoringMode.ProcessorRefresh();
                                                   });
            }
        }

        /// <summary>
        /// Replaced in OnFacadeDidChange, which also raises PropertyChanged for it. It stays null
        /// until a non-null facade arrives, so the refresh paths use the null-conditional call.
        /// </summary>
        [Refreshable]
        public ManageMeshGeneratorSettingsViewModel MeshGeneratorSettings { get; private set; }

        [Refreshable]
        public BoolValue PreserveRawDataInProjectFile { get; }

        [Refreshable]
        public SelectableValue<CloudColoringMode> DefaultColoringMode { get; }

        [Refreshable] 
        public BoolValue VoxelizeNewClouds { get; }

        [Refreshable] 
        public LengthIterator NewCloudVoxelSize { get; }

        [Refreshable] 
        public BoolValue FilterMeltaRio { get; }

        [Refreshable] 
        public LengthIterator StripeMaxDeviation { get; }
        /// <summary>
        /// The length iterators come from the wrappers built in the constructor, and each wrapper's
        /// CommandWhenChanged saves the profile.
        /// </summary>
        [Refreshable] 
        public LengthIterator StripeMaxPtSpacing { get; set; }

        [Refreshable] 
        public LengthIterator StripeHoleSize { get; set; }

        [Refreshable] 
        public AngleIterator StripeAngleFilter { get; set; }

        //--- Behaviors stuff ------------------
        static bool IsAddToInputModifierPressed()
        {
            // Looks up the keyboard helper from IoC on every call and tests only Shift, which is
            // the modifier that pre-fills input.
            return IoC.GetInstance<IKeyboardHelper>().IsModifierKeyPressed(ModifierKeys.Shift);
        }

        /// <summary>
        /// If Facade is null, the null-conditional gives null, the type test fails and the result
        /// is false, so every creation command is disabled.
        /// </summary>
        bool SpcControlNodeIsActive => Facade?.SPCManager.ActiveNode is SPCControlNode;

        /// <summary>
        /// Tests the current UI context's type; if Facade is null, the result is false.
        /// </summary>
        private bool InCrossSectionView => Facade?.UIContext is CrossSectionCutToyViewModel;

        /// <summary>
        /// The lambda captures behFunc rather than a behavior, so each execution builds a fresh
        /// ConstructionBehavior and runs never share state.
        /// </summary>
        DelegateCommand MakeFeatureCreationCommand(Func<ConstructionBehavior> behFunc, bool allowedInCrossSections)
        {
            return new DelegateCommand(() => CreateConstruction(behFunc, IsAddToInputModifierPressed()), () => CanFeatureBeCreated(allowedInCrossSections));
        }

        /// <summary>
        /// The checks run in order, and any failure disables the command. For example, with an
        /// active SPCControlNode and a license in a cross-section view, the cylinder command
        /// (false) is disabled while the point command (true) stays enabled.
        /// </summary>
        bool CanFeatureBeCreated(bool allowedInCrossSectionViews)
        {
            if (!SpcControlNodeIsActive) return false;
            if (!Inspire.IsLicensed) return false;
            if (!allowedInCrossSectionViews && InCrossSectionView) return false;

            return true;
        }

        /// <summary>
        /// Sets prefilledCubs to null when prefillInput is false. Otherwise it lists the cubbies of
        /// selected view models that descend from Facade.DataNode, which can be an empty but
        /// non-null list. The name is null when the next-name control is disabled.
        /// </summary>
        Cubby GetParentNextFeatureNameAndPrefilledCubbies(bool prefillInput, out string name, out List<Cubby> prefilledCubs)
        {
            prefilledCubs = prefillInput ? Facade.SelectionManager.SelectedCubbyViewModels.Where(cvm => cvm.IsDescendentOf(Facade.DataNode)).Select(cvm => cvm.Cubby).ToList() : null;

            var mm = Facade.ProjectionPlaneSelector.DataContext;
            name = mm.NextFeatureNameControlIsEnabled ? mm.GetNextUniqueFeatureName() : null;

            // When there is a UI context, the parent is the first holder of that context's toy.
            // Otherwise the parent falls back to the first holder of the building's data node.
            var context = Facade.UIContext;
            if (context != null)
                return context.GetToy().GetFirstHolderOfMe();

            return Facade.Building.DataNode.GetFirstHolderOfMe();
        }

        /// <summary>
        /// Takes one of two paths depending on the UI context: a three-step prompt workflow in a
        /// cross-section view, or a direct construction command everywhere else.
        /// </summary>
        private void CreateConstruction(Func<ConstructionBehavior> behFunc, bool placeSelectedInInput)
        {
            ConstructionBehavior beh = behFunc();
            string name;
            List<Cubby> cubs;
            var parent = GetParentNextFeatureNameAndPrefilledCubbies(placeSelectedInInput, out name, out cubs);

            // In the cross-section branch the prefilled cubbies are not passed to any step; the
            // points come from CopyPointsToCloudStep instead.
            if (Facade.UIContext is CrossSectionCutToyViewModel)
            {
                // Overwrites whatever method the behavior factory set, including FitToPoints from
                // the average point command.
                beh.DesiredConstructionMethod = ConstructionMethod.FitToCloud;

                // The holder supplies the behavior to CreateConstructionStep. The later steps read
                // holder.Toy through lambdas, so they see the toy only after the first step has
                // created it.
                ConstructionHolder holder = new ConstructionHolder(() => beh);
                List<IPromptStep> steps = new List<IPromptStep>
                {
                    new CreateConstructionStep(Facade, holder: holder, createPlayToy: true, parent: parent, customName: name),
                    new ShowToyPropertiesStep(Facade, () => holder.Toy.Yield()),
                    new CopyPointsToCloudStep(Facade, PromptingStrings.Select_cloud_points_to_fit)
                    {
                        ParentCubbies = () => holder.Toy.GetInputBucket().GetFirstHolderOfMe().YieldList()
                    },
                };

                var pw = new PromptWorkflow(Facade, steps, () => PropertyStrings.Make_Cloud_from_Cloud_Points);
                Facade.PromptingManager.BeginPrompt(pw);
            }
            else
            {
                // Runs right away with no prompt, passing the behavior, parent, prefilled cubbies
                // (null without Shift) and the custom name.
                new CreateConstructionCommand(Facade, beh, true, parent, cubs, true, name, true, true, true, null).Run();
            }
        }

        /// <summary>
        /// Opens a CreateOffsetPointsViewModel next to a one-step prompt workflow. The window is
        /// shown after the prompt begins, and it is force-closed when the workflow ends however it
        /// ends.
        /// </summary>
        private void CreateOffsetPoints()
        {
            var point = new CreateOffsetPointsViewModel();
            var makeCiStep = new MakeOffsetPointFromSelectionStep(Facade, point);
            var workflow = new PromptWorkflow(Facade, makeCiStep, () => Strings.Make_Offset_Points);
            workflow.DoWhenEnded(() => point.ForceClose());
            Facade.PromptingManager.BeginPrompt(workflow);
            point.ShowAndForget();
        }

        private void CreatePattern(bool placeSelectedInInput)
        {
            string name;
            List<Cubby> cubs;
            var parent = GetParentNextFeatureNameAndPrefilledCubbies(placeSelectedInInput, out name, out cubs);

            // With Shift held, the Data of each selected cubby becomes the pattern's input.
            // Without Shift the command gets null.
            var cmd = new CreatePatternCommand(Facade, cubs?.Select(cub => cub.Data).ToList(), parent)
            {
                CustomName = name
            };

            var holder = new ToyHolder<PatternToy>();
            List<IPromptStep> steps = new List<IPromptStep>
            {
                new AddToyStep<PatternToy>(Facade, () => cmd, holder),
            };

            // The step that fills the input bucket is added only when cubs is null, that is
            // without Shift. Shift with an empty selection gives an empty list, so that step is
            // skipped and the pattern starts with no input.
            if (cubs == null) 
                steps.Add(new AddToPatternInputBucketStep(Facade, () => ((Toy)holder.Toy.GetFeaturesBucket()).YieldList()));

            // LogSingleCommandToScriptRecorder is given the CreatePatternCommand type, which the
            // workflow uses as the one command to record.
            Facade.PromptingManager.BeginPrompt(new PromptWorkflow(Facade, steps, () => CommandStrings.Create_Pattern)
                                                    {LogSingleCommandToScriptRecorder = typeof (CreatePatternCommand)});
        }

        /// <summary>
        /// Unlike CreatePattern, the selection step is always added, so even a pre-filled perimeter
        /// goes through SelectItemsForPerimeterStep.
        /// </summary>
        private void CreatePerimeter(bool placeSelectedInInput)
        {
            string name;
            List<Cubby> cubs;
            var parent = GetParentNextFeatureNameAndPrefilledCubbies(placeSelectedInInput, out name, out cubs); 

            var cmd = new CreatePerimeterFeatureCommand(Facade, cubs?.Select(cub => cub.Data).ToList(), parent);

            var holder = new ToyHolder<PerimeterFeature>();
            List<IPromptStep> steps = new List<IPromptStep>
            {
                new AddToyStep<PerimeterFeature>(Facade, () => cmd, holder),
                new ShowToyPropertiesStep(Facade, () => holder.Toy.Yield()),
                new SelectItemsForPerimeterStep(Facade, () => holder.Toy),
            };

            // LogSingleCommandToScriptRecorder names CreatePerimeterFeatureCommand, the same way
            // CreatePattern does.
            var pw = new PromptWorkflow(Facade, steps, () => CommandStrings.CreatePerimeterFeature)
            {
                LogSingleCommandToScriptRecorder  = typeof(CreatePerimeterFeatureCommand)
            };
            Facade.PromptingManager.BeginPrompt(pw);
        }

        /// <summary>
        /// Runs without a prompt and passes the Cubby list itself, not its Data, so cubs is null
        /// when Shift is not held.
        /// </summary>
        private void CreatePointGroup(bool placeSelectedInInput)
        {
            string name;
            List<Cubby> cubs;
            var parent = GetParentNextFeatureNameAndPrefilledCubbies(placeSelectedInInput, out name, out cubs);

            new CreatePointGroupCommand(Facade, parent, cubs)
            {
                // The command is given the instrument model from
                // Facade.InstManager.PrimaryHudModel as InstrumentWhoseStickyIsAffected.
                InstrumentWhoseStickyIsAffected = Facade.InstManager.PrimaryHudModel,
                Name = name
            }.Run();
        }

        /// <summary>
        /// Runs AddCustomFeatureCommand directly with only the facade: no parent, name or
        /// selection.
        /// </summary>
        void AddCustomFeatureAsync()
        {
            new AddCustomFeatureCommand(Facade).Run();
        }

        /// <summary>
        /// Uses the same rule as GetParentNextFeatureNameAndPrefilledCubbies: the next unique name
        /// when the control is enabled, otherwise null.
        /// </summary>
        private string GetCustomName()
        {
            var mm = Facade.ProjectionPlaneSelector.DataContext;
            return mm.NextFeatureNameControlIsEnabled ? mm.GetNextUniqueFeatureName() : null;
        }

        void CreateCloud()
        {
            // The cloud gets only the optional custom name; no parent or selection is passed to
            // it.
            new CreateCloudCommand(Facade) {CustomName = GetCustomName()}.Run();
        }

        /// <summary>
        /// Shortcuts are removed before the base dispose runs, so no binding remains that calls
        /// into this view model.
        /// </summary>
        protected override void OnDispose()
        {
            RemoveHotkeys();
            MeshGeneratorSettings?.ProcessorRefresh();
            base.OnDispose();
        }

        /// <summary>
        /// Refreshes the base first, then the mesh settings, which may be null until a non-null
        /// facade has arrived.
        /// </summary>
        public override void ProcessorRefresh()
        {
            base.ProcessorRefresh();
            MeshGeneratorSettings?.ProcessorRefresh();
        }
    }
}

/*
 * Builds the property panel for a cloud feature: input buckets, clipping planes, voxel output, and
 * preview-mesh settings, each shown as a display value bound to the underlying feature. Each
 * display value is created on first access and cached in a backing field. Its lambdas read the
 * feature and its preview-mesh settings at the moment they run, so the panel always reflects
 * current state. Edits go through SetPropertyOrFieldCommand objects, and their refresh actions
 * update the affected display values. CommonInit must run after a facade is available, either from
 * the public constructor or from OnFacadeAssigned, because it builds the frozen-display property
 * and the preview-mesh container.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Backplane;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Cloud_Stuff;
using GARSALIA.Data.Metrology.Physical_Toys;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Managers;
using UI.Interfaces.Attributes;
using UI.Interfaces.Prompting;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Commands.Clouds;
using UI.BusinessLogic.Commands.UserActions;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.Prompting;
using UI.Localization;
using UI.BusinessLogic.SettingsProfiles.ViewModels;
using UI.BusinessLogic.ViewModels.Dialogs;
using UI.Interfaces.Settings;

namespace UI.BusinessLogic.ViewModels.Toys;

[Obsolete("Obsolete")]
[Blur("CloudFeatureViewModel", 2)]
public class CloudFeatureViewModel : MeasurementTargetViewModel<CloudFeature>, IRespondToCleaningViewModel
{
    /// <summary>
    /// Wraps a live feature and initialises its display members straight away, because the facade
    /// is supplied here.
    /// </summary>
    public CloudFeatureViewModel(CloudFeature cloudFeature, IFacade facade)
        : base(cloudFeature, facade)
    {
        CommonInit();
    }

    /// <summary>
    /// Rebuilds from saved data without calling CommonInit; the frozen-display property and the
    /// preview-mesh container stay unset until OnFacadeAssigned runs.
    /// </summary>
    protected CloudFeatureViewModel(BlurSerializer s) : base(s)
    {
        // When the saved schema for this type is 1, the stream holds one double that is read and
        // not used, which keeps later reads aligned.
        if (s.GetSavedSchema(typeof(CloudFeatureViewModel)) == 1)
        {
            s.ReadDouble();
        }
    }

    public override void OnFacadeAssigned()
    {
        base.OnFacadeAssigned();
        // Runs after the base setup so that Facade and Toy are usable by the lambdas built in
        // CommonInit.
        CommonInit();
    }

    /// <summary>
    /// Replaces IsFrozenDisplay and PreviewMeshContainer each time it is called, so a second facade
    /// assignment gives fresh instances.
    /// </summary>
    private void CommonInit()
    {
        IsFrozenDisplay = GetFrozenDisplayProperty();

        // The container's expanded state is read from CreatePreviewMesh once, here;
        // IsContentLocked is a lambda, so the lock state is checked every time the container asks.
        PreviewMeshContainer = new SettingsProfileContainerDetailWithCheckBox(() => CreatePreviewMeshDisplay, () => ConfigSettingsVm, SettingsProfileExpanderType.Yellow)
        {
            AlwaysShow = true,
            IsExpanded = Toy.CreatePreviewMesh,
            IsContentLocked = () => Toy.Locked
        };
    }

    public override void OnDeleted()
    {
        base.OnDeleted();
        // Cancels any running meshing work after base deletion handling, so background meshing
        // does not keep working on a deleted feature.
        Toy.CancelLongMeshingOperationIfRunning();
    }

    /// <summary>
    /// Refreshes the point-count display only when the primary HUD's measurement controller is
    /// measuring this exact feature (reference equality). If there is no HUD or no controller,
    /// nothing happens.
    /// </summary>
    public void OnCleaned()
    {
        var controller = Facade.InstManager.PrimaryHudModel?.MeasurementController;
        if (controller != null && ReferenceEquals(controller.MeasurementTarget, Toy))
        {
            controller.UpdateUIForPointCountChange();
        }
    }

    public override string IconResource => "CloudBundleIcon";

    #region Inputs

    [Container(Group.Inputs, Group.None, Order = 75)]
    public ContainerDetail InputsContainer { get; } = new() { IsExpanded = true };


    /// <summary>
    /// Enabled unless the feature is locked and the control node is active at the same time. For
    /// example, if the feature is locked but the control node is inactive, the button is still
    /// enabled.
    /// </summary>
    [Property(Group.None, true, 35, "ButtonNoLabelIgnoreLock")]
    public ButtonValue DeleteRawInputDataDisplay =>
        _deleteRawInputDataDisplay ??= new ButtonValue(() => null, () => PropertyStrings.DeleteRawInputData, DisplayPropertyTooltip.DeleteRawDataTooltip)
        {
            OnUserClicked = () => null,
            EnabledCheck = () => !Toy.Locked || !Facade.SPCManager.ControlNodeIsActive
        };
    private ButtonValue _deleteRawInputDataDisplay;

    [Property(Group.None, true, 35, "ButtonNoLabel")]
    public ButtonValue FinalizeCloudDisplay =>
        _finalizeCloudDisplay ??= new ButtonValue(() => null, () => CommandStrings.FinalizeCloud, DisplayPropertyTooltip.None)
        {
            OnUserClicked = () => null,
            EnabledCheck = () => !Toy.Locked
        };
    private ButtonValue _finalizeCloudDisplay;

    [Property(Group.None, true, 37, "ButtonNoLabelIgnoreLock")]
    public ButtonValue OffloadPassesDisplay =>
        _offloadPassesDisplay ??= new ButtonValue(() => null, () => CommandStrings.Offload_Scan_Passes, DisplayPropertyTooltip.OffloadScanPassesTooltip)
        {
            OnUserClicked = () => null
        };
    private ButtonValue _offloadPassesDisplay;

    [Property(Group.None, false, 50, "ButtonNoLabelIgnoreLock")]
    public ButtonValue DeleteNoiseDisplayDisplay =>
        _deleteNoiseDisplay ??= new ButtonValue(() => null, () => PropertyStrings.DeleteNoise)
        {
            OnUserClicked = () =>
            {
                // The cloud list is copied into a list once, so the dialog works on a fixed set
                // even if the source changes while it is open.
                var clouds = GetCloudsToDeleteFrom().ToList();
                var vm = new DeleteCloudNoiseViewModel(Facade, clouds, Facade.MainGraphicsViewModel.GraphicsPaneViewModel.GraphicsPane);
                vm.ShowAndForget();
                return null;
            },
            EnabledCheck = () => (!Toy.Locked || !Facade.SPCManager.ControlNodeIsActive) && GetCloudsToDeleteFrom().Any()
        };

    private ButtonValue _deleteNoiseDisplay;

    private IEnumerable<Cloud> GetCloudsToDeleteFrom()
    {
        return new List<Cloud>();
    }

    /// <summary>
    /// Built once on first access. It shows the feature's single input bucket as the source list
    /// and passes it through unfiltered.
    /// </summary>
    [Property(Group.Inputs, true, 29, PreferedTemplate = "WrappedPhysicalToyInputsDataTemplateWithoutXYZ")]
    public PromptInputsWrapper InputCloudsWrapper
    {
        get
        {
            if (_inputCloudsWrapper == null)
            {
                Func<IEnumerable<Toy>> getSourceData = () => Toy.GetInputBucket().Yield();
                Func<IEnumerable<Toy>, IEnumerable<Toy>> filterSortSourceData = sourceData => sourceData;

                // The single prompt step adds the chosen clouds or scan passes to the bucket.
                // Because clearExistingSelection is false, the current selection is kept rather
                // than replaced.
                Func<IEnumerable<Toy>, IEnumerable<IPromptStep>> getPromptSteps = sourceData =>
                {
                    var customSteps = new List<IPromptStep>
                    {
                        new AddCloudsAndPassesToInputBucketStep(Facade, () => sourceData.ToList(), clearExistingSelection: false, () => PromptingStrings.SelectCloudsOrScanPassesToAddToThisFeature)
                    };
                    return customSteps;
                };

                Func<string> getAddLabel = () => PropertyStrings.Inputs;
                Func<string> getAddPromptText = () => PromptingStrings.SelectCloudsOrScanPassesToAddToThisFeature;
                // Uses the same lock rule as the delete-raw-data button: adding is blocked only
                // when the feature is locked and the control node is active.
                Func<IEnumerable<Toy>, bool> canAdd = _ => !Toy.Locked || !Facade.SPCManager.ControlNodeIsActive;

                _inputCloudsWrapper = new PromptInputsWrapper(
                Facade,
                getSourceData,
                filterSortSourceData,
                getPromptSteps,
                getAddLabel,
                getAddPromptText,
                canAdd
                );
            }

            return _inputCloudsWrapper;
        }
    }

    private PromptInputsWrapper _inputCloudsWrapper;

    [Property(Group.Inputs, true, 30, "TextReadOnlyLabelLeft")]
    public IntValue InputPointCount =>
        _inputPointCount ??= new IntValue(() => Facade, () => PropertyStrings.InputPointCount, DisplayPropertyTooltip.None, true)
        {
            DataSource = () => Toy.InputPointCount
        };
    private IntValue _inputPointCount;

    #endregion

    #region Clipping Planes

    [Container(Group.ClippingPlanes, Group.None, Order = 100)]
    public ContainerDetail ClippingPlanesContainer { get; } = new() { IsExpanded = true };

    /// <summary>
    /// Shows the clipping-plane bucket and lets the user add planes to it through one prompt step.
    /// Adding is refused while the feature is locked.
    /// </summary>
    [Property(Group.ClippingPlanes, true, 0, PreferedTemplate = "WrappedPhysicalToyInputsDataTemplateWithoutXYZ")]
    public PromptInputsWrapper ClippingPlanes =>
        _clippingPlanes ?? (_clippingPlanes = new PromptInputsWrapper(Facade,
                () => Toy.GetClippingPlaneBucket().Yield(),
                sourceData => sourceData, // No special filtering/sorting needed for first level
                sourceData => new AddPlaneToInputBucketStep(Facade, () => sourceData.ToList()).Yield(),
                () => PropertyStrings.Clipping_Planes,
                () => PromptingStrings.AddPlaneToInputBucketStep_AddPlaneToInputBucketStep_Add_Clipping_Plane,
                _ => !Toy.Locked));

    private PromptInputsWrapper _clippingPlanes;

    [Property(Group.ClippingPlanes, true, 10, "TextEntryLabelLeft")]
    public LengthValue ClippingPlaneOffsetDisplay =>
        _clippingPlaneOffsetDisplay ??= new LengthValue(() => Facade, () => PropertyStrings.Clipping_Plane_Offset)
        {
            DataSource = () => Toy.ClippingPlaneOffset,
            CommandWhenChanged = val => new SetPropertyOrFieldCommand(Facade, Toy.Yield(), "ClippingPlaneOffset", val, Toy.Yield()),
            EnabledCheck = () => !Toy.Locked
        };
    private LengthValue _clippingPlaneOffsetDisplay;

    #endregion

    #region Output

    [Container(Group.Output, Group.None, Order = 100)]
    public ContainerDetail OutputContainer { get; } = new() { IsExpanded = true };

    [Container(Group.MeshSettings, Group.Output, Order = 75)]
    public SettingsProfileContainerDetailWithCheckBox PreviewMeshContainer { get; private set; }

    /// <summary>
    /// Supplies the checkbox for PreviewMeshContainer. Toggling it issues a command that sets
    /// CreatePreviewMesh on the feature.
    /// </summary>
    [Refreshable]
    public BoolValue CreatePreviewMeshDisplay
    {
        get
        {
            if (_createPreviewMeshDisplay == null)
            {
                _createPreviewMeshDisplay = new BoolValue(() => TooltipStrings.CreatePreviewMeshTooltip, DisplayPropertyTooltip.CreatePreviewMesh);
                _createPreviewMeshDisplay.CommandWhenChanged = val => new SetPropertyOrFieldCommand(Facade, Toy, nameof(Toy.CreatePreviewMesh), val, Toy);
                _createPreviewMeshDisplay.DataSource = () => Toy.CreatePreviewMesh;
                _createPreviewMeshDisplay.EnabledCheck = () => !Toy.Locked;
            }

            return _createPreviewMeshDisplay;
        }
    }

    private BoolValue _createPreviewMeshDisplay;

    /// <summary>
    /// Created on first access and bound to the feature's preview-mesh settings object. Refresh and
    /// dispose both touch this property, so either one creates the instance if nothing has used it
    /// yet.
    /// </summary>
    [Refreshable]
    public IManageSettingsProfilesViewModel ConfigSettingsVm => _configSettingsVm ??= new ManageQuickMeshSettingsViewModel(Facade, Toy.PreviewMeshSettings, this);

    private ManageQuickMeshSettingsViewModel _configSettingsVm;

    #region Nestable Settings

    /// <summary>
    /// Wraps a 2 to 10 integer in an IntIterator. The iterator's setter writes straight to the
    /// settings, while ordinary edits go through a command.
    /// </summary>
    [Property(Group.MeshSettings, true, 10, "ToyIntValueSlider")]
    public IIterativeValue InitialStitchOverlap
    {
        get
        {
            if (_initialStitchOverlap == null)
            {
                var initialValue = new IntValue(() => Facade, () => PropertyStrings.InitialStitchingOverlap, DisplayPropertyTooltip.QuickMeshStitchOverlap)
                {
                    MinValue = 2,
                    MaxValue = 10,
                    DataSource = () => Toy.PreviewMeshSettings.InitialStitchingOverlap,
                    CommandWhenChanged = val => new SetPropertyOrFieldCommand(Facade, Toy.PreviewMeshSettings, nameof(Toy.PreviewMeshSettings.InitialStitchingOverlap), val, null)
                    {
                        ExtraRefreshAction = () => _initialStitchOverlap.ProcessorRefresh()
                    }
                };

                _initialStitchOverlap = new IntIterator(() => Facade, initialValue, value => Toy.PreviewMeshSettings.InitialStitchingOverlap = value);
            }

            return _initialStitchOverlap;
        }
    }

    private IntIterator _initialStitchOverlap;

    /// <summary>
    /// Edits send the value currently being built, read from BuildingValue on the field, and then
    /// refresh this display. The same pattern is repeated for the other length settings that
    /// follow.
    /// </summary>
    [Property(Group.MeshSettings, true, 20, "TextEntryLabelLeft")]
    public LengthValue StripeMaxDeviation =>
        _stripeMaxDeviation ??= new LengthValue(() => Facade, () => Strings.StripeMaxDeviation, DisplayPropertyTooltip.StripeMaxDeviation)
        {
            DataSource = () => Toy.PreviewMeshSettings.StripeMaxDeviation,
            OnUserChanged = () => new SetPropertyOrFieldCommand(Facade, Toy.PreviewMeshSettings, nameof(Toy.PreviewMeshSettings.StripeMaxDeviation), _stripeMaxDeviation.BuildingValue, null)
            {
                ExtraRefreshAction = () => _stripeMaxDeviation.ProcessorRefresh()
            },
            EnabledCheck = () => !Toy.Locked,
            MinValue = double.MinValue
        };

    private LengthValue _stripeMaxDeviation;

    [Property(Group.MeshSettings, true, 30, "TextEntryLabelLeft")]
    public LengthValue StripeMaxPointSpacing =>
        _stripeMaxPointSpacing ??= new LengthValue(() => Facade, () => Strings.StripeMaxPtSpacing, DisplayPropertyTooltip.StripeMaxPtSpacing)
        {
            DataSource = () => Toy.PreviewMeshSettings.StripeMaxPointSpacing,
            OnUserChanged = () => new SetPropertyOrFieldCommand(Facade, Toy.PreviewMeshSettings, nameof(Toy.PreviewMeshSettings.StripeMaxPointSpacing), _stripeMaxPointSpacing.BuildingValue, null)
            {
                ExtraRefreshAction = () => _stripeMaxPointSpacing.ProcessorRefresh()
            },
            EnabledCheck = () => !Toy.Locked,
            MinValue = double.MinValue
        };

    private LengthValue _stripeMaxPointSpacing;

    /// <summary>
    /// Shares a composite group with SamplingDensityValue, so the flag and its length appear
    /// together.
    /// </summary>
    [Property(Group.MeshSettings, true, 40, Composite = CompositeGroup.QuickMeshSamplingDensity)]
    public BoolValue SamplingDensity =>
        _samplingDensity ??= new BoolValue(() => PropertyStrings.SamplingDensity, DisplayPropertyTooltip.QuickMeshSamplingDensity)
        {
            OnUserChanged = () => new SetPropertyOrFieldCommand(Facade, Toy.PreviewMeshSettings, nameof(Toy.PreviewMeshSettings.SamplingDensity), _samplingDensity.BuildingValue, null)
            {
                ExtraRefreshAction = () =>
                {
                    _samplingDensity.ProcessorRefresh();
                    // The value display is refreshed as well, because its enabled state depends on
                    // this flag.
                    _samplingDensityValue.ProcessorRefresh();
                }
            },
            DataSource = () => Toy.PreviewMeshSettings.SamplingDensity,
            EnabledCheck = () => !Toy.Locked
        };

    private BoolValue _samplingDensity;

    [Property(Group.MeshSettings, true, 40, Composite = CompositeGroup.QuickMeshSamplingDensity)]
    public LengthValue SamplingDensityValue =>
        _samplingDensityValue ??= new LengthValue(() => Facade, () => PropertyStrings.SamplingDensity, DisplayPropertyTooltip.QuickMeshSamplingDensity)
        {
            DataSource = () => Toy.PreviewMeshSettings.SamplingDensityValue,
            OnUserChanged = () => new SetPropertyOrFieldCommand(Facade, Toy.PreviewMeshSettings, nameof(Toy.PreviewMeshSettings.SamplingDensityValue), _samplingDensityValue.BuildingValue, null)
            {
                ExtraRefreshAction = () => _samplingDensityValue.ProcessorRefresh()
            },
            EnabledCheck = () => !Toy.Locked && Toy.PreviewMeshSettings.SamplingDensity,
            MinValue = double.MinValue
        };

    private LengthValue _samplingDensityValue;

    [Property(Group.MeshSettings, true, 50, "TextEntryLabelLeft")]
    public LengthValue GridSize =>
        _gridSize ??= new LengthValue(() => Facade, () => PropertyStrings.Grid_Size, DisplayPropertyTooltip.QuickMeshGridSize)
        {
            DataSource = () => Toy.PreviewMeshSettings.GridSize,
            OnUserChanged = () => new SetPropertyOrFieldCommand(Facade, Toy.PreviewMeshSettings, nameof(Toy.PreviewMeshSettings.GridSize), _gridSize.BuildingValue, null)
            {
                ExtraRefreshAction = () => _gridSize.ProcessorRefresh()
            },
            EnabledCheck = () => !Toy.Locked,
            MinValue = double.MinValue
        };

    private LengthValue _gridSize;

    [Property(Group.MeshSettings, true, 60, "TextEntryLabelLeft")]
    public LengthValue HoleSize =>
        _holeSize ??= new LengthValue(() => Facade, () => Strings.MinimumHoleSize, DisplayPropertyTooltip.MinimumStripeHoleSize)
        {
            DataSource = () => Toy.PreviewMeshSettings.HoleSize,
            OnUserChanged = () => new SetPropertyOrFieldCommand(Facade, Toy.PreviewMeshSettings, nameof(Toy.PreviewMeshSettings.HoleSize), _holeSize.BuildingValue, null)
            {
                ExtraRefreshAction = () => _holeSize.ProcessorRefresh()
            },
            EnabledCheck = () => !Toy.Locked,
            MinValue = double.MinValue
        };

    private LengthValue _holeSize;

    /// <summary>
    /// The settings store the cosine of the angle, and the display shows degrees. For example, a
    /// stored value of 0.5 gives acos(0.5) = π/3, which displays as 60; entering 60 stores cos(π/3)
    /// = 0.5.
    /// </summary>
    [Property(Group.MeshSettings, true, 70, "TextEntryLabelLeft")]
    public AngleValue GridMaxAngle =>
        _gridMaxAngle ??= new AngleValue(() => Facade, () => Strings.MaxAcceptanceAngle, DisplayPropertyTooltip.StripeFilterAngle)
        {
            DataSource = () => 180.0 / Math.PI * Math.Acos(Toy.PreviewMeshSettings.GridMaxAngle),
            CommandWhenChanged = val =>
            {
                // Converts degrees to radians before taking the cosine. The 0 to 90 range keeps
                // the stored value between 1 and 0.
                var cosVal = Math.Cos(Math.PI / 180.0 * val);
                return new SetPropertyOrFieldCommand(Facade, Toy.PreviewMeshSettings, nameof(Toy.PreviewMeshSettings.GridMaxAngle), cosVal, null)
                {
                    ExtraRefreshAction = () => _gridMaxAngle.ProcessorRefresh()
                };
            },
            EnabledCheck = () => !Toy.Locked,
            MinValue = 0,
            MaxValue = 90
        };

    private AngleValue _gridMaxAngle;

    /// <summary>
    /// Enabled only when the feature reports that the preview mesh can be rebuilt and the feature
    /// is unlocked.
    /// </summary>
    [Property(Group.MeshSettings, false, 80, "ButtonNoLabel")]
    public ButtonValue RebuildQuickMesh =>
        _rebuildQuickMesh ??= new ButtonValue(() => string.Empty, () => PropertyStrings.Rebuild, DisplayPropertyTooltip.QuickMeshRebuild)
        {
            OnUserClicked = () => new RebuildQuickMeshCommand(Facade, Toy),
            EnabledCheck = () => Toy.CanRebuildPreviewMesh && !Toy.Locked
        };

    private ButtonValue _rebuildQuickMesh;

    #endregion

    #endregion

    #region Properties

    [Property(Group.None, true, 5, PreferedTemplate = "BoolEntryLabelLeft")]
    public BoolValue IsFrozenDisplay { get; private set; }

    [Property(Group.Output, true, 9, "BoolEntryLabelLeft")]
    public BoolValue VoxelizeDisplay =>
        _voxelizeDisplay ??= new BoolValue(() => Strings.Voxelize, DisplayPropertyTooltip.Voxelize)
        {
            DataSource = () => Toy.Voxelize,
            CommandWhenChanged = val => null,
            EnabledCheck = () => !Toy.Locked
        };
    private BoolValue _voxelizeDisplay;

    /// <summary>
    /// The label changes with the voxelize flag. When voxelize is on it is just the voxel-size
    /// text; when it is off it becomes "voxel size text (disabled text)".
    /// </summary>
    [Property(Group.Output, true, 10, "TextEntryLabelLeft")]
    public LengthValue VoxelSizeDisplay =>
        _voxelSizeDisplay ??= new LengthValue(() => Facade, () => string.Format(Toy.Voxelize ? "{0}" : "{0} ({1})", PropertyStrings.Voxel_Size, Strings.Disabled), DisplayPropertyTooltip.VoxelSizeTooltip)
        {
            DataSource = () => Toy.VoxelSize,
            CommandWhenChanged = val => null,
            EnabledCheck = () => !Toy.Locked,
            MinValue = 0
        };
    private LengthValue _voxelSizeDisplay;

    /// <summary>
    /// Shows the feature's own measurement count, which is separate from the input point count
    /// shown under Inputs.
    /// </summary>
    [Property(Group.Output, true, 35, "TextReadOnlyLabelLeft")]
    public IntValue CloudPointCount =>
        _cloudPointCount ??= new IntValue(() => Facade, () => PropertyStrings.Point_Count, DisplayPropertyTooltip.None, true)
        {
            DataSource = () => Toy.GetMeasurementCount()
        };
    private IntValue _cloudPointCount;

    #endregion

    /// <summary>
    /// Extends the base menu set with three cloud-specific actions; because it is a HashSet, any
    /// action already present is not added twice.
    /// </summary>
    public override HashSet<Type> GetMenuItems()
    {
        var vms = base.GetMenuItems();

        vms.Add(typeof(FitScanPassesUserAction));
        vms.Add(typeof(RemoveScanPassFitsUserAction));
        vms.Add(typeof(AssociateCloudsWithInstrumentUserAction));

        return vms;
    }

    /// <summary>
    /// Always includes the view model of the output cloud. The quick mesh's view model is added
    /// only while preview-mesh creation is on.
    /// </summary>
    public override HashSet<IToyViewModel> GraphicItemsIAffect(RecursionSafety safety = null)
    {
        var affectedItems = new HashSet<IToyViewModel>
        {
            Facade.ViewModelManager.ViewModelForToy(Toy.GetOutputCloud())
        };

        if (Toy.CreatePreviewMesh)
        {
            affectedItems.Add(Facade.ViewModelManager.ViewModelForToy(Toy.GetQuickMesh()));
        }

        return affectedItems;
    }

    /// <summary>
    /// After the base refresh, also refreshes the settings-profile view model so that its values
    /// follow the feature.
    /// </summary>
    public override void ProcessorRefresh()
    {
        base.ProcessorRefresh();
        ConfigSettingsVm.ProcessorRefresh();
    }

    protected override void OnDispose()
    {
        // Disposes the settings-profile view model before the base disposal runs.
        ConfigSettingsVm.Dispose();
        base.OnDispose();
    }

    /// <summary>
    /// Besides the base renaming and two prescribed-child renames, names the clipping plane after
    /// this feature, but only in one simple case.
    /// </summary>
    public override void OnToyRenamed(List<Toy> runningListOfToysThatWereRenamed)
    {
        base.OnToyRenamed(runningListOfToysThatWereRenamed);
        RenamePrescribedChildIfApplicable(PrescribedChild.SquareHolesByCorners, runningListOfToysThatWereRenamed);
        RenamePrescribedChildIfApplicable(PrescribedChild.AlignmentOffsetFixture, runningListOfToysThatWereRenamed);

        var clippingBucket = Toy.GetClippingPlaneBucket();
        var clippingBucketToys = clippingBucket.GetChildToysAndDrillContainers();
        // The case requires all of the following: the bucket has exactly one child, it resolves to
        // exactly one toy, that toy is a plane-behaviour construction, and the bucket's child is
        // the plane's first holder. Any other arrangement leaves the plane's name alone.
        if (clippingBucket.Children.Count == 1 && clippingBucketToys.Count == 1 && clippingBucketToys.First() is Construction { Behavior: PlaneBehavior } clippingPlane && clippingBucket.Children[0] == clippingPlane.GetFirstHolderOfMe())
        {
            // Waits for the plane to have a view model so that the user-renamed flag can be
            // checked.
            if (Facade.ViewModelManager.WaitForToyToBeWrapped(clippingPlane).NameChangedByUser)
            {
                return; // Don't rename a toy if they have renamed it themselves already
            }

            // For a feature named "Wing", the plane is named the clip-plane text followed by
            // "-Wing". The plane is also added to the running list of renamed toys.
            UpdateToyName(clippingPlane, CommandStrings.Clip_Plane + "-" + Toy.Name, runningListOfToysThatWereRenamed);
        }
    }
}

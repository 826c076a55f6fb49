/*
 * Shows and edits a cloud-to-CAD alignment toy: a CAD or mesh reference input, a measured cloud or
 * mesh input, a guide-point action, fit results and colorization settings for the colored error
 * cloud. The public constructor runs CommonInit at once. A deserialized instance first reads only
 * its colorizer settings, and CommonInit runs later from OnFacadeAssigned, once a facade exists.
 * CommonInit rebuilds the settings bindable, the colorizer settings view model and the containers.
 * ProcessorRefresh keeps ColoredCloudOpen in step with the settings bindable's MakeColoredCloud
 * checkbox.
 */
using GARSALIA.Core;
using System.Linq;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Physical_Toys;
using UI.Interfaces.Prompting;
using UI.Localization;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.Prompting;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Toys.PhysicalToys;
using System.Collections.Generic;
using System;
using UI.BusinessLogic.Bindables;
using UI.Interfaces.Attributes;
using UI.Interfaces.Data;
using UI.Interfaces.PopupViews;

namespace UI.BusinessLogic.ViewModels.Toys.Alignments
{
  /// <summary>
  /// The schema number 2 matches the highest case in the deserializing constructor's switch, so it
  /// must change together with that switch and with Serialize.
  /// </summary>
  [Blur(nameof(CloudToCadAlignmentViewModel), 2)]
  public class CloudToCadAlignmentViewModel : AlignmentToyViewModel, IProvideColorizationSettingsViewModel, IHaveAccessToToyThatCreatesColorizedOutput
  {
    #region Bindables

    [Container(Group.Colorization, Order = 50)]
    public SettingsProfileContainerDetailWithCheckBox ColoredCloudContainer { get; private set; }
    [Container(Group.Inputs, Order = 10)] 
    public ContainerDetail InputsContainer { get; private set; }
    [Container(Group.FitSettings, Order = 30)]
    public ContainerDetail FitSettingsContainer { get; private set; }
    #endregion

    #region Bindables

    /// <summary>
    /// Holds the last MakeColoredCloud display value seen by ProcessorRefresh, so ColoredCloudOpen
    /// is pushed only when the checkbox changes. It starts null, so the first refresh that sees a
    /// value applies it.
    /// </summary>
    private bool? _lastCloudState;
    private FitSummaryAlignmentBindable _fitSummaryBindable;
    private CloudToCadOrMeshSettingsBindable _cloudToCadOrMeshSettingsBindable;
    private AlignmentFitDetailsBindable _fitDetailsBindable;

    /// <summary>
    /// Created on first access and shares FitDetailsBindable. It gets results through a delegate,
    /// so each read sees the current Toy.LastFitResults and not a snapshot.
    /// </summary>
    [Property(Group.Summary, false, 0, "AlignmentFitSummaryTemplate")]
    public FitSummaryAlignmentBindable FitSummaryBindable =>
      _fitSummaryBindable ?? (_fitSummaryBindable = new FitSummaryAlignmentBindable(Facade, Toy, FitDetailsBindable, () => Toy.LastFitResults, IsOutsideTolerance));

    /// <summary>
    /// Stays null until CommonInit runs, and each CommonInit run replaces it.
    /// </summary>
    [Drillable]
    public CloudToCadOrMeshSettingsBindable CloudToCadOrMeshSettingsBindable => _cloudToCadOrMeshSettingsBindable;

    [Refreshable]
    public AlignmentFitDetailsBindable FitDetailsBindable => _fitDetailsBindable ?? (_fitDetailsBindable = new AlignmentFitDetailsBindable(Facade, Toy));

    #endregion

    #region Properties

    /// <summary>
    /// Resolved again on every access; it is null when the toy has no colored cloud.
    /// </summary>
    public CloudViewModel CloudVm => (CloudViewModel)Toy.GetColoredCloud()?.GetViewModel(Facade);

    #endregion;

    #region PromptInputsWrapper CadInput

    private PromptInputsWrapper _cadInput;

    /// <summary>
    /// Has no prompt steps and shows the toy's nominal input bucket. It is enabled only while
    /// prompting is not disabled and none of the source toys is locked.
    /// </summary>
    [Property(Group.Inputs, true, 1000,
      PreferedTemplate = "WrappedPhysicalToyInputsDataTemplateWithoutXYZ", Order = 10)]
    public PromptInputsWrapper CadInput => _cadInput ?? (_cadInput =
      new PromptInputsWrapper(Facade, () => { return Toy.Yield(); },
        sourceData => sourceData.Select(a => ((Alignment)a).GetNominalInputBucket()),
        sourceData => new List<IPromptStep>(),
        () => PropertyStrings.CAD_Mesh, () => PropertyStrings.SetCadForCloudToCadText,
        sourceData => !DisableForPrompt && sourceData.All(t => !t.Locked)));
    #endregion

    #region PromptInputsWrapper MeasuredInput

    private PromptInputsWrapper _measuredInput;

    /// <summary>
    /// Adds one selection step for measured items. The step gets a delegate over sourceData, so it
    /// reads the alignments when it runs and not when the wrapper is built.
    /// </summary>
    [Property(Group.Inputs, true, 1000,
      PreferedTemplate = "WrappedPhysicalToyInputsDataTemplateWithoutXYZ", Order = 10)]
    public PromptInputsWrapper MeasuredInput => _measuredInput ?? (_measuredInput =
      new PromptInputsWrapper(Facade, () => { return Toy.Yield(); },
        sourceData => sourceData.Cast<Alignment>().Select(a => a.GetActualInputBucket()),
        sourceData => new List<IPromptStep>()
        {
          new SelectMeasuredItemsForCadAlignmentStep(Facade, () => sourceData.Cast<Alignment>(), false)
        },
        () => PropertyStrings.Measured_Cloud_Mesh, () => Strings.Add_CloudBundle,
        sourceData => !DisableForPrompt && sourceData.All(t => !t.Locked)));
    #endregion

    #region InstrumentsForScale

    /// <summary>
    /// Overridden only so the attribute can hide the inherited list; the value comes unchanged from
    /// the base.
    /// </summary>
    [Property(Group.None, true, 1000, Hide = true)]
    public override List<IToyViewModel> InstrumentsForScale => base.InstrumentsForScale;

    #endregion

    #region GuidePoints

    private ActionInputsWrapper _guidePoints;

    [Property(Group.Inputs, false, 20, "WrappedPhysicalToyInputsDataTemplateWithoutXYZ")]
    public ActionInputsWrapper GuidePoints
    {
      get
      {
        // Built once. The action gathers CAD and mesh toys from the reference bucket and ordered
        // clouds plus meshes from the actual bucket, and it returns quietly if either list is
        // empty. The last delegate decides whether the action is enabled.
        if (_guidePoints == null)
          _guidePoints = new ActionInputsWrapper(Facade,
            () =>
            {
              var inputBucket = ReferenceInputBucket;

              var dataToys = new List<Toy>(inputBucket.GetChildToysOfTypeAndDrillContainers<CADToy>());
              dataToys.AddRange(inputBucket.GetChildToysOfTypeAndDrillContainers<MeshToy>());

              if (!dataToys.Any())
                return;
              
              var measuredToys = ActualInputBucket.GetSpecificChildToysAndDrillContainersOrdered<Cloud>().Cast<Toy>().ToList();
              measuredToys.AddRange(ActualInputBucket.GetChildToysOfTypeAndDrillContainers<MeshToy>());

              if (!measuredToys.Any())
                return;

              GarsaliaLightVmBase.Injector.GetInstance<ICloudToCADGuidepointViewModel>().Initialize(dataToys, measuredToys, Toy);
            },
            () => { return Toy.Yield(); },
            (sourceData) => { return HelperInputBucket.Yield(); },
            () => PropertyStrings.Guide_Points, (_) =>
            {
              // The enabling check fails fast: both buckets must exist, the reference bucket must
              // hold a CAD or mesh toy, and the actual bucket must hold a cloud or mesh.
              if (ReferenceInputBucket is null || ActualInputBucket is null)
                return false;

              if (!ReferenceInputBucket.GetChildToysOfTypeAndDrillContainers<CADToy>().Any() && 
                  !ReferenceInputBucket.GetChildToysOfTypeAndDrillContainers<MeshToy>().Any())
                return false;

              // Despite its name, cadToys holds the Cloud toys of the actual bucket, and only
              // these are checked against the toy's instruments below.
              var cadToys = ActualInputBucket.GetSpecificChildToysAndDrillContainersOrdered<Cloud>();
              var meshToys = ActualInputBucket.GetChildToysOfTypeAndDrillContainers<MeshToy>();

              if (!cadToys.Any() && !meshToys.Any())
                return false;

              var myInstruments = Toy.GetInstruments()?.ToHashSet();

              if (myInstruments is null)
                return false;

              // Every instrument found under the measured clouds must belong to this toy. For
              // example, clouds measured by instrument A with toy instruments {A, B} pass; a cloud
              // measured by C disables the action.
              if (!cadToys.SelectMany(cloudToy => cloudToy.GetDescendentToysOfType<Instrument>())
                    .ToHashSet().IsSubsetOf(myInstruments)) 
                return false;

              // This reads as (SPC sample context or not locked by user) and not frozen, so a
              // frozen toy stays disabled even inside an SPC sample node.
              return (Toy.GetFirstInstanceOfTypeInPathsToRoot<ContextNode>() is SPCSampleNode || !LockedByUser) && !Toy.IsFrozen;
            });

        return _guidePoints;
      }
    }

    #endregion

    #region Constructors

    public CloudToCadAlignmentViewModel(Alignment toy, IFacade facade) : base(toy, facade)
    {
      CommonInit();
    }

    /// <summary>
    /// Reads only the colorizer settings, in the format its schema number selects: 2 or higher is
    /// the current format, 1 the dynamic format, and anything lower the legacy format. The rest of
    /// the setup waits for OnFacadeAssigned.
    /// </summary>
    protected CloudToCadAlignmentViewModel(BlurSerializer s) : base(s)
    {
      var schema = s.GetSavedSchema<CloudToCadAlignmentViewModel>(this);
      switch (schema)
      {
        case >= 2: _workingColorizerSettings = WorkingColorizerSettings.DeserializationHelper.ConvertFromWorkingColorizerSettings.Deserialize(s);
          break;
        case 1: _workingColorizerSettings = WorkingColorizerSettings.DeserializationHelper.ConvertFromDynamicColorizerSettings.Deserialize(s);
          break;
        default: _workingColorizerSettings = WorkingColorizerSettings.DeserializationHelper.ConvertFromLegacyColorizaterSettings.Deserialize(s);
          break;
      }
    }

    #endregion

    #region Methods Overrides

    public override void OnFacadeAssigned()
    {
      base.OnFacadeAssigned();
      // Deserialized instances reach CommonInit here, once Facade is available.
      CommonInit();
    }

    private void CommonInit()
    {
      // Keeps settings read during deserialization and creates defaults only when there are none.
      _workingColorizerSettings ??= CreateDefaultColorizerSettings();

      // CommonInit can run more than once, from the constructor and from OnFacadeAssigned, so the
      // previous settings view model is disposed before it is replaced.
      _workingColorizerSettingsViewModel?.Dispose();
      _workingColorizerSettingsViewModel = new WorkingColorizerSettingsViewModel(Facade, this, PrescribedChild.ColorMap);

      _cloudToCadOrMeshSettingsBindable = new CloudToCadOrMeshSettingsBindable(Facade, Toy.YieldList());

      // The container reads the bindable and the settings view model through delegates, so it
      // always sees the instances the latest CommonInit created.
      ColoredCloudContainer = new SettingsProfileContainerDetailWithCheckBox(
        () => CloudToCadOrMeshSettingsBindable.MakeColoredCloud,
        () => WorkingColorizerSettingsViewModel.ConfigureProfilesVm,
        SettingsProfileExpanderType.Blue)
      { HeaderString = () => BuildingStrings.Error_Cloud, IsContentLocked = () => Toy.Locked, OnlyShowContentWhenChecked = true };
      
      InputsContainer = new ContainerDetail
      {
        IsExpanded = true,
        IsContentLocked = () => Toy.Locked,
      };

      FitSettingsContainer = new ContainerDetail {IsExpanded = true, IsContentLocked = () => Toy.Locked};
      
    }

    public override void Serialize(BlurSerializer s)
    {
      base.Serialize(s);
      // Written after the base data, the same order in which the deserializing constructor reads
      // it back.
      s.Write(_workingColorizerSettings);
    }

    public override string IconResource => "BestFitCloudToCadIcon";

    public override void OnViewModelCreatedWithinPrompt(bool promptIsActive = true)
    {
      base.OnViewModelCreatedWithinPrompt(promptIsActive);
      // Both input wrappers are refreshed so their enabled state and contents match the newly
      // created toy.
      Facade.RequestRefresh(CadInput); 
      Facade.RequestRefresh(MeasuredInput); 
    }
    
    public override void OnDeleted()
    {
      // Only a details bindable that was actually created is notified, and this happens before the
      // base deletion runs.
      _fitDetailsBindable?.OnDeleted();
      base.OnDeleted();
    }

    /// <summary>
    /// Called by Processor to Refresh the ViewModel
    /// </summary>
    public override void ProcessorRefresh()
    {
      base.ProcessorRefresh();

      RaisePropertyChanged(nameof(CloudVm));
      CloudVm?.ProcessorRefresh();

      // Compares the nullable values, so a change from null to a value also counts; a null display
      // value is stored but leaves ColoredCloudOpen as it was.
      if (_lastCloudState != CloudToCadOrMeshSettingsBindable.MakeColoredCloud.DisplayValue)
      {
        _lastCloudState = CloudToCadOrMeshSettingsBindable.MakeColoredCloud.DisplayValue;
        if (_lastCloudState.HasValue)
          ColoredCloudOpen = _lastCloudState.Value;
      }
    }
    protected override void OnDispose()
    {
      _workingColorizerSettingsViewModel?.Dispose();

      base.OnDispose();
    }
    #endregion

    #region Colorization

    private bool? _coloredCloudOpen;

    private WorkingColorizerSettings _workingColorizerSettings;

    [Property(Group.None, true, 1000, PreferedTemplate = "ColorizerTemplate", Group = Group.Colorization)]
    public IWorkingColorizerSettingsViewModel WorkingColorizerSettingsViewModel => _workingColorizerSettingsViewModel;

    private IWorkingColorizerSettingsViewModel _workingColorizerSettingsViewModel;

    /// <summary>
    /// Returns the same settings for every child; the child argument is not used.
    /// </summary>
    public WorkingColorizerSettings GetColorizerSettings(PrescribedChild child)
    {
      return _workingColorizerSettings;
    }

    public IWorkingColorizerSettingsViewModel GetColorizerSettingsViewModel(PrescribedChild child)
    {
      return WorkingColorizerSettingsViewModel;
    }

    /// <summary>
    /// A null backing value reads as false. The setter raises a change notice only when the value
    /// differs, and a first assignment of false while the backing value is null counts as a change.
    /// </summary>
    public bool ColoredCloudOpen
    {
      get { return _coloredCloudOpen.GetValueOrDefault(); }
      set
      {
        if (_coloredCloudOpen == value) return;
        _coloredCloudOpen = value;
        RaisePropertyChanged(nameof(ColoredCloudOpen));
      }
    }

    #endregion

    #region Needed properties for Tuple-space

    /// <summary>
    /// Each bucket property asks the toy again on every access and is not cached.
    /// </summary>
    public InputBucket ActualInputBucket => Toy.GetActualInputBucket();
    public InputBucket ReferenceInputBucket => Toy.GetNominalInputBucket();

    /// <summary>
    /// Adds a helper bucket when the toy has none, so reading this property, as GuidePoints does,
    /// can change the toy.
    /// </summary>
    public InputBucket HelperInputBucket => Toy.GetHelperInputBucketOrAdd();

    #endregion
  }
}

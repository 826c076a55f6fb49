/*
 * Mirrors one live instrument connection into state the UI can bind to. Packets from the
 * instrument interface go onto a queue whose handler, HandlePackets, sends each one by type to
 * handlers that update status, toasts, scanner mode, tooling, level readouts and the measurement
 * controller. User actions go the other way, either as commands or as direct calls on
 * LiveInstrument. These actions include measuring and cycling targets, tooling and acquisition
 * profiles. Action profiles are reconciled with the last applied presets from settings in
 * WrapInstrumentActions, which runs on connect, on scanner begin and end signals, and when action
 * parameters are saved. The wrapped instrument toy VM can be replaced by a building swap or by
 * JumpToNewInstrument. Lazily built child view models are refreshed, re-localized and disposed as
 * a group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using GARSALIA.Backplane;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.GraphicsPanes;
using GARSALIA.Instruments;
using GARSALIA.Instruments.Interface;
using GARSALIA.Logging;
using Prism.Commands;
using UI.BusinessLogic.Bindables.Instruments;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Commands.Instruments;
using UI.BusinessLogic.Commands.Thing;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Managers;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Toasts;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces;
using UI.Interfaces.Attributes;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.InstrumentInterfaces;
using UI.Interfaces.Managers;
using UI.Injection;
using UI.Localization;
using UI.Settings;
using UI.Settings.Base;
using UI.Settings.SettingsModels;

namespace UI.BusinessLogic.ViewModels;

/// <summary>
/// Implements IRefreshable and ICultureChanged through ProcessorRefresh and OnCultureChanged. Each
/// of those forwards only to the lazily built child view models that exist at that moment, so
/// children that were never created are skipped.
/// </summary>
public class LiveInstrumentViewModel : GarsaliaLightVmBase, IRefreshable, ICultureChanged, ILiveInstrument
{
    /// <summary>
    /// Receives packets through AddToInterfaceQueue and from the instrument interface, which is
    /// handed this queue in the constructor. Batches reach HandlePackets as lists. The field is not
    /// readonly because JumpToNewInstrument disposes it and installs a new queue.
    /// </summary>
    private NQueue<object> _instInterfaceQueue;

    /// <summary>
    /// Records which operating mode the last successful SwitchToScanning or SwitchToProbing call
    /// selected. NoSelection remains until one of them succeeds.
    /// </summary>
    public enum ScanOrProbeOption
    {
        Scan,
        Probe,
        NoSelection
    }
    private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("LiveInstrumentViewModel");

    public ScanOrProbeOption MeasurementMethod { get; set; } = ScanOrProbeOption.NoSelection;

    /// <summary>
    /// Threshold for ProbeRadius used by RadialOffset and PlanarOffset. Below it, both offsets
    /// equal the probe radius. At or above it, and with a current tip, they come from tooling or
    /// from the tip. Example: a ProbeRadius of 0.1 gives 0.1 for both offsets, while 0.249 switches
    /// to the tip or tooling values.
    /// </summary>
    public const double MaxRedProbeRadius = 0.249;
    /// <summary>
    /// Most public members here only delegate to this interface. OnDispose disposes it right after
    /// the queue it was given.
    /// </summary>
    public readonly LiveInstrumentInterface LiveInstrument;
    /// <summary>
    /// Kept so that OnDispose can unregister the culture handler; the programmable button
    /// subscription below is kept for the same reason.
    /// </summary>
    private readonly IDisposable _cultureChangedEventToken;
    private IDisposable _listenChangedToProgrammableButtonSettings;

    /// <summary>
    /// Replaced by OnToyViewModelSwapped and by JumpToNewInstrument. Handlers read it when they
    /// run, so they act on whichever VM is current at that time.
    /// </summary>
    public IInstrumentToyViewModel InstToyVM;
    /// <summary>
    /// Resolves the settings singleton on every read instead of caching it.
    /// </summary>
    public ApplicationSettings AppSettings => OverwriteSettingsProfile<ApplicationSettings>.Instance;

    /// <summary>
    /// FOR DEBUGGING PURPOSES ONLY - DO NOT USE IN PRODUCTION
    /// WAITS FOR THE INSTRUMENT QUEUES TO CATCH UP
    /// </summary>
    public void WaitForInstrumentChanges()
    {
        var next = LiveInstrument?.Connector;
        next?.InstDataQueueIn.WaitForQueueToCatchUp();
        next?.InstrumentChangeQueueOut.WaitForQueueToCatchUp();
        _instInterfaceQueue.WaitForQueueToCatchUp();
    }

    /// <summary>
    /// Taken from the toy VM passed to the constructor and never reassigned. It stays the same
    /// across toy swaps and instrument jumps.
    /// </summary>
    public IFacade Facade { get; }
    public IProjectionPlaneSelector ProjectionPlaneSelector => Facade.ProjectionPlaneSelector;

    public void BeginMeasurementTriggerMode()
    {
        LiveInstrument.BeginMeasurementTriggerMode();
    }
    public void EndMeasurementTriggerMode()
    {
        LiveInstrument.EndMeasurementTriggerMode();
    }

    /// <summary>
    /// For instruments that have distinct operating modes for scanning and probing, this function switches to scanning mode.
    /// </summary>
    /// <returns>Whether or not the switch succeeded.</returns>
    public bool SwitchToScanning()
    {
        // MeasurementMethod changes only when the instrument accepts the switch. A refused switch
        // keeps the previous option and returns false.
        var success = LiveInstrument.SwitchToScanning();
        if (success)
            MeasurementMethod = ScanOrProbeOption.Scan;
        return success;
    }
    
    /// <summary>
    /// For instruments that have distinct operating modes for scanning and probing, this function switches to probing mode.
    /// </summary>
    /// <returns>Whether or not the switch succeeded.</returns>
    public bool SwitchToProbing()
    {
        // Mirrors SwitchToScanning: Probe is recorded only on success.
        var success = LiveInstrument.SwitchToProbing();
        if (success)
            MeasurementMethod = ScanOrProbeOption.Probe;
        return success;
    }

    /// <summary>
    /// The setter stores the value only while this instrument's toy VM is the Facade's primary HUD
    /// model. Otherwise the new view model is dropped, but the change notification is still raised,
    /// so bindings re-read the previous value.
    /// </summary>
    public MeasurementSamplingViewModel MeasurementSampling
    {
        get => _measurementSampling;
        private set
        {
            if (Facade.InstManager.PrimaryHudModel == InstToyVM)
                _measurementSampling = value;
            RaisePropertyChanged(nameof(MeasurementSampling));
        }
    }
    private MeasurementSamplingViewModel _measurementSampling;

    /// <summary>
    /// Created on first read. It receives a delegate instead of the toy itself, so after a toy VM
    /// swap it reads the current InstrumentToy.
    /// </summary>
    public IInstrumentStatus InstrumentStatusBindable =>
        _instrumentStatusBindable ??= new InstrumentStatusBindable(Facade, () => InstrumentToy);
    private InstrumentStatusBindable _instrumentStatusBindable;
    
    /// <summary>
    /// Disposed in OnDispose.
    /// </summary>
    readonly InstrumentUiUpdater _instrumentUiUpdater;

    /// <summary>
    /// Subscribed to Inspire.OnLicenseStateChanged in the constructor. Losing the license
    /// disconnects this instrument through the same command used for an unexpected termination.
    /// Regaining the license does nothing here.
    /// </summary>
    private void InspireOnOnLicenseStateChanged(bool isLicensed)
    {
        if (!isLicensed)
        {
            var disconnectCommand = new DisconnectInstrumentCommand(Facade,
                InstrumentToy.YieldList(), connectionUnexpectedlyTerminated: true);
            disconnectCommand.Run();
        }
    }

    /// <summary>
    /// Raised by the building change handler for every toy VM swap, and only a swap of this
    /// instance's VM is acted on. The new VM is adopted and linked back to this view model; that
    /// cast requires an InstrumentToyViewModel. It takes over primary HUD status if the old VM held
    /// it. It then becomes the measurement placement target on the interface.
    /// </summary>
    void OnToyViewModelSwapped(IToyViewModel oldtoyvm, IToyViewModel newtoyvm)
    {
        // Inst VM's don't care about bldg swaps
        if (oldtoyvm != InstToyVM)
            return;
        InstToyVM = (IInstrumentToyViewModel)newtoyvm;

        ((InstrumentToyViewModel)InstToyVM).LiveInstrumentVM = this;
        if (Facade.InstManager.PrimaryHudModel == oldtoyvm)
            Facade.InstManager.PrimaryHudModel = InstToyVM;

        LiveInstrument?.SetIMeasurementPlacement(InstToyVM.MeasurementController);
    }

	/// <summary>
	/// The queue is created and handed to the interface first, so packets have somewhere to go from
	/// the start. Every subscription made here is undone in OnDispose.
	/// </summary>
	public LiveInstrumentViewModel(LiveInstrumentInterface instInterface, IInstrumentToyViewModel vm)
    {
        _instInterfaceQueue = new NQueue<object>(HandlePackets, "InstrumentInterfaceQueue", ThreadPriority.Normal);
        instInterface.SetInstInterfaceQueue(_instInterfaceQueue);

        LiveInstrument = instInterface;
        // Each dialog request opens an ApplyUIWithOkButtonViewModel without waiting for it to
        // close. The update delegate sends pak.contents, not its actions argument, to
        // UpdateActionProfile. The last delegate calls UpdateApplyUiWithOkButton with closedWithOK
        // set to false. Facade is read when a dialog is built, which is after this constructor has
        // assigned it.
        LiveInstrument.PopDialogForAction = pak =>
        {
            var applyUiWithOKButtonViewModel = new ApplyUIWithOkButtonViewModel(Facade, pak.contents,
                InstrumentToy, actions => UpdateActionProfile(pak.contents),
                () => pak.labelForOKButton, () =>
                {
                    //perform the action prior to sending it to the instrument. The instrument will have no known about changes that are necessary.
                    //updating the instrument action prior to updating the instrument will cause a need to sync when the sync for the actions occurs. 
                    //this will cause the action profiles to have a cloned copy of the instrumentaction object
                    LiveInstrument.UpdateApplyUiWithOkButton(pak.contents, closedWithOK: false);
                });
            applyUiWithOKButtonViewModel.ShowAndForget();
        };

        Facade = vm.Facade;
        InstToyVM = vm;

        // The handler ignores the event payload and refreshes every localized child through
        // OnCultureChanged.
        _cultureChangedEventToken = Globals.CultureChangedEvent.Register(CultureEvents.NormalPriority, _ =>
        {
            OnCultureChanged();
        });
        Inspire.OnLicenseStateChanged += InspireOnOnLicenseStateChanged;
        // Only changes to the ProgrammableButtonSets property pass the filter. Any other change to
        // those settings leaves the instrument's buttons alone.
        _listenChangedToProgrammableButtonSettings = OverwriteSettingsProfile<ProgrammableButtonSettings>.Instance.ObservePropertyChanged()
            .Where(ev => ev.EventArgs.PropertyName == nameof(ProgrammableButtonSettings.ProgrammableButtonSets))
            .Subscribe(ProgrammableButtonsChanged);

        // Built only after Facade and InstToyVM are assigned, because MeasurementController reads
        // InstToyVM.
        _instrumentUiUpdater = new InstrumentUiUpdater(MeasurementController, instInterface);
        // Removed again in OnDispose.
        Facade.BuildingChangeHandler.OnToyViewModelSwapped += OnToyViewModelSwapped;
    }

    /// <summary>
    /// RequestLevelReadoutStart holds this lock while it waits, so a second caller cannot replace
    /// _levelReadoutStarted before the first wait ends. The bubble-level packet handler sets that
    /// event.
    /// </summary>
    private readonly object _levelViewModelStartLock = new();
    private ManualResetEvent _levelReadoutStarted;
    
    // ReSharper disable once UnusedParameter.Local
    private void ProgrammableButtonsChanged(EventPattern<System.ComponentModel.PropertyChangedEventArgs> obj)
    {
        SetProgrammableButtonSetToMatchSettings();
    }
    
    /// <summary>
    /// Pushes saved settings for both the local and the remote programmable button set. Runs on
    /// connect and whenever the saved sets change.
    /// </summary>
    private void SetProgrammableButtonSetToMatchSettings()
    {
        SendButtonsToInstrument(LiveInstrument.ProgrammableButtonSet, LiveInstrument.SetProgrammableButtonSet);
        SendButtonsToInstrument(LiveInstrument.RemoteProgrammableButtonSet, LiveInstrument.SetRemoteProgrammableButtonSet);
    }

    /// <summary>
    /// Looks up the saved set whose name equals the instrument's current set. If none matches,
    /// nothing is sent. If one matches but differs by Equals, it goes through the supplied setter,
    /// so identical sets cause no traffic to the instrument.
    /// </summary>
    private void SendButtonsToInstrument(ProgrammableButtonSet liveInstButtonSet, Action<ProgrammableButtonSet> setButtonSetOnInstrument)
    {
        var settingsButtonSet = OverwriteSettingsProfile<ProgrammableButtonSettings>.Instance.ProgrammableButtonSets.FirstOrDefault(buttonSet => buttonSet.Name == liveInstButtonSet?.Name);
        if (settingsButtonSet == null)
            return;
        if (!settingsButtonSet.Equals(liveInstButtonSet))
            setButtonSetOnInstrument(settingsButtonSet);
    }

    /// <summary>
    /// Null when InstToyVM is null. The casts throw if the VM does not implement
    /// IExposeToy&lt;Toy&gt; or if its toy is not an Instrument.
    /// </summary>
    public Instrument InstrumentToy => (Instrument)((IExposeToy<Toy>)InstToyVM)?.GetToy();

    /// <summary>
    /// Key under which presets are stored and looked up. It is also the identifier passed to
    /// ShouldSkipLocalProfilePersistence.
    /// </summary>
    public string InstrumentAddInIdentifier => InstToyVM?.Toy.InstId;

    public void UpdateActionProfile(InstrumentAction a)
    {
        LiveInstrument.UpdateActionProfile(a);
    }
    public void SetCurrentActionProfile(InstrumentAction a)
    {
        LiveInstrument.SetCurrentActionProfile(a);
    }

    /// <summary>
    /// Saves the action as the last applied preset for this model, then rebuilds every action
    /// wrapper. The saved preset is read back during the rebuild and, where it differs, sent to the
    /// instrument.
    /// </summary>
    public void SetCurrentActionParameters(InstrumentAction a)
    {
        OverwriteSettingsProfile<InstrumentConfigurationProfileSettings>.Instance.AddLastAppliedPresetsForModelID(InstToyVM?.Toy.InstId, a);
        WrapInstrumentActions();
    }

    public bool InstrumentActionButtonPress(InstrumentAction actionIn, out InstrumentAction actionOut)
    {
        return LiveInstrument.InstrumentActionButtonPress(actionIn, out actionOut);
    }

    public UnitsProfile InstUnits => LiveInstrument.InstUnits;

    private bool _primaryHudModel;

    /// <summary>
    /// A flag for this view model alone, separate from Facade.InstManager.PrimaryHudModel. It
    /// decides whether camera idling and camera updates are issued from here.
    /// </summary>
    public bool PrimaryHudModel
    {
        get => _primaryHudModel;
        set
        {
            if (_primaryHudModel == value)
                return;
            _primaryHudModel = value;
            RaisePropertyChanged(nameof(PrimaryHudModel));
        }
    }

    private PowerSourceViewModel _powerSourceViewModel;

    /// <summary>
    /// Each InstPakPowerSourceUpdate packet replaces this with a view model bound to that packet's
    /// power source info.
    /// </summary>
    public PowerSourceViewModel PowerSourceViewModel
    {
        get => _powerSourceViewModel;
        private set
        {
            _powerSourceViewModel = value;
            RaisePropertyChanged(nameof(PowerSourceViewModel));
        }
    }

    /// <summary>
    /// Shown with an empty label. The value is read from the measurement controller. A user toggle
    /// produces a ToggleAutoFeatureJumpCommand instead of writing the value directly.
    /// </summary>
    [Refreshable]
    public BoolValue AutoFeatureJumpEnabled => _autoFeatureJumpEnabled ??= new(() => string.Empty, DisplayPropertyTooltip.None)
    {
        DataSource = () => MeasurementController.AutoFeatureJumpEnabled,
        OnUserChanged = () => new ToggleAutoFeatureJumpCommand(Facade, InstrumentToy),
    };
    private BoolValue _autoFeatureJumpEnabled;

    public IMeasurementController MeasurementController => InstToyVM.MeasurementController;
    public bool HasAddinSettings => LiveInstrument.HasAddinSettings;
    public List<string> AddInSettings => LiveInstrument.AddInSettings;

    /// <summary>
    /// Null until the first InstInterfacePakAddInSettingsChange packet builds it.
    /// RequestLevelReadoutStart needs it to be set.
    /// </summary>
    public List<InstrumentSettingsWrapper> AddInSettingsWrappers => _addInSettingsWrappers;
    private List<InstrumentSettingsWrapper> _addInSettingsWrappers;

    public bool AreProgrammableButtonsActive => LiveInstrument.AreProgrammableButtonsActive;
    private bool _readyToMeasure;
    /// <summary>
    /// Set to true by the Instrument_Ready status and to false when the instrument turns off.
    /// Writing an equal value raises no notification.
    /// </summary>
    public bool ReadyToMeasure
    {
        get => _readyToMeasure;
        set
        {
            if (value == _readyToMeasure)
                return;
            _readyToMeasure = value;
            RaisePropertyChanged(nameof(ReadyToMeasure));
        }
    }

    private bool _performingMeasurement;
    /// <summary>
    /// Unlike the other flags, this setter raises a notification on every write.
    /// DoMeasurementRequest, the OVC scan and several status packets all write it.
    /// </summary>
    public bool PerformingMeasurement
    {
        get => _performingMeasurement;
        private set
        {
            _performingMeasurement = value;
            RaisePropertyChanged(nameof(PerformingMeasurement));
        }
    }
    /// <summary>
    /// A new command is created on each read. Executing it runs DoMeasurementRequest on a
    /// thread-pool task, so the OVC scan's blocking wait does not hold up the caller.
    /// </summary>
    public ICommand PerformMeasurement => new DelegateCommand(() =>
	{
	   Task.Run(async() => DoMeasurementRequest());
    });

    /// <summary>
    /// Two independent paths enable the button. Probe path: the instrument can probe, the mode is
    /// not ColorScan, and it accepts measure and stop commands. Scan path: the instrument can scan,
    /// the mode is ColorScan, the scanner is not Disabled, and it accepts begin and end scan
    /// commands. Example: a scanner in ColorScan with ScannerStatus Disabled stays off even when
    /// probing is available.
    /// </summary>
    public bool MeasureButtonIsEnabled => (HasProbing && MeasureMode != InstrumentMeasurementType.ColorScan /*scanning button*/ && CanAcceptMeasureStopMeasureCommands) ||
                                          (HasScanning && MeasureMode == InstrumentMeasurementType.ColorScan /*scanning button*/ && ScannerStatus != ScanMode.Disabled && CanAcceptBeginEndScanCommands);

    /// <summary>
    /// Toggles a measurement. The current busy flag is captured before it is set, so the instrument
    /// learns whether a measurement was already running. If ToggleMeasurement refuses, the flag is
    /// cleared at once. Otherwise it stays set until a status packet such as MeasurementComplete or
    /// NeedToResetMeasurementCount clears it.
    /// </summary>
    public void DoMeasurementRequest()
    {
        if (!MeasureButtonIsEnabled)
            return;

        // The OVC scanning profile is recognised by its name alone.
        if (LiveInstrument.CurrentProfile?.name == ScanningActionBuilder.ActionName)
        {
            // We ONLY support toggle mode for OVC scanning
            if (PerformingMeasurement)
            {
                // Only cancels. The running scan's finally block clears the busy flag and releases
                // the token source.
                _ovcScanCts?.Cancel();
            }
            else
                ScanPerimetersDefinedByOVC();

            return;
        }

        var processingCurrentlyActive = PerformingMeasurement;

        //kick off the processing for performing a measurement
        PerformingMeasurement = true;

        // Send command to instrument (PerformingMeasurement will be set false ASYNCHRONOUSLY from within ToggleMeasurement)
        if (!LiveInstrument.ToggleMeasurement(processingCurrentlyActive))
            PerformingMeasurement = false;
    }

    /// <summary>
    /// Non-null only while ScanPerimetersDefinedByOVC is running, which is what lets a second
    /// request cancel the scan.
    /// </summary>
    private CancellationTokenSource _ovcScanCts;
    /// <summary>
    /// Starts as Disabled. WrapInstrumentActions later sets Probing or Disabled according to
    /// HasScanning.
    /// </summary>
    private ScanMode _scannerStatus = ScanMode.Disabled;

    /// <summary>
    /// Blocks the calling thread until the OVC scan command completes or is cancelled. The finally
    /// block runs even when the command throws, so PerformingMeasurement is always cleared and the
    /// token source is disposed and dropped.
    /// </summary>
    private void ScanPerimetersDefinedByOVC()
    {
        PerformingMeasurement = true;
        _ovcScanCts = new CancellationTokenSource();
        try
        {
            var ovcScanCommand = new ScanOvcCommand(Facade, InstrumentToy, _ovcScanCts.Token);
            ovcScanCommand.Run().Wait();
        }
        finally
        {
            _ovcScanCts.Dispose();
            _ovcScanCts = null;
            PerformingMeasurement = false;
        }
    }

    /// <summary>
    /// Used for the Turned_Off status. Active scanning drops to Probing, but Disabled stays
    /// Disabled. The camera is idled only when this is the primary HUD model. The probe update at
    /// the end lets the measurement controller react to the new state.
    /// </summary>
    private void SetInstrumentToNotReadyState()
    {
        InstrumentStatusBindable.SetCurrentState(InstrumentState.NotReady); 
        ReadyToMeasure = false;
        WatchWindowManager.SetValid(InstrumentToy, false);
        if (PrimaryHudModel)
            Facade.InstManager.InstrumentCamera.SetIdle();
        if (ScannerStatus == ScanMode.Scanning)
            ScannerStatus = ScanMode.Probing;
        InstToyVM.MeasurementController.OnProbeUpdate();
    }

    /// <summary>
    /// Leaving Scanning always clears IsScanning. After a real change, graphics are refreshed when
    /// a building is loaded, or when the new value is not Scanning in ColorScan mode. Example:
    /// going from Probing to Disabled in Probe mode with no building changes the property without a
    /// graphics update. Entering Scanning with no building only sets IsScanning.
    /// </summary>
    public ScanMode ScannerStatus
    {
        get => _scannerStatus;
        private set
        {
            if (_scannerStatus == ScanMode.Scanning && value != ScanMode.Scanning)
                InstToyVM.IsScanning = false;

            if (_scannerStatus == value)
                return; //nothing to do.... since we are already in the least permissive state we'll ignore the request to go to more permissive states
            _scannerStatus = value;
            RaisePropertyChanged(nameof(ScannerStatus));

            bool updateGraphics = false; // We'll only refresh the graphics if necessary
            if (value == ScanMode.Scanning)
                InstToyVM.IsScanning = true;
            else if (MeasureMode == InstrumentMeasurementType.ColorScan)
                updateGraphics = true;

            if (InstToyVM.Facade.Building != null)
                updateGraphics = true;

            if (updateGraphics)
                InstToyVM.Facade.GraphicsPaneMgr?.UpdateGraphicsForObjects(new[] { InstToyVM }, GraphicsPaneUpdateLevels.UPDATELEVEL_NOT_SPECIFIED);
        }
    }

    private bool _searchingForProbe;

    /// <summary>
    /// Set by the Searching status and cleared by InstPakSearchCompleted.
    /// </summary>
    public bool SearchingForProbe
    {
        get => _searchingForProbe;
        private set
        {
            if (value == _searchingForProbe)
                return;
            _searchingForProbe = value;
            RaisePropertyChanged(nameof(SearchingForProbe));
        }
    }

    /// <summary>
    /// Written by tip changes, scan signals and point-scan signals. MeasureButtonIsEnabled and the
    /// ScannerStatus graphics update read it.
    /// </summary>
    public InstrumentMeasurementType MeasureMode { get; private set; }

    public NTransform ProbingCameraTransform => LiveInstrument.ProbingCameraTransform;

    public NTransform ScanningCameraTransform => LiveInstrument.ScanningCameraTransform;

    /// <summary>
    /// Maps a point from measurement (world) coordinates into the instrument's machine frame.
    /// </summary>
    public NVector3 MapMeasToMach(NVector3 pointInWorld) => InstrumentToy.MapPointToInstrumentCoordinates(pointInWorld);
    
    /// <summary>
    /// Aliases used for the offsets that the ActiveTooling setter passes to the measurement
    /// controller.
    /// </summary>
    public double CurrentRadialOffset => RadialOffset;
    
    public double CurrentPlanarOffset => PlanarOffset; 

    /// <summary>
    /// Hands a packet to the instrument interface. AddToInterfaceQueue, by contrast, puts a packet
    /// straight onto this view model's queue for HandlePackets.
    /// </summary>
    public void EnqueueNewPacket(InstPak packet)
    {
        LiveInstrument.EnqueueNewPacket(packet);
    }

    public void AddToInterfaceQueue(object packet)
    {
        _instInterfaceQueue.Enqueue(packet);
    }

    /// <summary>
    /// False when the instrument reports no target list or an empty one, or when its target type is
    /// in the never-selectable list.
    /// </summary>
    public bool CanSelectTargets
    {
        get
        {
            if ((LiveInstrument.SelectableTgts?.targets?.Count ?? 0) == 0)
                return false;
            if (TargetAttributes.ListOfNeverSelectableTargetTypes.Contains(LiveInstrument.TargetType))
                return false;
            return true;
        }
    }

    /// <summary>
    /// Comparing with true turns a missing target list into false.
    /// </summary>
    public bool AnySelectablesAccomodatingTooling =>
        LiveInstrument.SelectableTgts?.targets?.Any(t => t.targAtt.canAccommodateTooling) == true;

    public bool CanSelectAcqProfile => LiveInstrument.CanSelectAcqProfile;

    public bool AcquisitionSettingsDialogIsOpen
    {
        get;
        set;
    }

    /// <summary>
    /// The dialog view model is kept in _addToolingVm while it is open, so refresh, culture changes
    /// and OnDispose can reach it. The field is cleared once Show completes.
    /// </summary>
    public ICommand ShowToolingManager => new DelegateCommand(async () =>
    {
        _addToolingVm = new AddToolingViewModel(Facade);
        await _addToolingVm.Show();
        _addToolingVm = null;
    });

    /// <summary>
    /// Builds a new list from the tooling manager on each read, keeping only
    /// ToolingDefinitionBindable entries.
    /// </summary>
    public IList<ToolingDefinitionBindable> DefinedTooling => Facade.InstManager.ToolingManager.DefinedTooling.OfType<ToolingDefinitionBindable>().ToList();

    /// <summary>
    /// Finds the bindable whose definition is the active tooling. None-type definitions never
    /// match, so no active tooling, or a None tooling, gives null.
    /// </summary>
    public ToolingDefinitionBindable CurrentTooling => DefinedTooling.FirstOrDefault(t => t.ToolingDefinition.ToolingDefinitionType is not NoneToolingType && t.ToolingDefinition == ActiveTooling);

    /// <summary>
    /// The setter has no equality check, so every assignment, including null, pushes recomputed
    /// planar and radial offsets to the measurement controller. ProcessorRefresh assigns null when
    /// the tooling is no longer usable.
    /// </summary>
    public ToolingDefinition ActiveTooling {
        get => _activeTooling;
        private set
        {
            _activeTooling = value;
            InstToyVM.MeasurementController.OnOffsetsChanged(CurrentPlanarOffset, CurrentRadialOffset);
        }
    }

    public void SetActiveTooling(ToolingDefinition tooling)
    {
        ActiveTooling = tooling;
    }

    private ToolingDefinition _activeTooling;

    public bool SendLastUpdateAsMeasurement()
    {
        return LiveInstrument.SendLastUpdateAsMeasurement();
    }

    public bool OnProbeUpdateProcessingCompleted()
    {
        return LiveInstrument.OnProbeUpdateProcessingCompleted();
    }

    public double ProbeRadius => LiveInstrument.ConvertedProbeRadius;

    /// <summary>
    /// Matches the instrument's selected target to a wrapped target by name. Null while the wrapper
    /// list has not been built.
    /// </summary>
    [Refreshable]
    public SelectableTargetViewModel CurrentTip
    {
        get
        {
            if (SelectableTargetsViewModels == null)
                return null;
            var currentTargetName = LiveInstrument.CurrentSelectedTarget?.name;
            return SelectableTargetsViewModels.FirstOrDefault(s => s.SelectableTarget.name == currentTargetName);
        }
    }

    public targetType TargetType => LiveInstrument.TargetType;

    public bool CanGoToHome => LiveInstrument.CanGoToHome;

    public bool CanDriveToPoint => LiveInstrument.CanDriveToPoint;

    public bool HasScannerSwitch => LiveInstrument.HasScannerSwitch;


    public bool CanAcceptBeginEndScanCommands => LiveInstrument.CanAcceptBeginEndScanCommands;
    public bool CanAcceptMeasureStopMeasureCommands => LiveInstrument.CanAcceptMeasureStopMeasureCommands;

    public bool CanAcceptReinitializeCommand => InstToyVM?.ConnectionAttributes?.CanAcceptReinitializeCommand == true;

    public bool ScanningIsActive => ScannerStatus == ScanMode.Scanning;

    public bool ScanningIsInActive => !ScanningIsActive && !MeasurementController.AutoMeasurementTargetEnabled;

    /// <summary>
    /// An instrument counts as scan-capable exactly when it exposes a scan filter profile.
    /// </summary>
    public bool HasScanning => LiveInstrument.ScanFilterProfile != null;

    public bool HasProbing => LiveInstrument.HasProbing;

    /// <summary>
    /// The label is the translated power lock name, or empty when the instrument has no power lock;
    /// the toggle is shown and enabled only when it has one. A user change runs
    /// TogglePowerLockCommand with the displayed building value.
    /// </summary>
    public BoolValue PowerLock => _powerLock ??= new(() => LiveInstrument.HasPowerLock ? LiveInstrument.PowerLockName.Translate() : string.Empty,
        DisplayPropertyTooltip.None)
    {
        DataSource = () => LiveInstrument.PowerLockEnabled,
        OnUserChanged = () => new TogglePowerLockCommand(Facade, InstrumentToy, PowerLock.BuildingValue),
        VisibilityCheck = () => LiveInstrument.HasPowerLock,
        EnabledCheck = () => LiveInstrument.HasPowerLock,
    };
    private BoolValue _powerLock;

    [Refreshable]
    public LevelCompensatorBindable LevelCompensatorBindable => _levelCompensatorBindable ??= new LevelCompensatorBindable(Facade, InstrumentToy);
    private LevelCompensatorBindable _levelCompensatorBindable;

    /// <summary>
    /// Created on first read. Weather packets refresh it through ProcessorRefresh.
    /// </summary>
    public WeatherDataViewModel WeatherDataViewModel => _weatherDataViewModel ??= new WeatherDataViewModel(Facade, this);
    private WeatherDataViewModel _weatherDataViewModel;

    public int BatteryStateOfCharge => LiveInstrument.BatteryStateOfCharge;

    public bool IsBatteryCharging => LiveInstrument.IsBatteryCharging;

    public bool ShowBatteryIcon => LiveInstrument.ShowVMBatteryIcon;

    /// <summary>
    /// The radial offset in building units. It uses the tooling or tip only when ProbeRadius is at
    /// or above MaxRedProbeRadius and a tip is selected. In that case, active tooling supplies its
    /// offset unconverted; without tooling, the tip's radialOffset is converted from instrument to
    /// building length units. Without a building converter the result stays 0. In every other case
    /// the probe radius is returned. Example: ProbeRadius 0.3 with a tip, no tooling and a
    /// converter gives the converted tip offset; ProbeRadius 0.2 gives 0.2.
    /// </summary>
    public double RadialOffset
    {
        get
        {
            var offset = 0d;
            if (ProbeRadius >= MaxRedProbeRadius && CurrentTip != null)
            {
                var converter = Facade?.Building?.Converter;
                if (converter != null)
                {
                    if (CurrentTooling != null)
                        offset = CurrentTooling.ToolingDefinition.RadialOffset;
                    else
                        offset = UnitOfLength.Convert(CurrentTip.SelectableTarget.radialOffset,
                            InstUnits.LengthUnits, converter.BuildingUnits.LengthUnits);
                }
            }
            else
                offset = ProbeRadius;

            return offset;
        }
    }

    /// <summary>
    /// Same selection rules as RadialOffset, applied to the planar offset of the tooling or tip.
    /// </summary>
    public double PlanarOffset
    {
        get
        {
            var offset = 0d;

            if (ProbeRadius >= MaxRedProbeRadius && CurrentTip != null)
            {
                var converter = Facade?.Building?.Converter;
                if (converter != null)
                {
                    if (CurrentTooling != null)
                        offset = CurrentTooling.ToolingDefinition.PlanarOffset;
                    else
                        offset = UnitOfLength.Convert(CurrentTip.SelectableTarget.planarOffset,
                            InstUnits.LengthUnits, converter.BuildingUnits.LengthUnits);
                }
            } else
                offset = ProbeRadius;

            return offset;
        }
    }

    public bool CancelDriveToPoint()
    {
        return LiveInstrument.CancelDriveToPoint();
    }

    public bool CancelSearchForTarget()
    {
        return LiveInstrument.CancelSearchForTarget();
    }

    public bool CancelWaitingForTarget()
    {
        return LiveInstrument.CancelWaitingForTarget();
    }

    public void SendInstrumentToHomePosition()
    {
        LiveInstrument.SendInstrumentToHomePosition();
    }

    /// <summary>
    /// Only forgets the level view model here, so the next bubble-level packet creates a fresh one.
    /// </summary>
    public void LevelViewWasClosed()
    {
        LiveInstrument.LevelViewWasClosed();
        _levelViewModel = null;
    }

    /// <summary>
    /// Moves to the next acquisition profile, wrapping at the end, and applies it through a
    /// command. Requires profile selection to be allowed and at least two profiles. Example: with
    /// three profiles and the current one at index 2, it moves to index 0. A current profile
    /// missing from the list gives IndexOf -1, which selects index 0.
    /// </summary>
    public void CycleAcquisitionProfiles()
    {
        if (!CanSelectAcqProfile || MyAcqProfiles.Count <= 1)
            return;
        var index = MyAcqProfiles.IndexOf(CurrentProfile);
        index++;
        if (index > (MyAcqProfiles.Count - 1))
            index = 0;

        var command = new SetAquisitionProfileCommand(Facade, InstrumentToy,
            MyAcqProfiles[index]);
        command.Run();
    }

    /// <summary>
    /// The same wrap-around step over selectable targets. Nothing happens without a current tip or
    /// with fewer than two targets. The new target is applied through SetSelectableTargetCommand
    /// rather than set directly.
    /// </summary>
    public void CycleTargets()
    {
        if (SelectableTargetsViewModels == null ||
            SelectableTargetsViewModels.Count <= 1 ||
            CurrentTip == null)
            return;

        var index = SelectableTargetsViewModels.IndexOf(CurrentTip);
        index++;
        if (index > (SelectableTargetsViewModels.Count - 1))
            index = 0;

        var command = new SetSelectableTargetCommand(Facade, InstrumentToy,
            SelectableTargetsViewModels[index].SelectableTarget);
        command.Run();
    }

    /// <summary>
    /// Cycles through enabled tooling that is usable for this instrument and applies it through
    /// SetToolingCommand. With no current tooling, the search starts at the first tool, so the
    /// second one is chosen. Example: with tools A, B and C and C current, IndexOf gives 2,
    /// ElementAtOrDefault(3) is null, and A is chosen.
    /// </summary>
    public void CycleTooling()
    {
        if (CurrentTip == null)
            return;

        var tools = DefinedTooling.Where(t => t.Enabled)
            .Select(t => t.ToolingDefinition)
            .Where(t => ToolingDefinitionBindable.CheckIfToolingUsable(this, t))
            .ToList();
        if (tools.Count < 2)
            return;

        var currentTooling = CurrentTooling?.ToolingDefinition ?? tools.First();
        var n = tools.IndexOf(currentTooling);
        currentTooling = tools.ElementAtOrDefault(++n);
        if (currentTooling == null)
            currentTooling = tools.First();
        var command = new SetToolingCommand(Facade, InstrumentToy,
            currentTooling);
        command.Run();
    }
    
    public bool PrepareInstrumentForDrivenMeasurement()
    {
        return LiveInstrument.PrepareInstrumentForDrivenMeasurement();
    }

    public void ShowSettings(string setting, out InstrumentAction act)
    {
        LiveInstrument.ShowSettings(setting, out act);
    }

    public void RequestModelUpdate()
    {
        LiveInstrument.RequestModelUpdate();
    }

    public void RequestPositionUpdate()
    {
        LiveInstrument.RequestPositionUpdate();
    }

    /// <summary>
    /// Wrappers built by the Setup methods for each action. A Setup method leaves its wrapper null
    /// when the instrument lacks that action.
    /// </summary>
    public InstrumentActionViewModel TargSearchProfileBind { get; private set; }
    public InstrumentActionViewModel DriveToPointProfileBind { get; private set; }
    public InstrumentActionViewModel MeasureLevelProfileBind { get; private set; }
    public InstrumentActionViewModel ScanFilterProfileBind { get; private set; }

    /// <summary>
    /// Each click rebuilds the target search wrapper from the current profile before showing it, so
    /// the dialog starts from the profile as it is now. The delegate returns null after doing the
    /// work. Visible only when the instrument can search for a probe.
    /// </summary>
    [Refreshable]
    public ButtonValue ShowTargetSearchParameters => _showTargetSearchParameters ??= new(
        () => PropertyStrings.TSP,() => PropertyStrings.TSP,DisplayPropertyTooltip.None,HorizontalAlignment.Center)
    {
        OnUserClicked = () =>
        {
            TargSearchProfileBind = CreateInstrumentActionBindable(LiveInstrument.TargetSearchProfile, SetupTargetSearchProfile);
            TargSearchProfileBind.ShowAndForget();
            return null;
        },
        VisibilityCheck = () => LiveInstrument.CanSearchForProbe,
    };
    private ButtonValue _showTargetSearchParameters;

    /// <summary>
    /// Same pattern as the target search button, applied to the drive-to-point profile.
    /// </summary>
    [Refreshable]
    public ButtonValue ShowDriveToPointParameters => _showDriveToPointParameters ??= new(
        () => PropertyStrings.DP, () => PropertyStrings.DP,DisplayPropertyTooltip.None,HorizontalAlignment.Center)
    {
        OnUserClicked = () =>
        {
            DriveToPointProfileBind = CreateInstrumentActionBindable(LiveInstrument.DriveToPointProfile, SetupDriveToPointProfile);
            DriveToPointProfileBind.ShowAndForget();
            return null;
        },
        VisibilityCheck = () => LiveInstrument.CanDriveToPoint,
    };
    private ButtonValue _showDriveToPointParameters;

    /// <summary>
    /// Starts a level measurement on the instrument directly. Visible only when the instrument can
    /// measure level.
    /// </summary>
    [Refreshable]
    public ButtonValue MeasureLevel => _measureLevel ??= new(
        () => PropertyStrings.Level, () => PropertyStrings.Level,DisplayPropertyTooltip.None,HorizontalAlignment.Center)
    {
        OnUserClicked = () =>
        {
            LiveInstrument.MeasureLevel();
            return null;
        },
        VisibilityCheck = () => LiveInstrument.CanMeasureLevel,
    };
    private ButtonValue _measureLevel;

    /// <summary>
    /// Visibility follows the connection attributes of the current toy VM.
    /// </summary>
    [Refreshable]
    public ButtonValue Reinitialize => _reinitialize ??= new(
        () => PropertyStrings.Re_Initialize, () => PropertyStrings.Re_Initialize,DisplayPropertyTooltip.None,HorizontalAlignment.Center)
    {
        OnUserClicked = () =>
        {
            LiveInstrument.Reinitialize();
            return null;
        },
        VisibilityCheck = () => InstToyVM.ConnectionAttributes.CanAcceptReinitializeCommand,
    };
    private ButtonValue _reinitialize;

    /// <summary>
    /// Opens the instrument's video drive. Visible only with video support.
    /// </summary>
    [Refreshable]
    public ButtonValue ShowVideoDrive => _showVideoDrive ??= new(
        () => PropertyStrings.Video_Drive,() => PropertyStrings.Video_Drive,DisplayPropertyTooltip.None, HorizontalAlignment.Center)
    {
        OnUserClicked = () =>
        {
            LiveInstrument.ShowVideoDrive();
            return null;
        },
        VisibilityCheck = () => LiveInstrument.HasVideoSupport,
    };
    private ButtonValue _showVideoDrive;

    /// <summary>
    /// Returns a new editor on every read, or null when the instrument has no programmable button
    /// set. Edits are saved to settings only. The instrument receives them through
    /// SetProgrammableButtonSetToMatchSettings, which runs on a ProgrammableButtonSets change and
    /// on connect.
    /// </summary>
    public EditProgrammableButtonSetViewModel EditProgrammableButtonsViewModel
    {
        get
        {
            if (LiveInstrument.ProgrammableButtonSet == null)
                return null;

            return new EditProgrammableButtonSetViewModel(LiveInstrument.ProgrammableButtonSet,
                                                          InstToyVM.Name.BindableText,
                                                          SaveProgrammableButtonSet,
                                                          GetPlayToys());
        }
    }

    /// <summary>
    /// Same as the local editor but for the remote set, titled with the instrument name through the
    /// remote format string.
    /// </summary>
    public EditProgrammableButtonSetViewModel EditRemoteProgrammableButtonsViewModel
    {
        get
        {
            if (LiveInstrument.RemoteProgrammableButtonSet == null)
                return null;

            return new EditProgrammableButtonSetViewModel(LiveInstrument.RemoteProgrammableButtonSet,
                                                          string.Format(PropertyStrings.EditRemoteProgrammableButtonsViewModel__0__Remote, InstToyVM.Name.BindableText),
                                                          SaveProgrammableButtonSet,
                                                          GetPlayToys());
        }
    }

    private void SaveProgrammableButtonSet(ProgrammableButtonSet programmableButtonSet)
    {
        OverwriteSettingsProfile<ProgrammableButtonSettings>.Instance.SetProgrammableButtonSet(programmableButtonSet);
    }

    /// <summary>
    /// Built once, on the first read while the instrument has a target list, and later reads return
    /// the cached list. Each wrapper resolves its target by name whenever asked, so it sees the
    /// instrument's current object. Each also gets a check that is true for the four probe target
    /// types.
    /// </summary>
    public List<SelectableTargetViewModel> SelectableTargetsViewModels
    {
        get
        {
            if (_selectableTargetVms == null &&
                LiveInstrument.SelectableTgts != null)
            {
                _selectableTargetVms = new List<SelectableTargetViewModel>();
                foreach (var st in LiveInstrument.SelectableTgts.targets)
                {
                    var targetName = st.name;
                    var tgtType = st.targAtt?.targType;
                    var vm = new SelectableTargetViewModel(Facade, this, () =>
                    {
                        // The lookup uses the name captured when the wrapper was built. For
                        // combined scanning-and-probe targets, the block below overwrites both
                        // offsets of the live target object with the probe radius each time the
                        // wrapper resolves it.
                        var result = LiveInstrument.SelectableTgts.targets.FirstOrDefault(t => t.name == targetName);
                        // when switching from fixed tip to scanning and back, keep the scanning radial offset equal to the probing tip radius.
                        if (tgtType == targetType.scanningAndStandardProbe || tgtType == targetType.scanningAndFixedProbe)
                            result.radialOffset = result.planarOffset = LiveInstrument.ProbeRadius;

                        return result;
                    },
                        () => TargetType == targetType.standardProbe
                        || TargetType == targetType.fixedProbe
                        || TargetType == targetType.scanningAndStandardProbe
                        || TargetType == targetType.scanningAndFixedProbe);
                    _selectableTargetVms.Add(vm);
                }
                // Raised from inside the getter, and only when the list is first built.
                RaisePropertyChanged(nameof(SelectableTargetsViewModels));
            }

            return _selectableTargetVms;
        }
    }

    private List<SelectableTargetViewModel> _selectableTargetVms;
    /// <summary>
    /// Created by the first SetupProbingProfiles call and refilled in place afterwards. Null until
    /// then.
    /// </summary>
    public SafeObservableCollection<InstrumentActionViewModel> MyAcqProfiles { get; private set; }

    [Refreshable]
    public AddToolingViewModel ToolingViewModel => _addToolingVm;
    private AddToolingViewModel _addToolingVm;

    public LevelViewModel LevelViewModel => _levelViewModel;
    private LevelViewModel _levelViewModel;
    /// <summary>
    /// Captured from the interface on the first bubble-level packet and reused for every later
    /// level view model.
    /// </summary>
    private InstPakPopBubbleLevelUI _levelInitializationInfo;

    /// <summary>
    /// Starts the level readout through the add-in setting found by its translated name. Throws
    /// InvalidOperationException when the instrument offers no such setting. It then waits, with no
    /// timeout, until HandlePackets handles InstPakPopBubbleLevelUI and sets the event, and
    /// disposes the event afterwards.
    /// </summary>
    public void RequestLevelReadoutStart()
    {
        lock (_levelViewModelStartLock)
        {
            var startReadoutSetting = AddInSettingsWrappers.FirstOrDefault(s => s.Name == "Start Level Readout".Translate());
            if (startReadoutSetting == null)
                throw new InvalidOperationException(Strings.Not_Supported.Translate());
            _levelReadoutStarted = new ManualResetEvent(false);
            startReadoutSetting.SetSetting.Execute(null);
            _levelReadoutStarted.WaitOne();
            _levelReadoutStarted.Dispose();
            _levelReadoutStarted = null;
        }
    }

    /// <summary>
    /// Disposes the level view model but leaves the field set. LevelViewWasClosed is what clears
    /// it.
    /// </summary>
    public void RequestLevelReadoutClose()
    {
        LevelViewModel?.Dispose();
    }

    /// <summary>
    /// The getter finds the wrapped profile that matches the instrument's current profile using
    /// NameActionTypeComparer instead of reference equality, because wrappers may hold copies. The
    /// setter ignores null, sends the action to the instrument and notifies. It does not change the
    /// wrapper list.
    /// </summary>
    public InstrumentActionViewModel CurrentProfile
    {
        get => MyAcqProfiles?.FirstOrDefault(t =>
            InstrumentAction.NameActionTypeComparer.Equals(t.InstrumentAction,
                LiveInstrument.CurrentProfile));
        set
        {
            if (value == null)
                return;
            LiveInstrument.SetCurrentActionProfile(value.InstrumentAction);
            RaisePropertyChanged(nameof(CurrentProfile));
        }
    }

    /// <summary>
    /// Rebuilds every action wrapper from the instrument's profiles and saved presets. Each wrapper
    /// field is nulled before its Setup call, because Setup assigns only when the instrument has
    /// that profile. The last line resets ScannerStatus, so a rebuild during active scanning leaves
    /// it at Probing, or at Disabled without a scan filter profile.
    /// </summary>
    public void WrapInstrumentActions()
    {
        SetupProbingProfiles();
        TargSearchProfileBind = null;
        SetupTargetSearchProfile();
        DriveToPointProfileBind = null;
        SetupDriveToPointProfile();
        MeasureLevelProfileBind = null;
        SetupMeasureLevelProfile();
        ScanFilterProfileBind = null;
        SetupScanFilterProfile();
        ScannerStatus = HasScanning ? ScanMode.Probing : ScanMode.Disabled;
    }

    /// <summary>
    /// Reconciles the probing profiles with saved presets and rebuilds MyAcqProfiles. The optional
    /// action comes from a wrapper's update callback and takes priority over the saved preset for
    /// its action type. Parameters that differ are sent to the instrument. When a profile's source
    /// object is replaced, the instrument's current profile is repointed to the replacement.
    /// Finally the rebuilt list is synced back to the instrument.
    /// </summary>
    private void SetupProbingProfiles(InstrumentAction instrumentAction = null)
    {
        var rebuiltProfiles = new List<InstrumentAction>();
        if (LiveInstrument.CurrentProbingProfiles != null)
        {
            foreach (var profile in LiveInstrument.CurrentProbingProfiles?.acs)
            {
                // Profiles of these types are not read from saved presets here. The incoming
                // action replaces one only when its action type matches.
                if (InstrumentAction.ShouldSkipLocalProfilePersistence(InstrumentAddInIdentifier, profile.actionType))
                {
                    if (instrumentAction?.actionType == profile.actionType)
                    {
                        UpdateActionProfile(instrumentAction);
                        rebuiltProfiles.Add(instrumentAction);

                        if (profile == LiveInstrument.CurrentProfile)
                            LiveInstrument.CurrentProfile = instrumentAction;
                    }
                    else
                        rebuiltProfiles.Add(profile);
                    continue;
                }

                // Example: an edited action of type X replaces the profile of type X, while every
                // other profile takes the first saved preset of its own type, if one exists.
                var lastSavedParameters = instrumentAction?.actionType == profile.actionType
                    ? instrumentAction
                    : OverwriteSettingsProfile<InstrumentConfigurationProfileSettings>.Instance
                        .GetLastAppliedPresetsForModelID(InstrumentAddInIdentifier, profile)
                        .FirstOrDefault(p => p.actionType == profile.actionType);
                if (lastSavedParameters != null)
                {
                    var parameters = lastSavedParameters;
                    if (!parameters.Equals(profile))
                    {
                        UpdateActionProfile(parameters);
                    }
                    rebuiltProfiles.Add(parameters);

                    // The current profile is repointed only when the replacement differs, so an
                    // identical preset keeps the instrument's own object.
                    if (profile == LiveInstrument.CurrentProfile && !parameters.Equals(profile))
                        LiveInstrument.CurrentProfile = parameters;
                }
                else
                    rebuiltProfiles.Add(profile);
            }
        }

        // The bindables are created lazily. Clear followed by AddRange enumerates them here, after
        // rebuiltProfiles is final.
        var bindables = rebuiltProfiles.Select(p => CreateInstrumentActionBindable(p, SetupProbingProfiles));

        // The first call creates the collection. Later calls refill the same instance, so bound
        // views keep their reference.
        if (MyAcqProfiles == null)
            MyAcqProfiles = new SafeObservableCollection<InstrumentActionViewModel>(bindables) { NeverOnUiThread = false };
        else
        {
            MyAcqProfiles.Clear();
            MyAcqProfiles.AddRange(bindables); //special case to add bindables to the processor refresh lists that VisibilityCheck uses
        }

        // Runs after the list is refilled, so bindings re-read CurrentProfile against the new
        // wrappers.
        SyncCurrentProfile();
        RaisePropertyChanged(nameof(MyAcqProfiles));
        LiveInstrument.SyncInstrumentActions(rebuiltProfiles, InstrumentAddInIdentifier);
    }
    
    /// <summary>
    /// An incoming action, which comes from this wrapper's own update callback, takes priority over
    /// the first saved preset. The instrument's profile is replaced only when the two differ. The
    /// wrapper is rebuilt with this method as its callback, so later edits come back here.
    /// </summary>
    private void SetupTargetSearchProfile(InstrumentAction instrumentAction = null)
    {
        if (LiveInstrument.TargetSearchProfile != null)
        {
            var lastSavedParameters = instrumentAction ?? OverwriteSettingsProfile<InstrumentConfigurationProfileSettings>.Instance.GetLastAppliedPresetsForModelID(InstrumentAddInIdentifier, LiveInstrument.TargetSearchProfile).FirstOrDefault();
            if (lastSavedParameters != null)
            {
                var parameters = lastSavedParameters;
                if (!LiveInstrument.TargetSearchProfile.Equals(parameters))
                    LiveInstrument.TargetSearchProfile = parameters;
            }

            TargSearchProfileBind = CreateInstrumentActionBindable(LiveInstrument.TargetSearchProfile, SetupTargetSearchProfile);
            RaisePropertyChanged(nameof(TargSearchProfileBind));
        }
    }
    
    /// <summary>
    /// Same reconciliation as the target search profile, applied to drive-to-point.
    /// </summary>
    private void SetupDriveToPointProfile(InstrumentAction instrumentAction = null)
    {
        if (LiveInstrument.DriveToPointProfile != null)
        {
            var lastSavedParameters = instrumentAction ?? OverwriteSettingsProfile<InstrumentConfigurationProfileSettings>.Instance.GetLastAppliedPresetsForModelID(InstrumentAddInIdentifier, LiveInstrument.DriveToPointProfile).FirstOrDefault();
            if (lastSavedParameters != null)
            {
                var parameters = lastSavedParameters;
                if (!LiveInstrument.DriveToPointProfile.Equals(parameters))
                    LiveInstrument.DriveToPointProfile = parameters;
            }

            DriveToPointProfileBind = CreateInstrumentActionBindable(LiveInstrument.DriveToPointProfile, SetupDriveToPointProfile);
            RaisePropertyChanged(nameof(DriveToPointProfileBind));
        }
    }
    
    /// <summary>
    /// Same reconciliation, applied to the level measurement profile.
    /// </summary>
    private void SetupMeasureLevelProfile(InstrumentAction instrumentAction = null)
    {
        if (LiveInstrument.MeasureLevelProfile != null)
        {
            var lastSavedParameters = instrumentAction ?? OverwriteSettingsProfile<InstrumentConfigurationProfileSettings>.Instance.GetLastAppliedPresetsForModelID(InstrumentAddInIdentifier, LiveInstrument.MeasureLevelProfile).FirstOrDefault();
            if (lastSavedParameters != null)
            {
                var parameters = lastSavedParameters;
                if (!LiveInstrument.MeasureLevelProfile.Equals(parameters))
                    LiveInstrument.MeasureLevelProfile = parameters;
            }

            MeasureLevelProfileBind = CreateInstrumentActionBindable(LiveInstrument.MeasureLevelProfile, SetupMeasureLevelProfile);
            RaisePropertyChanged(nameof(MeasureLevelProfileBind));
        }
    }
    
    /// <summary>
    /// Takes a sequence because saved presets come as a list; the wrapper callback wraps its single
    /// action with Yield. Incoming actions without parameters are sent to the instrument at once.
    /// The first incoming action, or else the first saved preset, replaces the scan filter profile
    /// when it differs.
    /// </summary>
    private void SetupScanFilterProfile(IEnumerable<InstrumentAction> instrumentActions = null)
    {
        if (LiveInstrument.ScanFilterProfile != null)
        {
            var profileList = instrumentActions?.Where(i => !i.parameters.Any()).ToList();
            
            if (profileList is not null && profileList.Any())
            {
                // use the default parameters for the instrument action and send it to the instrument.
                profileList.ForEach(p =>
                {
                    LiveInstrument.UpdateActionProfile(p);
                });
            }
            
            // With no incoming actions, only saved presets are used. An empty result leaves the
            // profile as it is.
            var profiles = instrumentActions?.ToList() ?? OverwriteSettingsProfile<InstrumentConfigurationProfileSettings>.Instance.GetLastAppliedPresetsForModelID(InstrumentAddInIdentifier, LiveInstrument.ScanFilterProfile);
            
            if (profiles.Any())
            {
                var profile = profiles.FirstOrDefault();
                if (profile != null)
                {
                    var scanAction = profile;
                    if (!LiveInstrument.ScanFilterProfile.Equals(scanAction))
                        LiveInstrument.ScanFilterProfile = scanAction;
                }
            }
            
            ScanFilterProfileBind = CreateInstrumentActionBindable(LiveInstrument.ScanFilterProfile, act => SetupScanFilterProfile(act.Yield()));
            RaisePropertyChanged(nameof(ScanFilterProfileBind));
        }
    }

    /// <summary>
    /// Raises CurrentProfile at most once, and only when some wrapper matches the instrument's
    /// current profile.
    /// </summary>
    private void SyncCurrentProfile()
    {
        var currentProfile = LiveInstrument.CurrentProfile;

        if (currentProfile != null && MyAcqProfiles != null)
        {
            foreach (var act in MyAcqProfiles)
            {
                var action = act.InstrumentAction;

                if (InstrumentAction.NameActionTypeComparer.Equals(action, currentProfile))
                {
                    RaisePropertyChanged(nameof(CurrentProfile));
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Used on connect and on scanner begin and end signals. It rebuilds the wrappers, then
    /// announces the current profile.
    /// </summary>
    private void SetupBindables()
    {
        WrapInstrumentActions();
        OnCurrentProfileChanged();
    }

    /// <summary>
    /// A null action is logged with a stack trace and gives a null wrapper, which callers store as
    /// it is. Profiles whose type skips local persistence are wrapped directly. Others are copied,
    /// so dialog edits change the copy and reach the instrument only through onUpdate.
    /// </summary>
    private InstrumentActionViewModel CreateInstrumentActionBindable(InstrumentAction action, Action<InstrumentAction> onUpdate)
    {
        if (action == null)
        {
            logger.Error($"Trying to create InstrumentActionBindable for a null InstrumentAction {new System.Diagnostics.StackTrace()}");
            return null;
        }

        var copy = InstrumentAction.ShouldSkipLocalProfilePersistence(InstrumentAddInIdentifier, action.actionType)
                       ? action
                       : MakeCopyInstrumentAction(action);

        return new InstrumentActionViewModel(Facade, copy, InstrumentToy, onUpdate);
    }

    /// <summary>
    /// When the copy compares equal to the source with ==, its name is set to temp before it is
    /// returned.
    /// </summary>
    private static InstrumentAction MakeCopyInstrumentAction(InstrumentAction action)
    {
        var copy = action.MakeCopy();
        if (action == copy)
            copy.name = "temp";
        return copy;
    }

    /// <summary>
    /// Handles the Connected status. Kinematics are built from the graphics model before the
    /// wrappers are rebuilt. The toy VM is told of the connection next, and saved programmable
    /// button sets are pushed last.
    /// </summary>
    private void OnDidConnect()
    {
        var id = InstToyVM.ConnectionAttributes.PluginAndInstrument.InstId;

        logger.Info("LiveInstrumentViewModel::OnDidConnect Called");
        logger.Info("LiveInstrumentViewModel::OnDidConnect ModelID = " + id);

        var model = InstToyVM.Graphics.InstModel;
        LiveInstrument.AcceptModelAndBuildKinematics(model, InstrumentModelFileParser.ModelingDirectory, id);
        SetupBindables();
        InstToyVM.OnInstrumentConnected();
        SetProgrammableButtonSetToMatchSettings();

        logger.Info("LiveInstrumentViewModel::OnDidConnect Complete");
    }

    /// <summary>
    /// Shared by the unexpected-termination status and the add-in process termination packet. Both
    /// disconnect this instrument through a command marked as unexpected.
    /// </summary>
    private void OnConnectionUnexpectedlyTerminated()
    {
        var disconnectCommand =
            new DisconnectInstrumentCommand(Facade, InstrumentToy.YieldList(), connectionUnexpectedlyTerminated: true);
        disconnectCommand.Run();
    }

    /// <summary>
    /// Handles the connection attributes packet. The toy VM receives the attributes and its
    /// graphics model before the interface establishes its initial add-in transforms.
    /// </summary>
    private void OnConnectionAttributesUpdate(InstPakConnectionAttributesUpdate attributesPak)
    {
        // Update the graphics model with the necessary connection attributes first...
        InstToyVM.ConnectionAttributes = attributesPak.attributesUpdate;

        // This needs to be called while the LiveInstrument's GraphicsModel is still
        // false, otherwise it will no longer be the primary hud model!
        InstToyVM.UpdateInstrumentGraphicsModel(attributesPak.attributesUpdate.PluginAndInstrument);

        // Notify the LiveInstrument so it can tick the connection to success
        // and set the initial add-in transforms...
        LiveInstrument.EstablishInitialAddInTransforms(InstrumentModelFileParser.ModelingDirectory, attributesPak.attributesUpdate.PluginAndInstrument.InstId);
    }

    /// <summary>
    /// Maps each status to an instrument state, flags and toasts. Before a toast is shown, the
    /// toasts it supersedes are removed. Statuses without a case change nothing, and neither do
    /// Tooling_Selected and Cleared.
    /// </summary>
    private void OnStatusUpdate(StatusChangedEventArgs args)
    {
        switch (args.hudStat)
        {
            // Shutdown removes six status toasts. It then shows an error toast titled with the
            // instrument toy's name and the translated message.
            case hudStatusType.Shutdown:
            {
                InstToyVM.RemoveToast(hudStatusType.Correct_Orientation);
                InstToyVM.RemoveToast(hudStatusType.Illegal_Instrument_Position);
                InstToyVM.RemoveToast(hudStatusType.Precondition);
                InstToyVM.RemoveToast(hudStatusType.Operation_Failure);
                InstToyVM.RemoveToast(hudStatusType.Wait_For_Instrument);
                InstToyVM.RemoveToast(hudStatusType.Moving);
                var c1Toast = new InstrumentStatusShowToastPayload(InstToyVM, PropertyStrings.Error_Message__ + InstrumentToy.Name, args.generalStatusMsg.Translate(),
                    args.hudStat, ToastSeverity.Error);
                InstToyVM.ShowToast(c1Toast);

                return;
            }

        case hudStatusType.Connected:
            OnDidConnect();
            return;

        case hudStatusType.Connection_Unexpectedly_Terminated:
            OnConnectionUnexpectedlyTerminated();
            return;

        // All three waiting statuses mark the instrument NotConnected and show an info toast. Any
        // earlier Wait_For_Instrument toast is removed first.
        case hudStatusType.Correct_Orientation:
        case hudStatusType.Illegal_Instrument_Position:
        case hudStatusType.Wait_For_Instrument:

            InstToyVM.RemoveToast(hudStatusType.Precondition);
            InstToyVM.RemoveToast(hudStatusType.Operation_Failure);
            InstToyVM.RemoveToast(hudStatusType.Moving);
            InstToyVM.RemoveToast(hudStatusType.Wait_For_Instrument);

            InstrumentStatusBindable.SetCurrentState(InstrumentState.NotConnected);
            var c2Toast = new InstrumentStatusShowToastPayload(InstToyVM,PropertyStrings.Waiting_for_Instrument__ + InstToyVM.Name.BindableText,
                args.generalStatusMsg.Translate(), args.hudStat, ToastSeverity.Info);
            InstToyVM.ShowToast(c2Toast);
            break;

        // Each of these statuses clears the one toast it resolves: alignment clears the illegal
        // position, adjustment clears the orientation, and a response clears the wait.
        case hudStatusType.AlignmentComplete:
            InstToyVM.RemoveToast(hudStatusType.Illegal_Instrument_Position);
            break;

        case hudStatusType.Adjust_Instrument:
            InstToyVM.RemoveToast(hudStatusType.Correct_Orientation);
            break;

        case hudStatusType.Instrument_Responding:
            InstToyVM.RemoveToast(hudStatusType.Wait_For_Instrument);
            break;

        case hudStatusType.Turned_Off:
            SetInstrumentToNotReadyState();
            break;

        // Marks the instrument Connected and ready to measure, validates it in the watch window
        // and clears the status toasts.
        case hudStatusType.Instrument_Ready:
            InstrumentStatusBindable.SetCurrentState(InstrumentState.Connected);
            {
                ReadyToMeasure = true;
                WatchWindowManager.SetValid(InstrumentToy, true);
                InstToyVM.RemoveToast(hudStatusType.Correct_Orientation);
                InstToyVM.RemoveToast(hudStatusType.Shutdown);
                InstToyVM.RemoveToast(hudStatusType.Illegal_Instrument_Position);
                InstToyVM.RemoveToast(hudStatusType.Precondition);
                InstToyVM.RemoveToast(hudStatusType.Operation_Failure);
                InstToyVM.RemoveToast(hudStatusType.Moving);
                InstToyVM.RemoveToast(hudStatusType.Wait_For_Instrument);
            }
            break;

        // Also sets SearchingForProbe, which stays true until InstPakSearchCompleted arrives.
        case hudStatusType.Searching:
            InstrumentStatusBindable.SetCurrentState(InstrumentState.Searching);
            SearchingForProbe = true;
            break;

        case hudStatusType.Driving_To_Feature:
            InstrumentStatusBindable.SetCurrentState(InstrumentState.DrivingToFeature);
            break;

        // All the measuring and processing statuses set the busy flag, so a measurement started on
        // the instrument itself also shows as busy.
        case hudStatusType.Measuring:
            PerformingMeasurement = true;
            InstrumentStatusBindable.SetCurrentState(InstrumentState.Measuring);
            break;

        case hudStatusType.ActionProcessing:
            PerformingMeasurement = true;
            InstrumentStatusBindable.SetCurrentState(InstrumentState.ActionProcessing);
            break;

        case hudStatusType.Processing:
            PerformingMeasurement = true;
            InstrumentStatusBindable.SetCurrentState(InstrumentState.Processing);
            break;

        // Only the displayed state changes; the busy flag stays as it is.
        case hudStatusType.WaitingToFinishMeasurement:
            InstrumentStatusBindable.SetCurrentState(InstrumentState.WaitingToFinishMeasurement);
            break;
        // The measurement is over: the busy flag clears and the instrument shows as ready.
        case hudStatusType.MeasurementComplete:
            PerformingMeasurement = false;
            InstrumentStatusBindable.SetCurrentState(InstrumentState.Connected);
            {
                InstToyVM.RemoveToast(hudStatusType.Correct_Orientation);
                InstToyVM.RemoveToast(hudStatusType.Shutdown);
                InstToyVM.RemoveToast(hudStatusType.Illegal_Instrument_Position);
                InstToyVM.RemoveToast(hudStatusType.Operation_Failure_Retry);
                InstToyVM.RemoveToast(hudStatusType.Moving);
                InstToyVM.RemoveToast(hudStatusType.Wait_For_Instrument);
                InstToyVM.RemoveToast(hudStatusType.Precondition);
                InstToyVM.RemoveToast(hudStatusType.Operation_Failure);
            }
            break;
        // Clears the busy flag without touching the state or any toasts.
        case hudStatusType.NeedToResetMeasurementCount:
            PerformingMeasurement = false;
            break;

        // Precondition and failure toasts each remove the other one and the wait toast.
        // Operation_Failure_Retry shows its warning under its own status type.
        case hudStatusType.Precondition:
            InstToyVM.RemoveToast(hudStatusType.Wait_For_Instrument);
            InstToyVM.RemoveToast(hudStatusType.Operation_Failure);
            var preconditionToast = new InstrumentStatusShowToastPayload(InstToyVM, PropertyStrings.Precondition__ + InstToyVM.Name.BindableText,
                args.generalStatusMsg.Translate(), args.hudStat, ToastSeverity.Info);
            InstToyVM.ShowToast(preconditionToast);
            break;

        case hudStatusType.Operation_Failure:
            InstToyVM.RemoveToast(hudStatusType.Precondition);
            InstToyVM.RemoveToast(hudStatusType.Wait_For_Instrument);
            var operationFailureToast = new InstrumentStatusShowToastPayload(InstToyVM,PropertyStrings.Warning__ + InstToyVM.Name.BindableText,
                args.generalStatusMsg.Translate(), args.hudStat, ToastSeverity.Warning);
            InstToyVM.ShowToast(operationFailureToast);
            break;

        case hudStatusType.Operation_Failure_Retry:
            InstToyVM.RemoveToast(hudStatusType.Precondition);
            InstToyVM.RemoveToast(hudStatusType.Wait_For_Instrument);
            var operationFailureRetryToast = new InstrumentStatusShowToastPayload(InstToyVM, PropertyStrings.Warning__ + InstToyVM.Name.BindableText,
                args.generalStatusMsg.Translate(), hudStatusType.Operation_Failure_Retry, ToastSeverity.Warning);
            InstToyVM.ShowToast(operationFailureRetryToast);
            break;
        case hudStatusType.Tooling_Selected:
        case hudStatusType.Cleared:
            break;
        // Moving shows a neutral toast only when the message is not empty. A null message fails
        // the length check.
        case hudStatusType.Moving:
        {
            InstToyVM.RemoveToast(hudStatusType.Precondition);
            InstToyVM.RemoveToast(hudStatusType.Operation_Failure);
            InstToyVM.RemoveToast(hudStatusType.Wait_For_Instrument);
            if (args.generalStatusMsg?.Length > 0)
            {
                var toast = new InstrumentStatusShowToastPayload(InstToyVM,
                    InstToyVM.Name.BindableText, args.generalStatusMsg.Translate(), args.hudStat, ToastSeverity.Neutral);
                InstToyVM.ShowToast(toast);
            }

            break;
        }
        }
    }

    /// <summary>
    /// Handles probe tip changes. The mode is Probe unless the target type is a scanner. The sound,
    /// offsets and probe update then reach the measurement controller before the graphics update
    /// and a full ProcessorRefresh.
    /// </summary>
    private void OnTipChangeFromInstrument()
    {
        MeasureMode = InstrumentMeasurementType.Probe;
        if (TargetType.IsScanner())
            MeasureMode = InstrumentMeasurementType.ColorScan;

        // Be careful to wrap up all the stuff we want to do and also
        // avoid dependency cycles such as setting the PrimaryHudModel twice.
        InstToyVM.Facade.InstManager.SoundManager?.OnInstrumentTipChange();

        var mc = InstToyVM.MeasurementController;
        mc.OnOffsetsChanged(PlanarOffset, RadialOffset);
        mc.OnProbeUpdate();

        InstToyVM.Facade.GraphicsPaneMgr?.UpdateGraphicsForObjects(new[] { InstToyVM }, GraphicsPaneUpdateLevels.UPDATELEVEL_NOT_SPECIFIED);
        ProcessorRefresh();
    }
    
    /// <summary>
    /// Waits for the measurement controller's probe update, so later packets in the same batch are
    /// handled only after it finishes.
    /// </summary>
    private void OnProbeUpdate()
    {
        WatchWindowManager.ReceiveProbeUpdate(InstrumentToy);
        InstToyVM.Graphics.UpdateKinematicModel();

        InstToyVM.MeasurementController.OnProbeUpdate().Wait();
    }

    /// <summary>
    /// Reads the last button press from the interface, not from the packet. The press sound is
    /// suppressed while scanning. The function is compared with UserSelectableProgrammableButtons
    /// values; for an unlisted function, only the log entry and the sound happen.
    /// </summary>
    private void OnInstrumentButtonPress()
    {
        var b = LiveInstrument.LastButtonPress;
        var func = b.Function;
        logger.Info($"Instrument Button Press for {func}");

        if (!ScanningIsActive)
            InstToyVM?.Facade.InstManager.SoundManager?.OnInstrumentButtonPress(func);

        switch (func)
        {
            case (int)UserSelectableProgrammableButtons.NextConfirm:
                Facade.PlayToysManager.NextPlayTarget.Execute();
                break;

            case (int)UserSelectableProgrammableButtons.DeleteLastMeasurement:
                InstToyVM?.MeasurementController.OnDeleteLastRequestedByInstrument();
                break;

            case (int)UserSelectableProgrammableButtons.DeleteLastFeature:
                // Deletes the holder of the current measurement target. With no target or no
                // holder, nothing happens.
                var cubby = ((Toy)InstToyVM?.MeasurementController.MeasurementTarget)?.GetFirstHolderOfMe();
                if (cubby == null)
                    break;
                var deleteCommand = new DeleteCommand(Facade, cubby.Yield());
                deleteCommand.Run().Wait();                    
                break;

            case (int)UserSelectableProgrammableButtons.IterateSelectableTarget:
                InstToyVM?.LiveInstrument.CycleTargets();
                break;

            case (int)UserSelectableProgrammableButtons.IterateSelTargTooling:
                InstToyVM?.LiveInstrument.CycleTooling();
                break;

            case (int)UserSelectableProgrammableButtons.PreviousFeature:
                Facade.PlayToysManager.PreviousPlayTarget.Execute();
                break;

            case (int)UserSelectableProgrammableButtons.ToggleCloudAndClippingPlane:
                var toggleActiveMeasurementBetweenCloudAndClippingPlaneCommand =
                    new ToggleActiveMeasurementBetweenCloudOrClippingPlaneCommand(Facade, InstrumentToy);
                toggleActiveMeasurementBetweenCloudAndClippingPlaneCommand.Run().Wait();
                break;

            case (int)UserSelectableProgrammableButtons.FitAll:
                ((UserAction)Facade.MainGraphicsViewModel.GraphicsPaneViewModel.FitAll).ExecuteAsync(null).Wait();
                break;

            case (int)UserSelectableProgrammableButtons.FitSelected:
                ((UserAction)Facade.MainGraphicsViewModel.GraphicsPaneViewModel.FitSelected).ExecuteAsync(null).Wait();
                break;

            // When the button's action no longer maps to a play toy, a warning toast is published
            // and the method returns early.
            case (int)UserSelectableProgrammableButtons.RunPlayAction:
                var playToy = ProgrammableButtonSettings.GetPlayToyFromProgrammableButton(GetPlayToys(), b);
                if (playToy == null)
                {
                    Aggregator.GetEvent<ShowToastEvent>().Publish(new ShowToastPayload(PropertyStrings.Detached_Action_,
                        PropertyStrings.Programmable_button_is_using_an_Action_that_no_longer_exists_,
                        ToastSeverity.Warning));
                    return;
                }
                //call this command for the side effect of logging in the view a button press event
                var setActiveCommand = new SetActivePlayToyCommand(Facade, playToy?.GetToy() as PlayToy);
                setActiveCommand.Run().Wait();
                break;

            // Remeasures the current measurement target if there is one.
            case (int)UserSelectableProgrammableButtons.Remeasure:
                var t = InstToyVM?.MeasurementController.MeasurementTarget;
                if (t != null)
                {
                    var remeasureCommand =
                        new RemeasureCommand(Facade, ((Toy)t).YieldList(), true, false);
                    remeasureCommand.Run().Wait();
                }
                break;
        }
    }

    private IList<PlayToy> GetPlayToys() =>
        Facade.PlayToysManager.ActivePlayList.GetPlayToys();

    /// <summary>
    /// END (the scanner switched on) enters scanner mode in ColorScan and BEGIN (switched off)
    /// leaves it for Probe; both rebuild the bindables.
    /// BEGIN_SCANNING and END_SCANNING only toggle active scanning inside that mode.
    /// </summary>
    private void OnInstPakScanSignal()
    {
        // The signal is read from the interface when the packet is handled.
        var sig = LiveInstrument.LastScanSignal;
        InstToyVM?.Facade.InstManager.SoundManager?.OnScannerStatusChanged(sig);
        switch (sig)
        {
            case InstPakScanSignal.Signal.BEGIN_SCANNING:
                ScannerStatus = ScanMode.Scanning;
                break;

            case InstPakScanSignal.Signal.END_SCANNING:
                ScannerStatus = ScanMode.Probing;
                break;

            case InstPakScanSignal.Signal.END:
                ScannerStatus = ScanMode.Probing;
                MeasureMode = InstrumentMeasurementType.ColorScan;
                // UpdateScannerProperties rebuilds the wrappers, and WrapInstrumentActions then
                // sets ScannerStatus again to Probing or Disabled according to HasScanning.
                UpdateScannerProperties();
                break;

            // Example: with a scan filter profile, BEGIN first sets Disabled, and the rebuild that
            // follows sets Probing.
            case InstPakScanSignal.Signal.BEGIN:
                ScannerStatus = ScanMode.Disabled;
                MeasureMode = InstrumentMeasurementType.Probe;
                UpdateScannerProperties();
                break;
            default:
                logger.Warn("Unknown 'InstPakScanSignal' enum received!");
                break;
        }

        // Runs for every signal, unknown ones included, and is followed by a refresh of the next
        // measurement name.
        InstToyVM.Facade.GraphicsPaneMgr?.UpdateGraphicsForObjects(new[] { InstToyVM }, GraphicsPaneUpdateLevels.UPDATELEVEL_NOT_SPECIFIED);

        Facade.RequestRefresh(MeasurementController.NextMeasurementNameDisplay);
    }

    /// <summary>
    /// Rebuilds the wrappers first, then notifies the properties that depend on MeasureMode and
    /// ScannerStatus.
    /// </summary>
    private void UpdateScannerProperties()
    {
        SetupBindables();
        RaisePropertyChanged(nameof(MeasureMode));
        RaisePropertyChanged(nameof(CanSelectAcqProfile));
        RaisePropertyChanged(nameof(MeasureButtonIsEnabled));
        RaisePropertyChanged(nameof(ScanningIsInActive));
    }

    /// <summary>
    /// Any point-scan signal other than ScanStarted returns the mode to Probe.
    /// </summary>
    private void OnInstPakPointScan()
    {
        if (LiveInstrument.LastPointScanSignal == InstPakPointScanSignal.Signal.ScanStarted)
            MeasureMode = InstrumentMeasurementType.PointScan;
        else
        {
            MeasureMode = InstrumentMeasurementType.Probe;
        }

        // Both branches end with the same notifications, graphics update and name refresh.
        RaisePropertyChanged(nameof(MeasureMode));
        RaisePropertyChanged(nameof(ScanningIsInActive));
        RaisePropertyChanged(nameof(CanSelectAcqProfile));

        InstToyVM.Facade.GraphicsPaneMgr?.UpdateGraphicsForObjects(new[] { InstToyVM }, GraphicsPaneUpdateLevels.UPDATELEVEL_NOT_SPECIFIED);
        Facade.RequestRefresh(MeasurementController.NextMeasurementNameDisplay);
    }

    private void OnMeasurementTargetChanged()
    {
        MeasurementController.UpdateUIForMeasurementTargetChange();
    }

    private void OnCurrentTargetPointCountChanged()
    {
        MeasurementController.UpdateUIForPointCountChange();
    }

    /// <summary>
    /// Handles scan measurement packets. Without scan info, the coverage defaults to 50, so the
    /// sound still plays; a coverage of 0 or less plays nothing. The XofNCount notification
    /// requires the concrete MeasurementController type.
    /// </summary>
    private void OnInstMeltaRioComing()
    {
        var coverage = LiveInstrument.LastScanInfo?.pctCoverage ?? 50d; // protection
        if (coverage > 0)
            InstToyVM.Facade.InstManager.SoundManager?.OnScanMeasurement(coverage, 0);
        ((MeasurementController)InstToyVM.MeasurementController).RaisePropertyChanged(nameof(MeasurementController.XofNCount));
    }

    /// <summary>
    /// The instrument camera follows the model only when this is the primary HUD model and the
    /// state is not NotReady. The kinematic model is updated in every case.
    /// </summary>
    private void OnInstPakModelUpdate()
    {
        if (InstrumentStatusBindable.CurrentState != InstrumentState.NotReady && PrimaryHudModel)
            Facade.InstManager.InstrumentCamera.Update();

        InstToyVM?.Graphics.UpdateKinematicModel();
    }

    /// <summary>
    /// Passes on the buffer's current point count.
    /// </summary>
    private void OnInstPakScanBufferUpdate(InstPakScanBufferUpdate pak)
    {
        InstToyVM?.MeasurementController.OnScanBufferPointCountChanged(pak.CurrentCount);
        InstToyVM?.Graphics.UpdateKinematicModel();
    }

    /// <summary>
    /// A buffer action resets the count to 0.
    /// </summary>
    private void OnInstPakScanBufferAction()
    {
        InstToyVM?.MeasurementController.OnScanBufferPointCountChanged(0);
        InstToyVM?.Graphics.UpdateKinematicModel();
    }

    /// <summary>
    /// Notifies only when the instrument's current profile has a matching wrapper.
    /// </summary>
    private void OnCurrentProfileChanged()
    {
        if (CurrentProfile != null)
        {
            RaisePropertyChanged(nameof(CurrentProfile));
        }
    }

    /// <summary>
    /// Waits for the mesh command, so the next packet is handled after it finishes.
    /// </summary>
    private void OnMadeNewMeshDestination(InstInterfacePakMadeNewMeshDestination pak)
    {
        var meshAutoAddedCommand = new MeshAutoAddedCommand(Facade, new List<Cubby>() { pak.newDestination});
        meshAutoAddedCommand.Run().Wait();
    }
    /// <summary>
    /// Moves this view model onto another instrument toy VM and returns false when either VM is
    /// null. The old queue is disposed before InstToyVM changes. A fresh queue reaches the
    /// interface only after the new VM, a copy of the measurement controller and the measurement
    /// placement are in place. Facade is not changed.
    /// </summary>
    public bool JumpToNewInstrument(IInstrumentToyViewModel newInst)
    {
        logger.Debug("JumpToNewInstrument Called");

        if (InstToyVM == null || newInst == null)
            return false;

        _instInterfaceQueue.Dispose();
        InstToyVM.Facade.GraphicsPaneMgr?.UpdateGraphicsForObjects(new[] { InstToyVM }, GraphicsPaneUpdateLevels.UPDATELEVEL_NOT_SPECIFIED);

        ((InstrumentToyViewModel)newInst).SetConnectionParametersOnWrapped(InstToyVM.ConnectionAttributes);
        newInst.MeasurementController = InstToyVM.MeasurementController.GetCopyForInstrument(newInst);
        InstToyVM = newInst;

        LiveInstrument.AcceptJumpInstrument(newInst.Toy);

        LiveInstrument.SetIMeasurementPlacement(newInst.MeasurementController);

        _instInterfaceQueue = new NQueue<object>(HandlePackets, "InstrumentInterfaceQueue", ThreadPriority.Normal);
        LiveInstrument.SetInstInterfaceQueue(_instInterfaceQueue);

        return true;
    }

    /// <summary>
    /// Handles each packet of a batch in order, by its runtime type. The first matching case
    /// handles a packet, and packets of other types are ignored. Handlers that call Wait hold up
    /// the rest of the batch.
    /// </summary>
    private void HandlePackets(List<object> packets)
    {
        foreach (var packet in packets)
        {
            switch (packet)
            {
                case InstInterfacePakProbeTipChange:
                    OnTipChangeFromInstrument();
                    break;

                // Replaces the power source view model with one bound to this packet's info.
                case InstPakPowerSourceUpdate nef:
                    PowerSourceViewModel = new PowerSourceViewModel(Facade, () => nef.powerSourceInfo, this);
                    break;
                case InstPakConnectionAttributesUpdate attributesPak:
                    OnConnectionAttributesUpdate(attributesPak);
                    break;

                case InstInterfacePakProbeStatusUpdate pak:
                    OnStatusUpdate(pak.args);
                    break;

                case InstInterfacePakProbeButton pak:
                    OnInstrumentButtonPress();
                    break;

                // Advances the play list directly, without going through the button handler.
                case InstPakNextFeature pak:
                    Facade.PlayToysManager.NextPlayTarget.Execute();
                    break;

                case InstInterfacePakCurrentProfileChange pak:
                    OnCurrentProfileChanged();
                    break;
                
                case InstInterfacePakScanSignal pak:
                    OnInstPakScanSignal();
                    break;

                case InstInterfacePakPointScanSignal pak:
                    OnInstPakPointScan();
                    break;

                case InstInterfacePakScanMeasurement pak:
                    OnInstMeltaRioComing();
                    break;

                case InstInterfacePakModelUpdate pak:
                    OnInstPakModelUpdate();
                    break;

                case InstPakScanBufferUpdate pak:
                    OnInstPakScanBufferUpdate(pak);
                    break;

                case InstPakScanBufferAction pak:
                    OnInstPakScanBufferAction();
                    break;

                case InstPakProbeMeasurement pak:
                    InstToyVM?.Facade.InstManager.SoundManager?.OnProbeMeasurement();
                    break;

                case InstPakSearchCompleted pak:
                    SearchingForProbe = false;
                    break;
                case InstPakProbeUpdate pak:
                    OnProbeUpdate();
                    break;
                case InstPakScanUpdate pak:
                    InstToyVM?.Graphics.UpdateKinematicModel();
                    break;
                // Refreshes the power lock value and re-evaluates its label.
                case InstInterfacePakPowerLockUpdate powerLockPak:
                    PowerLock.ProcessorRefresh();
                    PowerLock.OnCultureChanged();
                    break;
                // Rebuilds the add-in setting wrappers. Each wrapper opens its setting through
                // ShowSettings and discards the resulting action.
                case InstInterfacePakAddInSettingsChange pak:
                    _addInSettingsWrappers =
                        InstrumentSettingsWrapper.CreateSettingsWrappers(AddInSettings, s => ShowSettings(s, out _));
                    break;
                case InstInterfacePakMadeNewMeshDestination pak:
                    OnMadeNewMeshDestination(pak);
                    break;
                case InstInterfacePakWeatherUpdate pak:
                    WeatherDataViewModel.ProcessorRefresh();
                    break;
                // Creates the level view model only once, until LevelViewWasClosed forgets it, yet
                // adds the level pane on every such packet. It then releases any
                // RequestLevelReadoutStart call waiting for this packet.
                case InstPakPopBubbleLevelUI pak:
                    _levelInitializationInfo ??= LiveInstrument.LevelUI;
                    _levelViewModel ??= new LevelViewModel(Facade, _levelInitializationInfo.warning, _levelInitializationInfo.error,
                        _levelInitializationInfo.xLabel, _levelInitializationInfo.yLabel,
                        InstToyVM, _levelInitializationInfo.reportedIn, _levelInitializationInfo.onlyX);
                    IoC.Current.Container.GetInstance<IWorkspaceManager>()
                        .AddPane(PaneType.Level, _levelViewModel, InstrumentToy);
                    _levelReadoutStarted?.Set();
                    break;
                // Level readings are dropped while no level view exists. The readings are cast to
                // int, and the inverse of the out-of-range flag becomes IsMeasurable.
                case InstPakLevelData pak:
                    if (_levelViewModel == null)
                        break;
                    _levelViewModel.LevelX = (int)LiveInstrument.LevelData.levelX;
                    _levelViewModel.LevelY = (int)LiveInstrument.LevelData.levelY;
                    _levelViewModel.IsMeasurable = !LiveInstrument.LevelData.outOfRange;
                    break;
                // Every rejection plays a sound and updates the controller. An RMS rejection shows
                // the sampling view instead of a toast, using the packet's RMS, which must be a
                // boxed double. Other known reasons publish a warning toast, and unknown reasons
                // show nothing further.
                case InstPakMeasurementRejectedForReason pak:
                    InstToyVM?.Facade.InstManager.SoundManager?.OnCannotTakeMeasurement();
                    MeasurementController.UpdateUIForRejectedMeasurements();

                    ShowToastPayload toastPayload = null;

                    switch (pak.RejectionReason)
                    {
                        case MeasurementRejectionReason.RmsExceedsMaximumRms:
                            var rms = (double) pak.Payload;
                            MeasurementSampling = new MeasurementSamplingViewModel(Facade, rms, true);
                            break;

                        case MeasurementRejectionReason.InvalidForMeasurementType:
                            toastPayload = new ShowToastPayload( PropertyStrings.MeasurementTargetInvalidForMeasurementType, ToastSeverity.Warning);
                            break;

                        case MeasurementRejectionReason.NotWithinGuidance:
                            toastPayload = new ShowToastPayload(PropertyStrings.Measurement_was_outside_of_guidance_envelope_, ToastSeverity.Warning);
                            break;

                        case MeasurementRejectionReason.InvalidMeasurementTargetType:
                            toastPayload = new ShowToastPayload( PropertyStrings.New_features_must_be_added_to_Control_, ToastSeverity.Warning);
                            break;
                    }

                    if (toastPayload != null)
                    {
                        // The toast is tied to this instrument's VM through ToastID.
                        toastPayload.ToastID = InstToyVM;
                        Aggregator.GetEvent<ShowToastEvent>().Publish(toastPayload);
                    }

                    break;
                case InstPakAddInProcessTermination pak:
                    OnConnectionUnexpectedlyTerminated();
                    break;

                // Runs the packet's command without waiting on it, unlike the other commands run
                // while packets are handled.
                case InstPakCommandForDoExecution pak:
                    var command = (ICommandBase) pak.command;
                    command.CanUndo = false; // we don't want this stuff in the undo stack!
                    command.Run();
                    break;

                case InstPakMeasurementTargetChanged pak:
                    OnMeasurementTargetChanged();
                    break;

                case InstPakPointCountChanged pak:
                    OnCurrentTargetPointCountChanged();
                    break;
                // A point added with its RMS shows the sampling view with the flag set to false,
                // the opposite of the rejection case.
                case InstPakPointWithRmsAdded pak:
                    MeasurementSampling = new MeasurementSamplingViewModel(Facade, pak.rms, false);
                    break;

                case InstPakEntitlementIssue entitlementIssue:
                    OnInstPakEntitlementIssue(entitlementIssue);
                    break;
            }
        }
    }

    /// <summary>
    /// Only the scan cloud entitlement produces a toast; other entitlement issues are ignored.
    /// </summary>
    private void OnInstPakEntitlementIssue(InstPakEntitlementIssue issue)
    {
        if (issue.issue != EntitlementIssues.feature_scanClouds)
            return;

        logger.Error("Notify user of scanning blockage");

        var toastPayload = new ShowToastPayload( PropertyStrings.Scan_Cloud_Entitlement_Issue_, ToastSeverity.Error);
        toastPayload.ToastID = InstToyVM;
        Aggregator.GetEvent<ShowToastEvent>().Publish(toastPayload);
    }

    /// <summary>
    /// Unsubscribes first, so no further swap or license events arrive. It then disposes the queue
    /// and the interface, and after those the child view models. CurrentProfile, CurrentTooling and
    /// CurrentTip are lookups, so they dispose whatever they resolve to at that moment.
    /// base.OnDispose runs last.
    /// </summary>
    protected override void OnDispose()
    {
        Facade.BuildingChangeHandler.OnToyViewModelSwapped -= OnToyViewModelSwapped;
        Inspire.OnLicenseStateChanged -= InspireOnOnLicenseStateChanged;
        _instrumentUiUpdater?.Dispose();
        _listenChangedToProgrammableButtonSettings?.Dispose();

        _cultureChangedEventToken.Dispose();
        _instInterfaceQueue.Dispose();
        LiveInstrument.Dispose();

        //bindables
        MyAcqProfiles?.ForEach(a => a.Dispose());
        _selectableTargetVms?.ForEach(vm => vm.Dispose());
        _levelCompensatorBindable?.Dispose();
        CurrentProfile?.Dispose();
        _powerSourceViewModel?.Dispose();
        _autoFeatureJumpEnabled?.Dispose();
        CurrentTooling?.Dispose();
        DriveToPointProfileBind?.Dispose();
        TargSearchProfileBind?.Dispose();
        MeasureLevelProfileBind?.Dispose();
        ScanFilterProfileBind?.Dispose();

        _weatherDataViewModel?.Dispose();
        _levelViewModel?.Dispose();

        CurrentTip?.Dispose();
        _powerLock?.Dispose();

        _showTargetSearchParameters?.Dispose();
        _showDriveToPointParameters?.Dispose();
        _measureLevel?.Dispose();
        _reinitialize?.Dispose();
        _showVideoDrive?.Dispose();
        _addToolingVm?.Dispose();
        _instrumentStatusBindable?.Dispose();

        base.OnDispose();
    }

    /// <summary>
    /// Forwards the culture change to each child that exists, and to every defined tooling
    /// bindable.
    /// </summary>
    public void OnCultureChanged()
    {
        _powerSourceViewModel?.OnCultureChanged();
        _autoFeatureJumpEnabled?.OnCultureChanged();
        CurrentTooling?.OnCultureChanged();
        CurrentTip?.OnCultureChanged();
        _powerLock?.OnCultureChanged();
        _levelCompensatorBindable?.OnCultureChanged();
        _weatherDataViewModel?.OnCultureChanged();
        TargSearchProfileBind?.OnCultureChanged();
        DriveToPointProfileBind?.OnCultureChanged();
        MeasureLevelProfileBind?.OnCultureChanged();
        ScanFilterProfileBind?.OnCultureChanged();
        _showTargetSearchParameters?.OnCultureChanged();
        _showDriveToPointParameters?.OnCultureChanged();
        _measureLevel?.OnCultureChanged();
        _reinitialize?.OnCultureChanged();
        _showVideoDrive?.OnCultureChanged();
        _addToolingVm?.OnCultureChanged();
        _instrumentStatusBindable?.OnCultureChanged();
        _levelViewModel?.OnCultureChanged();
        CurrentProfile?.OnCultureChanged();

        foreach (var b in DefinedTooling)
            b.OnCultureChanged();
    }
    
    /// <summary>
    /// Refreshes the children that exist and each selectable target wrapper. Reading
    /// SelectableTargetsViewModels here may build that list. The notifications at the end announce
    /// every derived property.
    /// </summary>
    public void ProcessorRefresh()
    {
        _powerSourceViewModel?.ProcessorRefresh();
        _autoFeatureJumpEnabled?.ProcessorRefresh();
        CurrentTooling?.ProcessorRefresh();
        CurrentTip?.ProcessorRefresh();
        _powerLock?.ProcessorRefresh();
        _levelCompensatorBindable?.ProcessorRefresh();
        _weatherDataViewModel?.ProcessorRefresh();
        TargSearchProfileBind?.ProcessorRefresh();
        DriveToPointProfileBind?.ProcessorRefresh();
        MeasureLevelProfileBind?.ProcessorRefresh();
        ScanFilterProfileBind?.ProcessorRefresh();
        _showTargetSearchParameters?.ProcessorRefresh();
        _showDriveToPointParameters?.ProcessorRefresh();
        _measureLevel?.ProcessorRefresh();
        _reinitialize?.ProcessorRefresh();
        _showVideoDrive?.ProcessorRefresh();
        _addToolingVm?.ProcessorRefresh();
        _instrumentStatusBindable?.ProcessorRefresh();
        _levelViewModel?.ProcessorRefresh();
        CurrentProfile?.ProcessorRefresh();
        
        if(SelectableTargetsViewModels != null)
        {
            foreach (var sTVModel in SelectableTargetsViewModels)
            {
                sTVModel.ProcessorRefresh();
            }
        }

        // Active tooling that is no longer usable is cleared, and clearing it also pushes new
        // offsets to the measurement controller.
        if (!ToolingDefinitionBindable.CheckIfToolingUsable(this, ActiveTooling))
            SetActiveTooling(null);
        
        RaisePropertyChanged(nameof(CanSelectTargets));
        RaisePropertyChanged(nameof(AnySelectablesAccomodatingTooling));
        RaisePropertyChanged(nameof(CurrentTip));
        RaisePropertyChanged(nameof(CurrentTooling));
        RaisePropertyChanged(nameof(CurrentProfile));
        RaisePropertyChanged(nameof(DefinedTooling));
        RaisePropertyChanged(nameof(ProbeRadius));
        RaisePropertyChanged(nameof(TargetType));
        RaisePropertyChanged(nameof(MeasureMode));
        RaisePropertyChanged(nameof(CanSelectAcqProfile));
        RaisePropertyChanged(nameof(ScannerStatus));
        RaisePropertyChanged(nameof(MeasureButtonIsEnabled));
        RaisePropertyChanged(nameof(ShowBatteryIcon));
        RaisePropertyChanged(nameof(BatteryStateOfCharge));
        RaisePropertyChanged(nameof(IsBatteryCharging));
        RaisePropertyChanged(nameof(CanAcceptReinitializeCommand));
        RaisePropertyChanged(nameof(AddInSettingsWrappers));
    }
}

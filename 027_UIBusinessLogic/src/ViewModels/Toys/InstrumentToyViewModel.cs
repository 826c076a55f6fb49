/*
 * Wraps an Instrument toy for the UI, covering its 3D graphics, its saved state, its
 * property-panel controls and its connection life cycle. Type is set in CommonInit from the
 * plugin's reported instrument kind, and it decides the tree icon, the menu items and whether
 * lines of sight apply. Property-panel values read the toy through DataSource lambdas and turn
 * user edits into command objects instead of changing state directly. Connect creates a
 * LiveInstrumentViewModel and calls the plugin, OnInstrumentConnected finishes setup once
 * connected, and Disconnect tears it down and picks a new primary HUD instrument. A non-null
 * LiveInstrumentVM means connected, and the two in-progress flags together with it drive the
 * adornment icon and tooltip.
 */
using GARSALIA.Backplane;
using GARSALIA.CloudOperations;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Fitting;
using GARSALIA.Geometry;
using GARSALIA.Instruments;
using GARSALIA.Instruments.Interface;
using GARSALIA.Instruments.PluginSupport;
using GARSALIA.Logging;
using Prism.Commands;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using UI.BusinessLogic.Bindables.Components;
using UI.BusinessLogic.Bindables.Instruments;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Commands.Instruments;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Managers;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.Prompting;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Toasts;
using UI.BusinessLogic.ViewModels.Toys.Alignments;
using UI.BusinessLogic.ViewModels.Toys.PhysicalToys;
using UI.Injection;
using UI.Interfaces;
using UI.Interfaces.Attributes;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.InstrumentInterfaces;
using UI.Interfaces.Managers;
using UI.Interfaces.Prompting;
using UI.Localization;
using UI.Settings;
using UI.Settings.Base;
using GARSALIA.GraphicsPanes;

namespace UI.BusinessLogic.ViewModels.Toys
{
    [Blur("InstrumentToyViewModel", 1)]
    public class InstrumentToyViewModel : ToyViewModel<Instrument>, IInstrumentToyViewModel
    {
        /// <summary>
        /// Assigned in CommonInit to a controller bound to this view model. Connect hands it to the
        /// live instrument on success, and Disconnect tells it the instrument went away.
        /// </summary>
        [Refreshable]
        public IMeasurementController MeasurementController { get; set; }
        [Refreshable]
        public ILiveInstrument LiveInstrument => LiveInstrumentVM;

        /// <summary>
        /// Null when Toy is null. The deserializing constructor checks for null before it looks up
        /// a model by this id.
        /// </summary>
        public string InstrumentModelId => Toy?.InstId;
        /// <summary>
        /// Written only in CommonInit, where it becomes Unknown without the plugin, one of the four
        /// listed kinds, or Tracker for any other kind.
        /// </summary>
        public InstType Type { get; private set; }

        /// <summary>
        /// The getter fills the cache on first read from the plugin manager, and only when the
        /// plugin is available. Because the cache test is a null check, an unavailable plugin
        /// leaves it null and every later read tries again. Connect refuses to run while this is
        /// null.
        /// </summary>
        public ConnectionAttributes ConnectionAttributes
        {
            get
            {
                if (_connectionAttributes == null)
                {
                    PluginAndInst pAndI = new PluginAndInst(Toy.PluginId, Toy.InstId);
                    if (InstrumentPluginManager.IsAvailable(pAndI))
                        _connectionAttributes = InstrumentPluginManager.GetConnectionParameters(pAndI);
                }

                return _connectionAttributes;
            }
            set
            {
                _connectionAttributes = value;
            }
        }

        /// <summary>
        /// Built in both constructors, replaced in UpdateInstrumentGraphicsModel, and disposed in
        /// OnDispose when it implements IDisposable.
        /// </summary>
        public IInstrumentGraphics Graphics { get; private set; }


        /// <summary>
        /// The setter raises only its own name. Callers that change the connection state raise
        /// LiveInstrument, Connected and AdornmentIcon themselves.
        /// </summary>
        public LiveInstrumentViewModel LiveInstrumentVM
        {
            get { return _liveInstrumentVm; }
            set { _liveInstrumentVm = value; RaisePropertyChanged(nameof(LiveInstrumentVM)); }
        }

        /// <summary>
        /// Arm instruments use the small HUD font and all other types use the large one. The
        /// option-change subscription made in CommonInit re-raises this property.
        /// </summary>
        public double HudFontSize => Type == InstType.Arm
            ? ApplicationSettings.Instance.SmallHudFontSize
            : ApplicationSettings.Instance.LargeHudFontSize;

        private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("InstrumentToyViewModel");

        /// <summary>
        /// Loads the plugin's local model data and copies its CadGroupToBase transforms into
        /// Toy.LastKinematicModel. When no model is found, LastKinematicModel becomes null and the
        /// graphics are built with a null model.
        /// </summary>
        public InstrumentToyViewModel(Instrument instrumentToy, IFacade facade)
            : base(instrumentToy, facade)
        {
            InstrumentModel model = InstrumentManager.GetLocalModelData(new PluginAndInst(Toy.PluginId, Toy.InstId));
            Toy.LastKinematicModel = model?.CadGroupToBase.ToList();
            Graphics = new InstrumentGraphics(this, Toy.LastKinematicModel, model);
            CommonInit();        
        }

        /// <summary>
        /// Reads the fields in exactly the order Serialize writes them after the base: the
        /// lines-of-sight flag, the base transforms, the connection attributes, the system info and
        /// the scale method. CommonInit is not called here, and OnFacadeAssigned runs it instead.
        /// </summary>
        protected InstrumentToyViewModel(BlurSerializer s) : base(s)
        {
            int schema = s.GetSavedSchema(typeof(InstrumentToyViewModel));

            DrawLinesOfSight = s.ReadBool();
            // Data saved with a schema below 1 holds two strings between the flag and the
            // transforms. Reading and dropping them keeps the rest of the stream aligned.
            if (schema < 1)
            {
                s.ReadString();//skip 
                s.ReadString();//skip
            }

            InstrumentModel model = null;
            // The model is looked up in the parser's loaded table rather than through
            // InstrumentManager. If the id is absent, model stays null and the graphics get only
            // the saved transforms.
            if (InstrumentModelId != null)
                InstrumentModelFileParser.Model.TryGetValue(InstrumentModelId, out model);
            // This list is the one Serialize writes from Graphics.ReadonlyBaseTransforms.
            Graphics = new InstrumentGraphics(this, s.ReadObjectList<NTransform>(), model);

            // The object is set through the property, so a saved null leaves the cache empty and
            // the next read falls back to the plugin lookup.
            ConnectionAttributes = (ConnectionAttributes)s.ReadObject();
            _systemInfo = s.ReadString();
            _scaleMethod = s.Read<ScaleMethod>();
        }

        /// <summary>
        /// Deserialized instances skip CommonInit in their constructor, so the event subscription,
        /// the instrument count and Type are set up here once a facade exists.
        /// </summary>
        public override void OnFacadeAssigned()
        {
            base.OnFacadeAssigned();
            CommonInit();
        }

        /// <summary>
        /// Every write here must match a read in the deserializing constructor at the same
        /// position, so adding or reordering a field means changing both places.
        /// </summary>
        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);

            s.Write(DrawLinesOfSight);
            s.WriteObjects(Graphics.ReadonlyBaseTransforms);
            // Writes through the property getter, so an empty cache is first filled from the
            // plugin when one is available.
            s.Write(ConnectionAttributes);
            s.Write(_systemInfo);
            s.Write(_scaleMethod);
        }

        /// <summary>
        /// This property can only be set. Its value is merged into IsComputing, which is why the
        /// notification carries that name. Disconnect clears it.
        /// </summary>
        public bool IsScanning
        {
            set
            {
                _isScanning = value;
                RaisePropertyChanged("IsComputing");
            }
        }
        public override bool IsComputing => _isComputing || _isScanning;

        /// <summary>
        /// Shared setup run from the public constructor and from OnFacadeAssigned. The instrument
        /// count raised here is matched by the decrement in OnDeleted and the increment in
        /// OnRestored, and the subscription stored here is disposed in OnDispose.
        /// </summary>
        private void CommonInit()
        {
            // The container's lock is evaluated lazily, so it follows Toy.Locked each time it is
            // asked rather than the value at creation.
            TransformGroup = new ContainerDetail()
            {
                IsExpanded = true,
                IsContentLocked = () => Toy.Locked
            };
            Facade.FacadeContentInfo.IncrementInstrumentCount(Toy);

            MeasurementController = new MeasurementController(this);
            // The token is kept so that OnDispose can unsubscribe. Any application option change
            // re-raises HudFontSize, whichever option actually changed.
            _hudFontChanged = Aggregator.GetEvent<ApplicationOptionChanged>().Subscribe(_ => { RaisePropertyChanged("HudFontSize"); });

            PluginAndInst pInst = new PluginAndInst(Toy.PluginId, Toy.InstId);
            // Without the plugin the instrument can't be shown and is typed Unknown, which also empties
            // its connection menu items and adornment icon.
            if (!InstrumentPluginManager.IsAvailable(pInst))
            {
                VisibilityState = VisibilityState.NoShow; //this instrument can't be viewed because the user doesn't have the plugin
                Type = InstType.Unknown;
            }
            else
            {
                // For example, a plugin that reports Photogrammetry keeps that type, while a kind
                // outside the four listed cases is treated as Tracker.
                InstType instType = InstrumentPluginManager.GetInstInfo(pInst).InstType;
                switch (instType)
                {
                    case InstType.Arm:
                    case InstType.Photogrammetry:
                    case InstType.RoomScanner:
                    case InstType.Radial:
                        Type = instType;
                        break;

                    default:
                        Type = InstType.Tracker;
                        break;
                }
            }
        }


        /// <summary>
        /// Disposes the graphics only when they are disposable, then ends the option subscription
        /// created in CommonInit, and runs the base cleanup last.
        /// </summary>
        protected override void OnDispose()
        {
            (Graphics as IDisposable)?.Dispose();
            _hudFontChanged.Dispose();
            base.OnDispose();
        }

        public ScaleCalculatorSetting CalculatorSetting { get; set; }

        /// <summary>
        /// This is true only for Tracker, Radial and Photogrammetry, so Arm, RoomScanner and
        /// Unknown never offer the lines-of-sight option or trigger target redraws.
        /// </summary>
        public bool LinesOfSightMakeSense => Type == InstType.Tracker || Type == InstType.Radial || Type == InstType.Photogrammetry;
        
        /// <summary>
        /// The getter reads the inherited backing field. Setting the same value returns early, so
        /// no redraw happens. A real change redraws every target whose contributors include this
        /// instrument, so that their graphics match the new visibility.
        /// </summary>
        public override VisibilityState VisibilityState
        {
            get { return _visibilityState; }
            set
            {
                if (value == _visibilityState)
                {
                    return;
                }

                base.VisibilityState = value;
                if (LinesOfSightMakeSense)
                {
                    TargetToyViewModel[] targetVms = Facade.ViewModelManager.AllToyViewModelsOfType<TargetToyViewModel>()
                                                                            .Where(vm => vm.Toy.GetContributors().Contains(Toy)).ToArray();

                    Facade.GraphicsPaneMgr.UpdateGraphicsForObjects(targetVms, GraphicsPaneUpdateLevels.UPDATELEVEL_NOT_SPECIFIED);
                }
            }
        }

        /// <summary>
        /// Restore increments the facade's instrument count after the base runs, and delete
        /// decrements it before the base runs, keeping the count in step with live instruments.
        /// </summary>
        public override void OnRestored()
        {
            base.OnRestored();
            Facade.FacadeContentInfo.IncrementInstrumentCount(Toy);
        }

        public override void OnDeleted()
        {
            Facade.FacadeContentInfo.DecrementInstrumentCount(Toy);
            base.OnDeleted();
        }

        /// <summary>
        /// Tracker and Radial share one icon. Unknown and any other type fall through to the
        /// simulated-instrument icon.
        /// </summary>
        public override string IconResource
        {
            get
            {
                switch (Type)
                {
                    case InstType.Arm:
                        return "ArmTreeIcon";
                    case InstType.Photogrammetry:
                        return "PhotogrammetryTreeIcon";

                    case InstType.RoomScanner: 
                        return "RoomScannerTreeIcon";

                    case InstType.Tracker:
                    case InstType.Radial:
                        return "TrackerTreeIcon";

                    default:
                        return "SimulatedInstrumentIcon";
                }
            }
        }

        /// <summary>
        /// Checks run in a fixed priority: Unknown gets no icon, then a connect in progress, then a
        /// disconnect in progress, then connected, and otherwise the connect clicker. Each branch
        /// also sets AdornmentToolTip, so the tooltip matches whichever icon was read last.
        /// </summary>
        public override AdornmentIcon AdornmentIcon
        {
            get
            {
                if (Type == InstType.Unknown) return AdornmentIcon.None;

                if (ConnectionInProgress)
                {
                    AdornmentToolTip = TooltipStrings.ConnectionInProgressTooltip;
                    return AdornmentIcon.LoadingPoints;
                }
                if (DisconnectInProgress)
                {
                    AdornmentToolTip = TooltipStrings.DisconnectionInProgressTooltip;
                    return AdornmentIcon.LoadingPoints;
                }

                if (LiveInstrumentVM != null)
                {
                    AdornmentToolTip = TooltipStrings.ClickToDisconnectTooltip;
                    return AdornmentIcon.DisconnectClicker;
                }

                AdornmentToolTip = TooltipStrings.ClickToConnectTooltip;
                return AdornmentIcon.ConnectClicker;
            }
        }

        /// <summary>
        /// Created once and cached. A click connects when no live instrument exists and disconnects
        /// otherwise.
        /// </summary>
        public override ICommand OnAdornmentClick => _onAdornmentClick ?? (_onAdornmentClick = new AsyncDelegateCommand(async _ => await ToggleConnection()));

        /// <summary>
        /// The setter raises no change notification. The panel control reads this value through its
        /// DataSource.
        /// </summary>
        public bool DrawLinesOfSight
        {
            get { return _drawLinesOfSight; }
            set
            {
                _drawLinesOfSight = value;
            }
        }


        /// <summary>
        /// Built lazily on first read. A user edit becomes a SetDrawLinesOfSightCommand for this
        /// toy, carrying the value being entered. The control is hidden whenever
        /// LinesOfSightMakeSense is false.
        /// </summary>
        [Property(Order = 40, Intersectable = true, PreferedTemplate = "BoolEntryNoLockLabelLeft")]
        public BoolValue DrawLinesOfSightDisplay
        {
            get
            {
                if (_drawLinesOfSightDisplay == null)
                {
                    _drawLinesOfSightDisplay = new BoolValue(() => Strings.DrawLinesOfSight)
                    {
                        DataSource = () => DrawLinesOfSight,
                        OnUserChanged = () => new SetDrawLinesOfSightCommand(Facade, _drawLinesOfSightDisplay.BuildingValue, Toy.Yield()),
                        VisibilityCheck = () => LinesOfSightMakeSense,
                    };
                }

                return _drawLinesOfSightDisplay;
            }
        }

        /// <summary>
        /// Shows the system info captured in OnInstrumentConnected, or the no-details text while
        /// that is null. The info is also saved and restored with the view model.
        /// </summary>
        [Property(Order = 30, Intersectable = false, PreferedTemplate = "ToyGeneralMultiLineTextEntry")]
        public TextValue HardwareDetails
        {
            get
            {
                return _hardwareDetails ?? (_hardwareDetails = new TextValue(() =>Facade, () => PropertyStrings.Hardware_Details, isReadOnly: true)
                {
                    DataSource = () => _systemInfo ?? PropertyStrings.NoDetailsAvailable
                });
            }
        }

        /// <summary>
        /// Assigned in CommonInit, and its content lock follows the toy's Locked flag.
        /// </summary>
        [Container(Group.TransformGroup, Order = 50)]
        public ContainerDetail TransformGroup { get; private set; }

        /// <summary>
        /// An edit produces a SetInstrumentTransformCommand for this toy with the new transform.
        /// The control is disabled while the user has locked the toy.
        /// </summary>
        [Property(Order = 10, Intersectable = true, Group = Group.TransformGroup, PreferedTemplate = "ToyTransformTemplate")]
        public TransformValue InstrumentTransformDisplay
        {
            get
            {
                return _instrumentTransformDisplay ?? (_instrumentTransformDisplay = new TransformValue(() => Facade, () => PropertyStrings.Transform, DisplayPropertyTooltip.None, true, readOnly: false)
                {
                    DataSource = () => Toy.InstTrans,
                    CommandWhenChanged = (NTransform val) => new SetInstrumentTransformCommand(Facade, Toy.Yield(), val),
                    EnabledCheck = () => !LockedByUser

                });
            }
        }

        /// <summary>
        /// The choices are every ScaleMethod value, named through their localization keys. A change
        /// runs SetViewModelPropertyCommand against the private field named "_scaleMethod", so
        /// renaming that field requires changing this string. The chosen method decides which scale
        /// control below is usable: Manual enables InstrumentScale, From_CTE shows EditCTE, and
        /// From_Scale_Bar shows the scale-bar pick button.
        /// </summary>
        [Property(Order = 20, Intersectable = true, Group = Group.TransformGroup, Composite = CompositeGroup.InstrumentScale)]
        public SelectableValue<ScaleMethod> ScaleMethodDisplay
        {
            get
            {
                return _scaleMethodDisplay ?? (_scaleMethodDisplay = new SelectableValue<ScaleMethod>(false,
                    () => Enum.GetValues(typeof(ScaleMethod)).OfType<ScaleMethod>().ToList(),
                    () => _scaleMethod,
                    () =>  PropertyStrings.Scale_Method)
                {
                    OnUserChanged = () => new SetViewModelPropertyCommand(Facade, this.GetPropOrField("_scaleMethod"), Toy, toyVm => toyVm, _scaleMethodDisplay.BuildingValue),
                    NamerFunc = type => type.GetLocalizationKey().Translate(),
                    EnabledCheck = () => !LockedByUser

                });
            }
        }

        /// <summary>
        /// Displays the toy's overall scale and turns an edit into a SetInstrumentScaleCommand for
        /// this single toy, using the value being entered.
        /// </summary>
        [Property(Order = 30, Intersectable = true, Group = Group.TransformGroup, Composite = CompositeGroup.InstrumentScale)]
        public ScaleValue InstrumentScale
        {
            get
            {
                // Only editable directly when the scale method is Manual; other methods expose
                // their own buttons below.
                return _instrumentScale ?? (_instrumentScale = new ScaleValue(() => Facade, () => PropertyStrings.Scale, DisplayPropertyTooltip.None, readOnly: false)
                {
                    DataSource = () => Toy.GetOverallInstrumentScale(),
                    EnabledCheck = () => _scaleMethod == ScaleMethod.Manual && !LockedByUser,
                    OnUserChanged = () => new SetInstrumentScaleCommand(Facade, Toy.YieldList(), _instrumentScale.BuildingValue)
                });
            }
        }

        /// <summary>
        /// Shown only for From_CTE. A click opens ScaleCTEViewModel without waiting for it and
        /// returns null instead of a command.
        /// </summary>
        [Property(Group = Group.TransformGroup, Composite = CompositeGroup.InstrumentScale)]
        public ButtonValue EditCTE
        {
            get
            {
                return _editCTE ?? (_editCTE = new ButtonValue(() => Strings.Set, () => Strings.Set, horizontalAlignment: HorizontalAlignment.Stretch)
                {
                    EnabledCheck = () => !LockedByUser,
                    VisibilityCheck = () => _scaleMethod == ScaleMethod.From_CTE,
                    OnUserClicked = () => { ScaleCTEViewModel vm = new ScaleCTEViewModel(Facade, this); vm.ShowAndForget(); return null; }
                });
            }
        }

        /// <summary>
        /// Shown only for From_Scale_Bar. A click starts a one-step prompt workflow that selects a
        /// scale bar for this toy, and returns null because the prompt carries the work.
        /// </summary>
        [Property(Group = Group.TransformGroup, Composite = CompositeGroup.InstrumentScale)]
        public ButtonValue PickScaleBarForInstrumentScale
        {
            get
            {
                return _pickScaleBarForInstrumentScale ?? (_pickScaleBarForInstrumentScale = new ButtonValue(() => PromptingStrings.Select_Scale_Bar, () => PromptingStrings.Pick___, horizontalAlignment: HorizontalAlignment.Stretch)
                {
                    OnUserClicked = () =>
                    {
                        List<IPromptStep> steps = new List<IPromptStep>
                        {
                            new SelectScaleBarStep(Facade, () => PromptingStrings.Select_Scale_Bar, Toy)
                        };

                        Facade.PromptingManager.BeginPrompt(new PromptWorkflow(Facade, steps, () => PromptingStrings.Select_Scale_Bar));
                        return null;
                    },
                    VisibilityCheck = () => _scaleMethod == ScaleMethod.From_Scale_Bar,
                    EnabledCheck = () => !LockedByUser
                });
            }
        }


        /// <summary>
        /// Enabled only when the overall scale differs from 1.0 beyond tolerance and the toy is
        /// unlocked. For example, a scale of exactly 1.0 disables it. A click sets the scale back
        /// to 1.0 through a command.
        /// </summary>
        [Property(Group = Group.TransformGroup, Composite = CompositeGroup.InstrumentScale)]
        public ButtonValue ResetInstrumentScale
        {
            get
            {
                return _resetScale ?? (_resetScale = new ButtonValue(() => PropertyStrings.Reset, () => PropertyStrings.Reset, horizontalAlignment: HorizontalAlignment.Stretch)
                {
                    EnabledCheck = () => !Toy.GetOverallInstrumentScale().IsEqualWithinTolerance(1.0) && !LockedByUser,
                    OnUserClicked = () => new SetInstrumentScaleCommand(Facade, Toy.YieldList(), 1.0)
                });
            }
        }

        /// <summary>
        /// The equality check avoids repeated notifications. AdornmentIcon is raised too because
        /// the icon depends on this flag.
        /// </summary>
        public bool ConnectionInProgress
        {
            get { return _connectionInProgress; }
            set
            {
                if (value == _connectionInProgress)
                    return;

                _connectionInProgress = value;

                RaisePropertyChanged("ConnectionInProgress");
                RaisePropertyChanged("AdornmentIcon");
            }
        }

        /// <summary>
        /// This property raises no notification. Disconnect raises AdornmentIcon itself after it
        /// sets and after it clears this flag.
        /// </summary>
        public bool DisconnectInProgress { get; set; }

        /// <summary>
        /// The icon is refreshed before the base refresh, and the kinematic model update is skipped
        /// when running under unit tests.
        /// </summary>
        public override void ProcessorRefresh()
        {
            RaisePropertyChanged("AdornmentIcon");
            base.ProcessorRefresh();
            if (!Globals.InUnitTest)
            {
                Graphics.UpdateKinematicModel();
            }

        }

        /// <summary>
        /// Unknown instruments get only the base items. Every other type adds the connection,
        /// pointing, measuring and play actions, and since this is a set, an action the base
        /// already added is not duplicated.
        /// </summary>
        public override HashSet<Type> GetMenuItems()
        {
            HashSet<Type> toReturn = base.GetMenuItems();
            if (Type == InstType.Unknown)
            {
                return toReturn;
            }

            toReturn.Add(typeof (ConnectInstrumentUserAction));
            toReturn.Add(typeof(DisconnectInstrumentUserAction));
            toReturn.Add(typeof(SetDefaultInstrumentUserAction));
            toReturn.Add(typeof(JumpInstrumentUserAction));
            toReturn.Add(typeof(PointSelectedInstrumentUserAction));
            toReturn.Add(typeof(PointInstrumentAndMeasureUserAction));
            toReturn.Add(typeof(AddAutomeasureUserAction));
            toReturn.Add(typeof(AddDriftCheckUserAction));
            toReturn.Add(typeof(ConfigureConnectionParametersUserAction));
            toReturn.Add(typeof(AddPlayInstrumentConnectionUserAction));
            toReturn.Add(typeof(AddPlayJumpInstrumentUserAction));
            toReturn.Add(typeof(AddPlaySetProbeUserAction));
            toReturn.Add(typeof(AddPlaySetToolingUserAction));
            toReturn.Add(typeof(AddPlaySetMeasurementProfileUserAction));
            toReturn.Add(typeof(AddPlayMeasurePerimetersFromInstrumentUserAction));
            toReturn.Add(typeof(AddPlayToggleLevelReadoutUserAction));
            return toReturn;
        }

        /// <summary>
        /// Connecting runs on a thread-pool task, while disconnecting runs a
        /// DisconnectInstrumentCommand for just this toy.
        /// </summary>
        private Task ToggleConnection()
        {
            if (LiveInstrumentVM == null)
                return Task.Run(async () => await ConnectInstrumentUserAction.ConnectInstrument(this, Facade));

            DisconnectInstrumentCommand command = new DisconnectInstrumentCommand(Facade, new List<Instrument> { Toy }, false, true);
            return command.Run();
        }

        /// <summary>
        /// A new command object is returned on every read. Running it makes this toy the active
        /// instrument.
        /// </summary>
        public ICommand SetAsActiveHud
        {
            get
            {
                return new DelegateCommand(async () =>
                {
                    SetActiveInstrumentCommand activeInstrCommand = new SetActiveInstrumentCommand(Facade, Toy);
                    await activeInstrCommand.Run();
                });
            }
        }

        /// <summary>
        /// This flag only reflects whether a live view model is held.
        /// </summary>
        public bool Connected => LiveInstrumentVM != null;

        /// <summary>
        /// The toast is cast to ShowToastPayload, so any other IToast implementation throws
        /// InvalidCastException here.
        /// </summary>
        public void ShowToast(IToast load)
        {
            Aggregator.GetEvent<ShowToastEvent>().Publish((ShowToastPayload)load);
        }

        /// <summary>
        /// The status value is passed as an int key. Nothing happens when there is no main graphics
        /// view model.
        /// </summary>
        public void RemoveToast(hudStatusType status)
        {
            Facade.MainGraphicsViewModel?.ToastOverlayViewModel.RemoveToast(this, (int)status);
        }

        /// <summary>
        /// Moves the live connection to another instrument view model. The live view model is
        /// handed to the target even when the jump reports false. A connected status is then queued
        /// on its connector, this instance drops its reference, and its watch windows close. With
        /// no connection, the method returns false and only the bookkeeping runs. The argument must
        /// be an InstrumentToyViewModel or the cast throws.
        /// </summary>
        public bool JumpInstrument(IInstrumentToyViewModel newIInstVm)
        {
            InstrumentToyViewModel newInstVm = (InstrumentToyViewModel)newIInstVm;
            bool didJump = LiveInstrumentVM?.JumpToNewInstrument(newInstVm) ?? false;
            newInstVm.LiveInstrumentVM = LiveInstrumentVM;

            if (newInstVm.LiveInstrumentVM != null)
            {
                InstPakStatusChanged pak = new InstPakStatusChanged
                {
                    args = new StatusChangedEventArgs { hudStat = hudStatusType.connected }
                };
                ((LiveInstrumentViewModel)newIInstVm.LiveInstrument).LiveInstrument.Connector.AddToOutgoingQueue(pak);
            }

            LiveInstrumentVM = null;

            WatchWindowManager.CloseWatchWindows(Toy);
            Facade.Building.OnToyUpdate(Toy);

            return didJump;
        }

        /// <summary>
        /// Requires LiveInstrumentVM to already be set by Connect, and throws otherwise. It clears
        /// the in-progress flag and makes this the primary HUD instrument. It then captures system
        /// info and the serial number, updates the building, plays the connect sound, and publishes
        /// the connected event.
        /// </summary>
        public void OnInstrumentConnected()
        {
            if (!Connected)
                throw new InvalidOperationException("Should not be getting connected event if we're not connected!");

            _liveInstrumentVm?.ProcessorRefresh();
            RaisePropertyChanged("OnInstrumentConnected");
            RaisePropertyChanged("LiveInstrument");
            RaisePropertyChanged("Connected");
            logger.Info("OnInstrumentConnected Called " + Toy.Name);        

            ConnectionInProgress = false;
            RaisePropertyChanged("AdornmentIcon");
            Facade.InstManager.PrimaryHudModel = this;

            List<string> systemInfo = LiveInstrumentVM?.LiveInstrument?.GetSystemInfo();
            // Retries up to ten more times, 150 ms apart, and stops at the first non-null answer.
            // For example, success on the third retry means about 450 ms of sleeping, and ten
            // failures mean about 1.5 s before giving up with null.
            if (systemInfo == null)
            {
                for (int i = 0; systemInfo == null && i < 10;)
                {
                    i++;
                    Thread.Sleep(150);
                    systemInfo = LiveInstrumentVM?.LiveInstrument?.GetSystemInfo();
                }
            }

            // The lines are joined with newlines for HardwareDetails. The serial number is the
            // first line starting with "S/N", prefix included, or null when there is none.
            _systemInfo = systemInfo != null ? string.Join(Environment.NewLine, systemInfo) : null;
            Toy.PhysicalInstrumentSerialNumber = systemInfo?.FirstOrDefault(s => s.StartsWith("S/N"));

            Facade.Building.OnToyUpdate(Toy);
            logger.Debug("Completed connection to " + Toy.Name + " Ser# - " + Toy.SerialNumber);

            Facade.InstManager.SoundManager?.OnInstrumentConnected();
            RaisePropertyChanged("LiveInstrument");

            Aggregator.GetEvent<InstrumentConnectedEvent>().Publish(new InstrumentConnectedPayload
            {
                InstrumentToyVm = this,
                Connected = true
            });
            EventManager.Fire(ToyVmEvent.InstrumentConnected);
        }

        /// <summary>
        /// Returns false with a null status when already connected, when there are no connection
        /// attributes, or when the plugin is missing. Success is signalled by the plugin returning
        /// attributes. Completing the connection is left to OnInstrumentConnected.
        /// </summary>
        public bool Connect(out StatusChangedEventArgs statusChangedEventArgs)
        {
            statusChangedEventArgs = null;

            if (LiveInstrumentVM != null) //are we already connected?
            {
                return false;
            }
            logger.Debug("InstrumentToyViewModel Connect");

            if (ConnectionAttributes == null)
                return false;

            PluginAndInst pAndI = new PluginAndInst(Toy.PluginId, Toy.InstId);

            if (!InstrumentPluginManager.IsAvailable(pAndI))
                return false;

            // LiveInstrumentVM is assigned before the plugin connect call and is not cleared here
            // when that call returns null.
            LiveInstrumentInterface instConduit = new LiveInstrumentInterface(Facade.Backplane, pAndI);
            LiveInstrumentVM = new LiveInstrumentViewModel(instConduit, this); 

            Facade.InstManager.OnInstrumentWillConnect();

            GarsaliaLightVmBase.Injector.GetInstance<IAssemblyResolver>().ExitOnError = false; // to avoid errors from bad plugins in a production build

            // The plugin returns connection attributes on success or null on failure, and fills
            // the status arguments in both cases.
            ConnectionAttributes ca = instConduit.Connect(ConnectionAttributes, Toy, out statusChangedEventArgs);

            GarsaliaLightVmBase.Injector.GetInstance<IAssemblyResolver>().ExitOnError = true; //don't use bad plugins, but they don't need to crash the app

            logger.Debug("Connect returned with status " + statusChangedEventArgs?.hudStat.ToString() + " and info " + statusChangedEventArgs?.generalStatusMsg);
            // The analytics wrapper stays null under unit tests, which skips both analytics
            // branches below.
            ILicenseAndAnalyticsWrapper analyticsWrapper = null;
            if (!Globals.InUnitTest)
            {
                analyticsWrapper = IoC.Current.Container.GetInstance<ILicenseAndAnalyticsWrapper>();
            }

            if (ca != null)
            {
                LiveInstrumentVM.LiveInstrument.SetIMeasurementPlacement(MeasurementController);
                logger.Debug("InstrumentConduit Connect returned with model Id" + ca.PluginAndInstrument.InstId);

                if (analyticsWrapper != null)
                {
                    //default capability - all instruments can use count of each instrument
                    analyticsWrapper.SignalFeatureUse(analyticsWrapper.GetInstrumentAnalyticsKey(ConnectionAttributes?.PluginAndInstrument.InstId));
                    // This "Connect" feature key is the one that Disconnect ends with
                    // SignalFeatureEnd.
                    analyticsWrapper.SignalFeatureUse(analyticsWrapper.GetInstrumentAnalyticsKey(nameof(Connect)));
                }

            }
            else
            {
                if (analyticsWrapper != null)
                {
                    analyticsWrapper.SignalFeatureUse(analyticsWrapper.GetInstrumentAnalyticsKey("Failed"));
                }
                Facade.InstManager.OnInstrumentDidDisconnect();
            }

            return ca != null;
        }

        /// <summary>
        /// Falls back to the localized Unknown text when the plugin reports no instrument info.
        /// </summary>
        public string InstrumentName => InstrumentPluginManager.GetInstInfo(new PluginAndInst(Toy.PluginId, Toy.InstId))?.Name ?? PropertyStrings.Unknown;

        /// <summary>
        /// Logs and returns when the plugin for the new model id is missing, and logs when its
        /// model data is missing. Only a differing model id triggers a swap. The swap updates
        /// LastKinematicModel, removes the old graphics outside tests, and requests a redraw, but
        /// it keeps the same Graphics object.
        /// </summary>
        public void UpdateGraphicsOnInstrumentSwap(string modelID)
        {
            Guid pID = Toy.PluginId;

            PluginAndInst pAndI = new PluginAndInst(pID, modelID);
            if (!InstrumentPluginManager.IsAvailable(pAndI))
            {
                logger.Error($"Could not find plugin {pID} model ID {modelID}.");
                return;
            }

            InstrumentModel model = InstrumentManager.GetLocalModelData(pAndI);
            if (model == null)
            {
                logger.Error("Could not find ModelData for " + modelID + "!!");
            }
            else
            {
                if (model.ModelId != Graphics.InstModel?.ModelId)
                {
                    logger.Info("Swapping instrument model from " + Graphics.InstModel?.ModelId + " to " + model.ModelId);
                    Toy.LastKinematicModel = model.CadGroupToBase.ToList();

                    if (!Globals.InUnitTest)
                    {
                        Graphics.RemoveGraphics();
                    }

                    Facade.GraphicsPaneMgr.UpdateGraphicsForObjects(this.Yield(), GraphicsPaneUpdateLevels.UPDATELEVEL_NOT_SPECIFIED);
                }
            }
        }

        /// <summary>
        /// Returns early when the model id already matches or the plugin has no listing file. After
        /// a successful import it rebuilds Graphics from the parser's model for this InstId.
        /// </summary>
        public void UpdateInstrumentGraphicsModel(PluginAndInst pAndI)
        {
            string modelID = pAndI.InstId;
            logger.Info("InstrumentToyViewModel::UpdateInstrumentGraphicsModel Called");
            logger.Info("InstrumentToyViewModel::UpdateInstrumentGraphicsModel ModelID = " + modelID);

            if (this.Graphics.InstModel?.ModelId == modelID)
                return;

            string lstFileName = InstrumentPluginManager.GetLstFilename(pAndI.PluginId);
            if (lstFileName == null) return; // shouldn't become null during a call

            if (InstrumentModelFileParser.ImportLstFile(Path.Combine(InstrumentModelFileParser.ModelingDirectory, lstFileName)))
            {
                InstrumentModel model = InstrumentModelFileParser.Model[pAndI.InstId];
                Toy.LastKinematicModel = model.CadGroupToBase.ToList();

                (Graphics as IDisposable)?.Dispose(); //this instrument had various graphics, or it had a model that needs replacing?

                Graphics = new InstrumentGraphics(this, Toy.LastKinematicModel, model);
                // The new graphics load their kinematic model at once, and then the panes drop and
                // redraw this object.
                Graphics.UpdateKinematicModel();

                Facade.GraphicsPaneMgr.RemoveAndUpdateGraphicsForObjects(this.Yield());
                logger.Info("InstrumentToyViewModel::UpdateInstrumentGraphicsModel Completed");
            }
        }

        /// <summary>
        /// Replaces the cached attributes. A null value makes the getter ask the plugin again on
        /// the next read.
        /// </summary>
        public void SetConnectionParametersOnWrapped(ConnectionAttributes connectionAttributes)
        {
            ConnectionAttributes = connectionAttributes;
        }
        /// <summary>
        /// Returns true without showing anything when there are no connection parameters or the
        /// plugin is missing. Otherwise it shows the connection dialog on the UI thread, blocks
        /// until the dialog closes, and returns its Canceled flag.
        /// </summary>
        public async Task<bool> ModifyConnectionOrCancel()
        {
            if (ConnectionAttributes?.HasConnectionParameters != true)
                return true;

            PluginAndInst pAndI = new PluginAndInst(Toy.PluginId, Toy.InstId);
            if (!InstrumentPluginManager.IsAvailable(pAndI))
                return true;

            InstrumentConnectionViewModel vm = null;
            Dispatcher.Invoke(() =>
                {
                    vm = new InstrumentConnectionViewModel(ConnectionAttributes, pAndI, Toy != null);
                    vm.Show().Wait();
                });
            return vm.Canceled;
        }

        /// <summary>
        /// Sets the disconnect flag and refreshes the icon before any teardown, so the loading icon
        /// shows. When connected, it first moves the primary HUD role, then disconnects and
        /// disposes the live instrument, clears scanning, and notifies the managers, windows and
        /// measurement controller. When not connected, only the flags toggle and the event fires.
        /// </summary>
        public void Disconnect()
        {
            if (ConnectionInProgress)
            {
                //I don't want to throw because somehow we were able to call Disconnect while one was in progress so someone will end up calling,
                //leading to errors, but it also indicates a problem with our setter methods in this class being out of sync with the data.
                logger.Warn("InstrumentToyViewModel Disconnect called while connection in progress!");
            }

            ConnectionInProgress = false;
            DisconnectInProgress = true;
            RaisePropertyChanged("AdornmentIcon");

            if (LiveInstrument != null) //already connected!  do the operation
            {
                //end analytics count
                if (!Globals.InUnitTest)
                {
                    ILicenseAndAnalyticsWrapper analyticsWrapper = IoC.Current.Container.GetInstance<ILicenseAndAnalyticsWrapper>();
                    analyticsWrapper?.SignalFeatureEnd(analyticsWrapper.GetInstrumentAnalyticsKey(nameof(Connect)));
                }


                if (Facade.InstManager.PrimaryHudModel == this) //is this instrument primary one?
                {
                    // For example, with A, B and C connected and this instance C as primary, B
                    // becomes primary unless it is still connecting. If no other instrument
                    // qualifies, the primary becomes null.
                    IInstrumentToyViewModel newInstVm = Facade.InstManager.ConnectedInstruments.LastOrDefault(i => i != this && !i.ConnectionInProgress);
                    Facade.InstManager.PrimaryHudModel = newInstVm;

                    if (newInstVm != null)
                    {
                        Toy toy = newInstVm.GetToy();
                        Facade.Building.OnToyUpdate(toy);
                    }
                }

                // The disconnect happens before dispose, and nulling the reference afterwards
                // makes Connected false for the checks that follow.
                LiveInstrumentVM.LiveInstrument.Disconnect();
                LiveInstrumentVM.Dispose();
                LiveInstrumentVM = null;
                IsScanning = false;
                logger.Trace("Completed disconnect to " + Toy.Name + " Ser# - " + Toy.SerialNumber);

                Aggregator.GetEvent<RemoveFromInstrumentsDisplayEvent>().Publish(null);

                Facade.InstManager.SoundManager.OnInstrumentDisconnected();
                Facade.InstManager.OnInstrumentDidDisconnect();
                Facade.Building.OnToyUpdate(Toy);

                WatchWindowManager.CloseWatchWindows(Toy);
                MeasurementController.OnInstrumentDisconnected();
            }

            DisconnectInProgress = false;
            RaisePropertyChanged("AdornmentIcon");

            // The event is published only when the live view model is gone, which covers both a
            // completed disconnect and a call made while not connected.
            if (!Connected)
            {
                Aggregator.GetEvent<InstrumentConnectedEvent>().Publish(new InstrumentConnectedPayload
                {
                    InstrumentToyVm = this,
                    Connected = false
                });
            }
        }

        /// <summary>
        /// The parameter is ignored. The rename updates the level window title and watch windows,
        /// and renames network-alignment error items whose target's latest observation came from
        /// this instrument. It then refreshes the scan-pass and physical toy view models.
        /// </summary>
        public void OnToyRenamed(List<Toy> _)
        {
            LiveInstrumentVM?.LevelViewModel?.RaisePropertyChanged(nameof(LiveInstrumentVM.LevelViewModel.TitleForWindow));

            WatchWindowManager.RefreshInstrumentName(Toy);

            foreach (NetworkAlignmentViewModel nvm in Facade.ViewModelManager.AllToyViewModelsOfType<NetworkAlignmentViewModel>())
            {
                // The matching error items are collected into a list before their names are
                // changed and refreshes are requested.
                foreach (ErrorItemWrapper errorItem in nvm.FitDetailsBindable.CurrentErrors
                    .OfType<ErrorItemWithItemsWrapper>()
                    .SelectMany(item => item.Errors.Items)
                    .Where(e => e.ErrorItem.SourceEntity is TargetToy target && target.GetLatestObservation()?.GetInstrument() == Toy)
                    .ToList())
                {
                    errorItem.ErrorItem.Name = Toy.Name;
                    Facade.RequestRefresh(errorItem);
                }
            }

            Facade.RequestRefresh(Facade.ViewModelManager.AllToyViewModelsOfType<ScanPassToyViewModel>());
            Facade.RequestRefresh(Facade.ViewModelManager.AllToyViewModelsOfType<IPhysicalToyViewModel>());
        }

        private LiveInstrumentViewModel _liveInstrumentVm;
        private IDisposable _hudFontChanged;
        private bool _isScanning;
        private bool _drawLinesOfSight;

        private BoolValue _drawLinesOfSightDisplay;
        private string _systemInfo;
        private TextValue _hardwareDetails;
        private TransformValue _instrumentTransformDisplay;
        /// <summary>
        /// Holds the enum's default value until deserialization or the scale-method command sets
        /// it.
        /// </summary>
        private ScaleMethod _scaleMethod;
        private SelectableValue<ScaleMethod> _scaleMethodDisplay;
        private ScaleValue _instrumentScale;
        private ButtonValue _editCTE;
        private ButtonValue _pickScaleBarForInstrumentScale;
        private ButtonValue _resetScale;
        private bool _connectionInProgress;
        private AsyncDelegateCommand _onAdornmentClick;
        /// <summary>
        /// Null means the attributes have not been fetched yet or the plugin was unavailable the
        /// last time the getter ran.
        /// </summary>
        private ConnectionAttributes _connectionAttributes;
    }
}

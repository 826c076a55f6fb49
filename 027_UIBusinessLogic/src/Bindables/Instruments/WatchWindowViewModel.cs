/*
 * Drives a watch window pane that shows how far an instrument's last probe position is from
 * something, in display units. With no projection targets it shows the probe point's coordinates
 * in the reference frame. With targets it projects the probe onto them through a cached
 * ProjectionTask and shows the delta to the first result. ProcessProbeUpdate is the central pass:
 * it derives the raw deltas, subtracts any zeroing offsets, formats the strings, builds tolerance
 * packs and pushes everything into two row contexts that switch between X/Y and r/theta. The
 * cached projection task is shared by ProcessProbeUpdate, the toy's Deleted handler and OnDispose,
 * all under one lock. The setting editors are created lazily and turn user edits into commands
 * against the watch window toy view model.
 */
using System.Linq;
using System;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Managers;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Toys;
using static GARSALIA.Core.ToleranceExtensions;
using CoordinateSystem = UI.BusinessLogic.Helpers.CoordinateSystem;
using DisplayAngle = GARSALIA.Data.Metrology.DisplayAngle;
using DisplayConverter = GARSALIA.Data.Metrology.DisplayConverter;
using DisplayLength = GARSALIA.Data.Metrology.DisplayLength;
using FrameToy = GARSALIA.Data.Metrology.FrameToy;
using ICommand = System.Windows.Input.ICommand;
using ICommandBase = UI.Interfaces.Commands.Base.ICommandBase;
using IDisplayFormatter = GARSALIA.Data.Metrology.IDisplayFormatter;
using IToyViewModel = UI.Interfaces.Data.IToyViewModel;
using LengthValue = UI.BusinessLogic.DisplayProperties.LengthValue;
using NVector3 = GARSALIA.Core.NVector3;
using NVectorCylindric = GARSALIA.Core.NVectorCylindric;
using ProjectionData = GARSALIA.Data.Metrology.Projection.ProjectionData;
using ProjectionSettings = GARSALIA.Data.Metrology.Projection.ProjectionSettings;
using ProjectionTask = GARSALIA.Data.Metrology.Projection.ProjectionTask;
using PropertyStrings = UI.Localization.PropertyStrings;
using ReflectionExtensions = UI.BusinessLogic.Helpers.ReflectionExtensions;
using RefreshableAttribute = UI.Interfaces.Attributes.RefreshableAttribute;
using TargetToy = GARSALIA.Data.Metrology.TargetToy;
using TooltipStrings = UI.Localization.TooltipStrings;
using ToyVmEvent = UI.Interfaces.Data.ToyVmEvent;
using UnitOfAngle = GARSALIA.Core.UnitOfAngle;
using UnitOfLength = GARSALIA.Core.UnitOfLength;
using UnitsProfile = GARSALIA.Core.UnitsProfile;
using WatchWindowToy = GARSALIA.Data.Metrology.WatchWindowToy;



namespace UI.BusinessLogic.Bindables.Instruments
{
    /// <summary>
    /// Pane view model for one watch window toy, bound to the instrument returned by the toy's
    /// GetInstrument; it holds the derived display strings, tolerance packs, highlight state and
    /// the lazily built setting editors.
    /// </summary>
    public class WatchWindowViewModel : PaneViewModelBase
    {
        #region Private Fields

        /// <summary>
        /// Placeholder the six position strings show before the first valid update and whenever the
        /// instrument is marked invalid or projection fails.
        /// </summary>
        private const string NoDataString = "-----";

        /// <summary>
        /// Slider geometry exposed read-only below; the mid values are halves of these, so 100 and
        /// 10 give 50 and 5.
        /// </summary>
        private const double SliderWidthConst = 100;
        private const double SliderHeightConst = 10;


        /// <summary>
        /// View model currently highlighted in the graphics because it was the projection target;
        /// SetHighlight compares against it, and ProcessProbeUpdate reuses it instead of looking
        /// the target up again when the target toy is unchanged.
        /// </summary>
        private IToyViewModel _highlightedVm;
        /// <summary>
        /// Entity path inside a CAD toy that is highlighted; null means the whole view model in
        /// _highlightedVm is highlighted instead.
        /// </summary>
        private string _highlightedCadEntityPath;

        /// <summary>
        /// Set only while ReceiveProbeUpdate is running, so a call that arrives during that pass
        /// returns without doing a second one.
        /// </summary>
        private bool _updateInProgress;
        /// <summary>
        /// Registration for the toy view model's Deleted event; it is disposed when Toy changes and
        /// in OnDispose, so at most one handler stays registered.
        /// </summary>
        private IDisposable _toyToken;

        /// <summary>
        /// The watch window toy and its cached view model; the cache is cleared in the Toy setter
        /// so ToyViewModel resolves it again for the new toy.
        /// </summary>
        private WatchWindowToy _toy;
        private WatchWindowToyViewModel _toyViewModel;

        /// <summary>
        /// Cached instrument view model; ProcessorRefresh clears it when the toy's instrument
        /// changes so InstToyVm looks it up again.
        /// </summary>
        private InstrumentToyViewModel _instrumentToyViewModel;

        #region Sub-locker settings.


        /// <summary>
        /// Each axis group below holds the formatted display string, the tolerance pack built from
        /// the latest value, the lower and upper tolerance editors, the zeroing toggle and the row
        /// visibility toggle.
        /// </summary>
        private string _resultName;

        private string _posX;
        private WWTolerancePack _xTol;
        private LengthValue _xLow;
        private LengthValue _xHigh;
        public BoolValue _zeroXValue;
        private BoolValue _showDxValue;

        private string _posY;
        private WWTolerancePack _yTol;
        private LengthValue _yLow;
        private LengthValue _yHigh;
        private BoolValue _zeroYValue;
        private BoolValue _showDyValue;

        private string _posZ;
        private WWTolerancePack _zTol;
        private LengthValue _zLow;
        private LengthValue _zHigh;
        private BoolValue _zeroZValue;
        private BoolValue _showDzValue;

        private string _posR;
        private WWTolerancePack _rTol;
        private LengthValue _rLow;
        private LengthValue _rHigh;
        private BoolValue _zeroRValue;
        private BoolValue _showDrValue;

        private string _posTheta;
        private WWTolerancePack _thetaTol;
        private AngleValue _thetaLow;
        private AngleValue _thetaHigh;
        private BoolValue _zeroThetaValue;
        private BoolValue _showThetaValue;

        private string _mag;
        private WWTolerancePack _magTol;
        private LengthValue _magLow;
        private LengthValue _magHigh;
        private BoolValue _zeroMagValue;
        private BoolValue _showMagValue;

        /// <summary>
        /// Chooses whether the two coordinate rows show X and Y or r and theta; its current value
        /// comes from the toy view model's CoordinateDisplay.
        /// </summary>
        private SelectableValue<CoordinateSystem> _axisDisplay;

        private BoolValue _showXYZValue;
        private BoolValue _showToleranceValue;
        private BoolValue _showErrorBarsDisplay;

        /// <summary>
        /// Backing field for Invalid; while true, ProcessProbeUpdate skips computation and
        /// publishes empty tolerance packs marked not valid.
        /// </summary>
        private bool _invalid;

        /// <summary>
        /// Projection task built for the current target set and reused on later probe updates; it
        /// is set back to null by the Deleted handler so the next update rebuilds it.
        /// </summary>
        private ProjectionTask _projectionTask;
        /// <summary>
        /// Snapshot of the targets _projectionTask was built for, compared element by element with
        /// the current targets to decide whether a rebuild is needed.
        /// </summary>
        private object[] _projectionTargets;
        /// <summary>
        /// Guards _projectionTask across ProcessProbeUpdate, the Deleted handler and OnDispose.
        /// </summary>
        private readonly object _projectionTaskLocker = new object();

        #endregion


        #endregion

        #region Ctors

        /// <summary>
        /// The order matters: strings and packs get defaults before Toy is set, because setting Toy
        /// registers the Deleted handler and the later calls read these values and build the row
        /// contexts.
        /// </summary>
        public WatchWindowViewModel(UI.Interfaces.Data.IFacade facade, WatchWindowToy toy) : base(facade, true, true, true)
        {
            _updateInProgress = false;

            // All six strings start as the placeholder so bindings show something before any
            // measurement.
            PosX = PosY = PosZ = PosR = PosTheta = Mag = NoDataString;

            // The packs start as empty, non-null objects so the row contexts built by
            // UpdateContextData have a tolerance to bind to before the first real update.
            XTol = new WWTolerancePack();
            YTol = new WWTolerancePack();
            ZTol = new WWTolerancePack();
            RTol = new WWTolerancePack();
            ThetaTol = new WWTolerancePack();
            MagTol = new WWTolerancePack();

            Invalid = true; // Initially come up invalid.  Subsequent updates based on real instrument behavior.

            // Goes through the property setter, which resolves the toy view model and registers
            // the Deleted handler.
            Toy = toy;

            // Coordinate1DataContext is still null here, so this call goes through SetDataContexts
            // and builds both rows; reading AxisDisplay also creates that editor.
            UpdateContextData();
            // Called with no target, so the name comes from the toy's ProjectTo list or, when that
            // is empty, from the instrument.
            UpdateResultName();
            // A missing live instrument view model or a false ReadyToMeasure both count as not
            // valid; SetValid then clears the strings and runs a probe update pass itself.
            SetValid(InstToyVm.LiveInstrumentVM?.ReadyToMeasure == true);

            // Runs one more probe update pass with whatever validity SetValid left in place.
            ProcessProbeUpdate();
        }
        #endregion

        #region Shared Properties.

        /// <summary>
        /// Fixed slider sizes for binding; the Mid values are the centres used for a slider's
        /// midpoint.
        /// </summary>
        public double SliderWidth => SliderWidthConst;
        public double SliderHeight => SliderHeightConst;

        public double SliderMidHeight => SliderHeightConst / 2;
        public double SliderMidWidth => SliderWidthConst / 2;

        /// <summary>
        /// The watch window toy shown by this pane; only the constructor sets it.
        /// </summary>
        public WatchWindowToy Toy
        {
            get => _toy;
            private set
            {
                // Assigning the same reference returns early, so no events are raised and the
                // Deleted registration stays as it is.
                if (value == _toy)
                    return;
                _toy = value;
                // Drops the cached view model so the ToyViewModel notification and the
                // registration below resolve the view model of the new toy.
                _toyViewModel = null;
                RaisePropertyChanged();
                RaisePropertyChanged(nameof(ToyViewModel));

                // The old registration is disposed before the new one is made, so a replaced toy
                // can no longer call back into this pane.
                _toyToken?.Dispose();
                _toyToken = ToyViewModel.EventManager.Register(ToyVmEvent.Deleted, () =>
                {
                    // Receiving this event means we are about to be forcibly cleaned up.
                    // The lock prevents us from continuing until that process is complete.
                    lock (_projectionTaskLocker)
                    {
                        // Clear most recent projection task as we're being cleaned up.
                        _projectionTask = null;
                        // ProcessProbeUpdate takes the same lock again; C# locks are re-entrant on
                        // the same thread, so this nested acquire does not block.
                        ProcessProbeUpdate();
                    }
                });
            }
        }

        /// <summary>
        /// Resolved on first use by waiting for the view model manager to wrap the toy, then cast;
        /// a wrapper of another type makes the cast throw InvalidCastException.
        /// </summary>
        public WatchWindowToyViewModel ToyViewModel =>
            _toyViewModel ?? (_toyViewModel =
                (WatchWindowToyViewModel)Facade.ViewModelManager.WaitForToyToBeWrapped(_toy));

        /// <summary>
        /// Row bound to the first coordinate, X or r; built once by SetDataContexts and then
        /// changed in place by UpdateContextData.
        /// </summary>
        public WatchWindowRowDataContext Coordinate1DataContext { get; private set; }

        /// <summary>
        /// Row bound to the second coordinate, Y or theta; it carries length editors for Y and
        /// angle editors for theta.
        /// </summary>
        public WatchWindowRowDataContext Coordinate2DataContext { get; private set; }

        /// <summary>
        /// Looked up from the toy's instrument; if the lookup yields null, nothing is cached and
        /// the next read looks it up again.
        /// </summary>
        public InstrumentToyViewModel InstToyVm =>
            _instrumentToyViewModel ?? (_instrumentToyViewModel =
                (InstrumentToyViewModel)Facade.ViewModelManager.ViewModelForToy(Toy.GetInstrument()));

        /// <summary>
        /// Toy name followed by the instrument name in parentheses, with a localized fallback when
        /// the toy has no instrument.
        /// </summary>
        public string WindowHeaderString => $"{ToyViewModel.Name.BindableText} ({Toy.GetInstrument()?.Name ?? Strings.No_Instrument})";

        /// <summary>
        /// After a culture change the header and frame names are raised again, and a full probe
        /// update reformats the position strings with the new display formatting.
        /// </summary>
        public override void OnCultureChanged()
        {
            base.OnCultureChanged();
            RaisePropertyChanged(nameof(WindowHeaderString));
            RaisePropertyChanged(nameof(ReferenceFrameName));
            ProcessProbeUpdate();
        }

        #endregion

        #region Top Labels

        /// <summary>
        /// Name of whatever the deltas are measured to; set only through UpdateResultName.
        /// </summary>
        public string ResultName
        {
            get => _resultName;
            set
            {
                if (value == _resultName)
                    return;
                _resultName = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Picks the label for the result. A projected point inside a point group is shown as
        /// group/point, so point P1 in group G gives "G/P1"; any other projected toy gives its own
        /// name. With no target argument it falls back to the ProjectTo list: an empty or missing
        /// list gives the instrument's name, or a localized default when there is no instrument
        /// view model. One toy gives that toy's name, and any other case, including a single entry
        /// that is not a toy, gives the multiple-objects string.
        /// </summary>
        private void UpdateResultName(GARSALIA.Geometry.IProjectionTarget projectionTarget = null)
        {
            string newName;

            if (projectionTarget is GARSALIA.Data.Framework.Toy projectionToy)
            {
                if (projectionToy is GARSALIA.Data.Metrology.PointToy projectedRemotePoint &&
                    projectedRemotePoint.GetParent() is GARSALIA.Data.Metrology.PointGroupToy projectedParent)
                {
                    newName = projectedParent.Name + "/" + projectionToy.Name;
                }
                else
                {
                    newName = projectionToy.Name;
                }
            }
            else
            {
                var projectedTo = ToyViewModel.ProjectTo;
                if (projectedTo == null || projectedTo.Count == 0)
                {
                    newName = InstToyVm?.Name.BindableText ?? Strings.Instrument;
                }
                else
                {
                    newName = (projectedTo.Count == 1 && projectedTo[0] is GARSALIA.Data.Framework.Toy toy)
                          ? toy.Name
                          : PropertyStrings.MultipleObjects;
                }
            }

            ResultName = newName;
        }

        #endregion

        #region Bindable Props (X)

        /// <summary>
        /// The distance in X from the probe to the target pose (current target or target alignment 
        /// frame depending on alignment status) in the units of current feedback display frame
        /// </summary>
        /// <remarks>
        /// X displayed can be very slightly nonzero at Mag 0. This is because PosX is stored as double, 
        /// and floating-point arithmetic can result in imprecise values close to but not exactly at zero.
        /// </remarks>
        public string PosX
        {
            get => _posX;
            set
            {
                if (value == _posX)
                    return;
                _posX = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Tolerance pack for X; UpdateTolerancePacks assigns a freshly built pack on each pass and
        /// UpdateContextData copies it into the row.
        /// </summary>
        public WWTolerancePack XTol
        {
            get => _xTol;
            set
            {
                if (value == _xTol)
                    return;
                _xTol = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Editor for the lower X bound, created on first read. The null-conditional reads together
        /// with "== true" make a missing tolerance count as hidden, and locking the toy disables
        /// editing.
        /// </summary>
        [Refreshable]
        public LengthValue XLow
            => _xLow ??= new LengthValue(() => Facade, null, DisplayProperties.DisplayPropertyTooltip.None, false)
            {
                DataSource = () => ToyViewModel.Tolerance?.XTol.Lower,
                VisibilityCheck = () => ToyViewModel.Tolerance?.XTol.UseLower == true,
                EnabledCheck = () => !Toy.Locked
            };

        /// <summary>
        /// Upper X bound editor, built the same way as XLow but reading Upper and UseUpper.
        /// </summary>
        [Refreshable]
        public LengthValue XHigh
            => _xHigh ??= new LengthValue(() => Facade, null, DisplayProperties.DisplayPropertyTooltip.None, false)
            {
                DataSource = () => ToyViewModel.Tolerance?.XTol.Upper,
                VisibilityCheck = () => ToyViewModel.Tolerance?.XTol.UseUpper == true,
                EnabledCheck = () => !Toy.Locked
            };

        /// <summary>
        /// Toggle that shows whether an X zeroing offset is stored. On a user change the lambda
        /// reads the field, which is assigned by the time the lambda runs, and builds a command
        /// that either captures the current X delta or clears the offset.
        /// </summary>
        [Refreshable]
        public BoolValue ZeroXValue
        {
            get
            {
                if (_zeroXValue == null)
                {
                    _zeroXValue = new BoolValue(null)
                    {
                        DataSource = () => ToyViewModel.OffsetX.HasValue,
                        OnUserChanged = () => GetCommandForSettingZeroingOffset(_zeroXValue.BuildingValue, WatchWindowComponent.X),
                        EnabledCheck = () => !Toy.Locked
                    };
                }
                return _zeroXValue;
            }
        }

        /// <summary>
        /// Row visibility toggle for X; each change becomes a SetViewModelPropertyCommand that
        /// writes ShowDx on the toy view model through its reflected member, labelled with the
        /// toggle-component text.
        /// </summary>
        [Refreshable]
        public BoolValue ShowDxValue
        {
            get
            {
                if (_showDxValue == null)
                {
                    _showDxValue = new BoolValue(null)
                    {
                        DataSource = () => ToyViewModel.ShowDx,
                        CommandWhenChanged = (val) => new SetViewModelPropertyCommand(
                            Facade,
                            ReflectionExtensions.GetPropOrField(ToyViewModel, nameof(ToyViewModel.ShowDx)),
                            Toy,
                            toyVm => toyVm, // Passing in ToyViewModelForToySetting and returning same.
                            val,
                            () => PropertyStrings.ToggleWatchWindowComponent),
                        EnabledCheck = () => !Toy.Locked
                    };
                }
                return _showDxValue;
            }
        }
        #endregion

        #region Bindable Props (Y)

        /// <summary>
        /// The distance in Y from the probe to the target pose (current target or target alignment 
        /// frame depending on alignment status), measured in current feedback display frame
        /// </summary>
        public string PosY
        {
            get => _posY;
            set
            {
                if (value == _posY)
                    return;
                _posY = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Tolerance pack for Y, replaced on each UpdateTolerancePacks pass.
        /// </summary>
        public WWTolerancePack YTol
        {
            get => _yTol;
            set
            {
                if (value == _yTol)
                    return;
                _yTol = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Lower Y bound editor, hidden when the toy view model has no tolerance or the lower bound
        /// is switched off.
        /// </summary>
        [Refreshable]
        public LengthValue YLow
           => _yLow ??= new LengthValue(() => Facade, null, DisplayProperties.DisplayPropertyTooltip.None, false)
           {
               DataSource = () => ToyViewModel.Tolerance?.YTol.Lower,
               VisibilityCheck = () => ToyViewModel.Tolerance?.YTol.UseLower == true,
               EnabledCheck = () => !Toy.Locked
           };

        /// <summary>
        /// Upper Y bound editor; same rules as YLow for the upper bound.
        /// </summary>
        [Refreshable]
        public LengthValue YHigh
          => _yHigh ??= new LengthValue(() => Facade, null, DisplayProperties.DisplayPropertyTooltip.None, false)
          {
              DataSource = () => ToyViewModel.Tolerance?.YTol.Upper,
              VisibilityCheck = () => ToyViewModel.Tolerance?.YTol.UseUpper == true,
              EnabledCheck = () => !Toy.Locked
          };

        /// <summary>
        /// Y zeroing toggle; works the same way as ZeroXValue with the Y component.
        /// </summary>
        [Refreshable]
        public BoolValue ZeroYValue
        {
            get
            {
                if (_zeroYValue == null)
                {
                    _zeroYValue = new BoolValue(null)
                    {
                        DataSource = () => ToyViewModel.OffsetY.HasValue,
                        OnUserChanged = () => GetCommandForSettingZeroingOffset(_zeroYValue.BuildingValue, WatchWindowComponent.Y),
                        EnabledCheck = () => !Toy.Locked
                    };
                }
                return _zeroYValue;
            }
        }

        /// <summary>
        /// Row visibility toggle for Y, written to ShowDy through a command.
        /// </summary>
        [Refreshable]
        public BoolValue ShowDyValue
        {
            get
            {
                if (_showDyValue == null)
                {
                    _showDyValue = new BoolValue(null)
                    {
                        DataSource = () => ToyViewModel.ShowDy,
                        CommandWhenChanged = (val) => new SetViewModelPropertyCommand(
                            Facade,
                            ReflectionExtensions.GetPropOrField(ToyViewModel, nameof(ToyViewModel.ShowDy)),
                            Toy,
                            toyVm => toyVm, // Passing in ToyViewModelForToySetting and returning same.
                            val,
                            () => PropertyStrings.ToggleWatchWindowComponent),
                        EnabledCheck = () => !Toy.Locked
                    };
                }
                return _showDyValue;
            }
        }

        #endregion

        #region Bindable Props (Z)

        /// <summary>
        /// The distance in Z from the probe to the target pose (current target or target alignment 
        /// frame depending on alignment status), measured in current feedback display frame
        /// </summary>
        public string PosZ
        {
            get => _posZ;
            set
            {
                if (value == _posZ)
                    return;
                _posZ = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Tolerance pack for Z; Z has no row of its own in the two row contexts.
        /// </summary>
        public WWTolerancePack ZTol
        {
            get => _zTol;
            set
            {
                if (value == _zTol)
                    return;
                _zTol = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Lower Z bound editor; same visibility and enable rules as the X editors.
        /// </summary>
        [Refreshable]
        public LengthValue ZLow
            => _zLow ??= new LengthValue(() => Facade, null, DisplayProperties.DisplayPropertyTooltip.None, false)
            {
                DataSource = () => ToyViewModel.Tolerance?.ZTol.Lower,
                VisibilityCheck = () => ToyViewModel.Tolerance?.ZTol.UseLower == true,
                EnabledCheck = () => !Toy.Locked
            };

        /// <summary>
        /// Upper Z bound editor.
        /// </summary>
        [Refreshable]
        public LengthValue ZHigh
            => _zHigh ??= new LengthValue(() => Facade, null, DisplayProperties.DisplayPropertyTooltip.None, false)
            {
                DataSource = () => ToyViewModel.Tolerance?.ZTol.Upper,
                VisibilityCheck = () => ToyViewModel.Tolerance?.ZTol.UseUpper == true,
                EnabledCheck = () => !Toy.Locked
            };

        /// <summary>
        /// Unlike X and Y, this toggle is also disabled while the pane is invalid, which is why
        /// UpdateContextData refreshes it by hand on each pass.
        /// </summary>
        [Refreshable]
        public BoolValue ZeroZValue
        {
            get
            {
                if (_zeroZValue == null)
                {
                    _zeroZValue = new BoolValue(null)
                    {
                        DataSource = () => ToyViewModel.OffsetZ.HasValue,
                        OnUserChanged = () => GetCommandForSettingZeroingOffset(_zeroZValue.BuildingValue, WatchWindowComponent.Z),
                        EnabledCheck = () => !Toy.Locked && !Invalid
                    };
                }
                return _zeroZValue;
            }
        }

        /// <summary>
        /// Visibility toggle for Z, written to ShowDz through a command.
        /// </summary>
        [Refreshable]
        public BoolValue ShowDzValue
        {
            get
            {
                if (_showDzValue == null)
                {
                    _showDzValue = new BoolValue(null)
                    {
                        DataSource = () => ToyViewModel.ShowDz,
                        CommandWhenChanged = (val) => new SetViewModelPropertyCommand(
                            Facade,
                            ReflectionExtensions.GetPropOrField(ToyViewModel, nameof(ToyViewModel.ShowDz)),
                            Toy,
                            toyVm => toyVm, // Passing in ToyViewModelForToySetting and returning same.
                            val,
                            () => PropertyStrings.ToggleWatchWindowComponent),
                        EnabledCheck = () => !Toy.Locked
                    };
                }
                return _showDzValue;
            }
        }
        #endregion

        #region Bindable Props (R)

        /// <summary>
        /// Radial distance in the XY plane of the display frame, formatted with offsets applied;
        /// shown in the first row when the axis display is cylindrical.
        /// </summary>
        public string PosR
        {
            get => _posR;
            set
            {
                if (value == _posR)
                    return;
                _posR = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Tolerance pack for r, built from the toy view model's RTolerance rather than from its
        /// Tolerance.
        /// </summary>
        public WWTolerancePack RTol
        {
            get => _rTol;
            set
            {
                if (value == _rTol)
                    return;
                _rTol = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Lower r bound editor, reading RTolerance directly; a null RTolerance hides it.
        /// </summary>
        [Refreshable]
        public LengthValue RLow
            => _rLow ??= new LengthValue(() => Facade, null, DisplayProperties.DisplayPropertyTooltip.None, false)
            {
                DataSource = () => ToyViewModel.RTolerance?.Lower,
                VisibilityCheck = () => ToyViewModel.RTolerance?.UseLower == true,
                EnabledCheck = () => !Toy.Locked
            };

        /// <summary>
        /// Upper r bound editor, reading RTolerance directly.
        /// </summary>
        [Refreshable]
        public LengthValue RHigh
            => _rHigh ??= new LengthValue(() => Facade, null, DisplayProperties.DisplayPropertyTooltip.None, false)
            {
                DataSource = () => ToyViewModel.RTolerance?.Upper,
                VisibilityCheck = () => ToyViewModel.RTolerance?.UseUpper == true,
                EnabledCheck = () => !Toy.Locked
            };

        /// <summary>
        /// r zeroing toggle; works the same way as ZeroXValue with the R component.
        /// </summary>
        [Refreshable]
        public BoolValue ZeroRValue
        {
            get
            {
                if (_zeroRValue == null)
                {
                    _zeroRValue = new BoolValue(null)
                    {
                        DataSource = () => ToyViewModel.OffsetR.HasValue,
                        OnUserChanged = () => GetCommandForSettingZeroingOffset(_zeroRValue.BuildingValue, WatchWindowComponent.R),
                        EnabledCheck = () => !Toy.Locked
                    };
                }
                return _zeroRValue;
            }
        }

        /// <summary>
        /// Visibility toggle for the r row, written to ShowDr through a command.
        /// </summary>
        [Refreshable]
        public BoolValue ShowDrValue
        {
            get
            {
                if (_showDrValue == null)
                {
                    _showDrValue = new BoolValue(null)
                    {
                        DataSource = () => ToyViewModel.ShowDr,
                        CommandWhenChanged = (val) => new SetViewModelPropertyCommand(
                            Facade,
                            ReflectionExtensions.GetPropOrField(ToyViewModel, nameof(ToyViewModel.ShowDr)),
                            Toy,
                            toyVm => toyVm, // Passing in ToyViewModelForToySetting and returning same.
                            val,
                            () => PropertyStrings.ToggleWatchWindowComponent),
                        EnabledCheck = () => !Toy.Locked
                    };
                }
                return _showDrValue;
            }
        }
        #endregion

        #region Bindable Props (Theta)

        /// <summary>
        /// The angular distance in the XY plane from the probe to the target pose (current target 
        /// or target alignment frame depending on alignment status), measured in current feedback 
        /// display frame
        /// </summary>
        public string PosTheta
        {
            get => _posTheta;
            set
            {
                if (value == _posTheta)
                    return;
                _posTheta = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Tolerance pack for theta, built from ThetaTolerance.
        /// </summary>
        public WWTolerancePack ThetaTol
        {
            get => _thetaTol;
            set
            {
                if (value == _thetaTol)
                    return;
                _thetaTol = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Angle editor for the lower theta bound. Unlike the length editors it reads
        /// ThetaTolerance without a null-conditional, so ThetaTolerance must be non-null whenever
        /// these lambdas run.
        /// </summary>
        [Refreshable]
        public AngleValue ThetaLow
            => _thetaLow ??= new AngleValue(() => Facade, null, DisplayProperties.DisplayPropertyTooltip.None, false)
            {
                DataSource = () => ToyViewModel.ThetaTolerance.Lower,
                VisibilityCheck = () => ToyViewModel.ThetaTolerance.UseLower,
                EnabledCheck = () => !Toy.Locked
            };

        /// <summary>
        /// Angle editor for the upper theta bound, with the same non-null requirement on
        /// ThetaTolerance.
        /// </summary>
        [Refreshable]
        public AngleValue ThetaHigh
            => _thetaHigh ??= new AngleValue(() => Facade, null, DisplayProperties.DisplayPropertyTooltip.None, false)
            {
                DataSource = () => ToyViewModel.ThetaTolerance.Upper,
                VisibilityCheck = () => ToyViewModel.ThetaTolerance.UseUpper,
                EnabledCheck = () => !Toy.Locked
            };

        /// <summary>
        /// Theta zeroing toggle; GetCommandForSettingZeroingOffset treats Theta as an angle when it
        /// converts the captured value.
        /// </summary>
        [Refreshable]
        public BoolValue ZeroThetaValue
        {
            get
            {
                if (_zeroThetaValue == null)
                {
                    _zeroThetaValue = new BoolValue(null)
                    {
                        DataSource = () => ToyViewModel.OffsetTheta.HasValue,
                        OnUserChanged = () => GetCommandForSettingZeroingOffset(_zeroThetaValue.BuildingValue, WatchWindowComponent.Theta),
                        EnabledCheck = () => !Toy.Locked
                    };
                }
                return _zeroThetaValue;
            }
        }

        /// <summary>
        /// Visibility toggle for the theta row, written to ShowTheta through a command.
        /// </summary>
        [Refreshable]
        public BoolValue ShowThetaValue
        {
            get
            {
                if (_showThetaValue == null)
                {
                    _showThetaValue = new BoolValue(null)
                    {
                        DataSource = () => ToyViewModel.ShowTheta,
                        CommandWhenChanged = (val) => new SetViewModelPropertyCommand(
                            Facade,
                            ReflectionExtensions.GetPropOrField(ToyViewModel, nameof(ToyViewModel.ShowTheta)),
                            Toy,
                            toyVm => toyVm, // Passing in ToyViewModelForToySetting and returning same.
                            val,
                            () => PropertyStrings.ToggleWatchWindowComponent),
                        EnabledCheck = () => !Toy.Locked
                    };
                }
                return _showThetaValue;
            }
        }

        #endregion

        #region Bindable Props (Mag)

        /// <summary>
        /// Distance to the target with offsets applied. With projection it comes from the signed
        /// distance, so it can be negative; without projection it is the length of the probe
        /// coordinate vector.
        /// </summary>
        public string Mag
        {
            get => _mag;
            set
            {
                if (value == _mag)
                    return;
                _mag = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Tolerance pack for the magnitude.
        /// </summary>
        public WWTolerancePack MagTol
        {
            get => _magTol;
            set
            {
                if (value == _magTol)
                    return;
                _magTol = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Lower magnitude bound editor, using the same null handling as the X editors.
        /// </summary>
        [Refreshable]
        public LengthValue MagLow
            => _magLow ??= new LengthValue(() => Facade, null, DisplayProperties.DisplayPropertyTooltip.None, false)
            {
                DataSource = () => ToyViewModel.Tolerance?.MagTol.Lower,
                VisibilityCheck = () => ToyViewModel.Tolerance?.MagTol.UseLower == true,
                EnabledCheck = () => !Toy.Locked
            };

        /// <summary>
        /// Upper magnitude bound editor.
        /// </summary>
        [Refreshable]
        public LengthValue MagHigh
            => _magHigh ??= new LengthValue(() => Facade, null, DisplayProperties.DisplayPropertyTooltip.None, false)
            {
                DataSource = () => ToyViewModel.Tolerance?.MagTol.Upper,
                VisibilityCheck = () => ToyViewModel.Tolerance?.MagTol.UseUpper == true,
                EnabledCheck = () => !Toy.Locked
            };

        /// <summary>
        /// Magnitude zeroing toggle; like ZeroZValue it is also disabled while the pane is invalid.
        /// </summary>
        [Refreshable]
        public BoolValue ZeroMagValue
        {
            get
            {
                if (_zeroMagValue == null)
                {
                    _zeroMagValue = new BoolValue(null)
                    {
                        DataSource = () => ToyViewModel.OffsetMag.HasValue,
                        OnUserChanged = () => GetCommandForSettingZeroingOffset(_zeroMagValue.BuildingValue, WatchWindowComponent.Mag),
                        EnabledCheck = () => !Toy.Locked && !Invalid
                    };
                }
                return _zeroMagValue;
            }
        }

        /// <summary>
        /// The only toggle here created with a label, the localized Magnitude text; changes write
        /// ShowMag through a command.
        /// </summary>
        [Refreshable]
        public BoolValue ShowMagValue
        {
            get
            {
                if (_showMagValue == null)
                {
                    _showMagValue = new BoolValue(() => PropertyStrings.Magnitude)
                    {
                        DataSource = () => ToyViewModel.ShowMag,
                        CommandWhenChanged = (val) => new SetViewModelPropertyCommand(
                            Facade,
                            ReflectionExtensions.GetPropOrField(ToyViewModel, nameof(ToyViewModel.ShowMag)),
                            Toy,
                            toyVm => toyVm, // Passing in ToyViewModelForToySetting and returning same.
                            val,
                            () => PropertyStrings.ToggleWatchWindowComponent),
                        EnabledCheck = () => !Toy.Locked
                    };
                }
                return _showMagValue;
            }
        }

        #endregion

        #region Bindable Props (Shared Across Axes)

        /// <summary>
        /// Choice between the coordinate systems; the options are every value of the
        /// CoordinateSystem enum, and a user change writes CoordinateDisplay through a command.
        /// SetDataContexts and UpdateContextData branch on its BuildingValue.
        /// </summary>
        [Refreshable]
        public SelectableValue<CoordinateSystem> AxisDisplay
        {
            get
            {
                if (_axisDisplay == null)
                {
                    _axisDisplay = new SelectableValue<CoordinateSystem>(
                        false,
                        () => Enum.GetValues(typeof(CoordinateSystem)).Cast<CoordinateSystem>(),
                        () => ToyViewModel.CoordinateDisplay,
                        () => null)
                    {
                        OnUserChanged = () => new SetViewModelPropertyCommand(
                            Facade,
                            ReflectionExtensions.GetPropOrField(ToyViewModel, nameof(ToyViewModel.CoordinateDisplay)),
                            Toy,
                            toyVm => toyVm, // Passing in ToyViewModelForToySetting and returning same.
                            _axisDisplay.BuildingValue,
                            () => Strings.SetWatchWindowCoordinateSystem),
                        EnabledCheck = () => !Toy.Locked
                    };
                }
                return _axisDisplay;
            }
        }

        /// <summary>
        /// Toggle for ShowXYZ; unlike the per-axis toggles it sets no EnabledCheck, so the toy's
        /// lock is not consulted here.
        /// </summary>
        [Refreshable]
        public BoolValue ShowXYZValue
        {
            get
            {
                if (_showXYZValue == null)
                {
                    _showXYZValue = new BoolValue(null)
                    {
                        DataSource = () => ToyViewModel.ShowXYZ,
                        CommandWhenChanged = (val) => new SetViewModelPropertyCommand(
                            Facade,
                            ReflectionExtensions.GetPropOrField(ToyViewModel, nameof(ToyViewModel.ShowXYZ)),
                            Toy,
                            toyVm => toyVm, // Passing in ToyViewModelForToySetting and returning same.
                            val,
                            () => Strings.ToggleWatchWindowErrors)
                    };
                }
                return _showXYZValue;
            }
        }

        /// <summary>
        /// Toggle for ShowTolerance, enabled only when at least one of the general, r or theta
        /// tolerances reports IsActive.
        /// </summary>
        [Refreshable]
        public BoolValue ShowToleranceValue
        {
            get
            {
                if (_showToleranceValue == null)
                {
                    _showToleranceValue = new BoolValue(null)
                    {
                        DataSource = () => ToyViewModel.ShowTolerance,
                        CommandWhenChanged = (val) => new SetViewModelPropertyCommand(
                            Facade,
                            ReflectionExtensions.GetPropOrField(ToyViewModel, nameof(ToyViewModel.ShowTolerance)),
                            Toy,
                            toyVm => toyVm, // Passing in ToyViewModelForToySetting and returning same.
                            val,
                            () => Strings.ToggleWatchWindowTolerances),
                        EnabledCheck = () => ToyViewModel.Tolerance.IsActive() || 
                                            ToyViewModel.RTolerance.IsActive() ||
                                            ToyViewModel.ThetaTolerance.IsActive()
                    };
                }
                return _showToleranceValue;
            }
        }

        /// <summary>
        /// Toggle for ShowHighLow, labelled as the error bars setting; like ShowXYZValue it has no
        /// EnabledCheck.
        /// </summary>
        [Refreshable]
        public BoolValue ShowErrorBarsDisplay
        {
            get
            {
                if (_showErrorBarsDisplay == null)
                {
                    _showErrorBarsDisplay = new BoolValue(null)
                    {
                        DataSource = () => ToyViewModel.ShowHighLow,
                        CommandWhenChanged = (val) => new SetViewModelPropertyCommand(
                            Facade,
                            ReflectionExtensions.GetPropOrField(ToyViewModel, nameof(ToyViewModel.ShowHighLow)),
                            Toy,
                            toyVm => toyVm, // Passing in ToyViewModelForToySetting and returning same.
                            val,
                            () => PropertyStrings.ToggleWatchWindowErrorBars)
                    };
                }
                return _showErrorBarsDisplay;
            }
        }

        #endregion

        /// <summary>
        /// Builds the command behind every zeroing toggle. When switching on, it asks
        /// WatchWindowManager for the component's current delta in display units without offsets
        /// and converts it to building units as an angle for Theta or a length for the others. For
        /// example, if the display is in millimetres and building units are metres, a current X of
        /// 2.5 is stored as 0.0025. Switching off, or having no current value, leaves the offset
        /// null, so the command clears it.
        /// </summary>
        private ICommandBase GetCommandForSettingZeroingOffset(bool isTurningOn, WatchWindowComponent component)
        {
            double? newZero = null;

            if (isTurningOn)
            {
                double? currentVal = WatchWindowManager.GetCurrentDeltaInDisplayButWithoutOffsets(Toy, component);
                if (currentVal.HasValue)
                {
                    if (component == WatchWindowComponent.Theta)
                    {
                        newZero = Facade.Building.Converter.ToBuilding(new DisplayAngle(currentVal.Value, Facade.Building.Converter.DisplayFormatter));
                    }
                    else
                    {
                        newZero = Facade.Building.Converter.ToBuilding(new DisplayLength(currentVal.Value, Facade.Building.Converter.DisplayFormatter));
                    }
                }
            }

            return new SetWatchWindowZeroOffsetCommand(Facade, Toy, newZero, component);
        }

        #region Reference frame string.

        /// <summary>
        /// Name of the toy's reference frame view model, or the localized working-frame name when
        /// the toy has no frame; ProcessProbeUpdate uses the working frame in that case as well.
        /// </summary>
        public string ReferenceFrameName => Toy.GetFrameOfReference()?.GetViewModel(Facade).Name.BindableText ?? Strings.Working_Frame;

        #endregion

        #region Values from the back


        /// <summary>
        /// True while the instrument cannot measure; set through SetValid and read by the tolerance
        /// packs and the Z and magnitude zeroing toggles.
        /// </summary>
        public bool Invalid
        {
            get => _invalid;
            set
            {
                if (value == _invalid) return;
                _invalid = value;
                RaisePropertyChanged();
            }
        }


        // Variables that store the actual numbers in display units.
        public double DeltaXDisplay { get; private set; }
        public double DeltaYDisplay { get; private set; }
        public double DeltaZDisplay { get; private set; }
        public double DeltaMagDisplay { get; private set; }
        public double DeltaRDisplay { get; private set; }
        public double DeltaThetaDisplay { get; private set; }


        // Accepts new position data.
        public async void ReceiveProbeUpdate()
        {
            if (_updateInProgress)
                return;
            _updateInProgress = true;

            ProcessProbeUpdate();

            _updateInProgress = false;
        }

        #region Completion of an EmulationPosUpdate

        /// <summary>
        /// Recomputes the whole display under the projection lock. It exits early when disposed,
        /// closes the window when either view model is missing, and resets everything while
        /// invalid. Otherwise it derives the raw deltas either from the probe point alone or by
        /// projecting onto the targets, then applies offsets, formats strings, builds tolerance
        /// packs and updates the rows.
        /// </summary>
        public void ProcessProbeUpdate()
        {
            lock (_projectionTaskLocker)
            {
                if (_disposed) return;

                // A missing instrument or toy view model means the window has nothing to show, so
                // it asks the manager to close it rather than compute.
                if (InstToyVm == null || ToyViewModel == null)
                {
                    WatchWindowManager.CloseWatchWindow(this);
                    return;
                }

                // Passing nulls gives packs with no values and with Valid false, because Invalid
                // is true at this point.
                if (Invalid)
                {
                    // Instrument invalid (disused, disconnected, not alive and well, etc.)
                    // Mark the whole thing invalid and get out of here.
                    UpdateTolerancePacks(null, null, null, null, null, null);
                    UpdateContextData();
                    UpdateResultName();
                    SetHighlight(null);
                    return;
                }

                // The instrument toy and its last position update are read once so the whole pass
                // uses the same sample.
                var f = InstToyVm.Toy; // Ref to instrument so we don't keep querying this
                var p = f.LastPositionUpdate;
                var pm = ToyViewModel;
                // wf and pf are both the building converter; wf is used for building units and
                // back-conversion, pf for display conversion and formatting.
                var wf = Facade.Building.Converter;
                //For displayed values
                var pf = Facade.Building.Converter;
                var globalUnits = wf.BuildingUnits;
                IDisplayFormatter df = pf.DisplayFormatter;

                // Find the GlobalUnit to DisplayUnit conversion factors
                var lengthDisplayFactor =
                    UnitOfLength.GetConversionFactor(globalUnits.LengthUnits, df.LengthUnits);
                var angleDisplayFactor =
                    UnitOfAngle.GetConversionFactor(globalUnits.AngleUnits, df.AngleUnits);


                // A null ProjectToValid ends the pass with the previous values and rows left as
                // they were.
                var projectTo = pm?.ProjectToValid;
                if (projectTo == null)
                    return;


                // Update the global coordinates and find the local values
                // Use existing alignment, if none exists, just zero everything to the working frame
                var frame = Toy.GetFrameOfReference() ?? wf.WorkingFrameToy;

                if (projectTo.Count == 0)
                {
                    // Not projecting to anything.  Measure deltas from instrument to probe tip.
                    SetHighlight(null);
                    UpdateResultName();

                    // Without targets the delta is the probe point itself in frame coordinates, so
                    // magnitude is its length and r/theta come from its cylindrical form. Only
                    // theta is scaled, because x, y and z are already in display units.
                    var cartPos = p.Point;
                    var cartDisplay = pf.ToDisplayCoordinate(frame.Frame, cartPos).Value;

                    DeltaXDisplay = cartDisplay.x;
                    DeltaYDisplay = cartDisplay.y;
                    DeltaZDisplay = cartDisplay.z;

                    DeltaMagDisplay = cartDisplay.Length();

                    var cylPos = new NVectorCylindric(cartDisplay);

                    DeltaRDisplay = cylPos.r;
                    DeltaThetaDisplay = cylPos.theta * angleDisplayFactor;
                }
                else
                {
                    // The projection task is built once per target set and then reused on every
                    // probe update; a new one is built when the target set changes or after the
                    // Deleted handler on the toy view model sets it back to null.
                    if (_projectionTask == null || !_projectionTargets.SequenceEqual(projectTo.Cast<object>()))
                    {
                        ProjectionSettings pSettings = new ProjectionSettings();

                        _projectionTask = new ProjectionTask(projectTo, pSettings);
                        _projectionTargets = projectTo.Cast<object>().ToArray();
                    }

                    // Project to the target and cache the result for the next refresh

                    if (!_projectionTask.ProjectPoint(p) || !_projectionTask.Results.Any())
                    {
                        SetHighlight(null);

                        DeltaRDisplay = DeltaThetaDisplay = DeltaMagDisplay 
                                      = DeltaZDisplay = DeltaYDisplay = DeltaXDisplay = 0;
                        ClearDisplayedValues();
                        UpdateResultName();
                        UpdateTolerancePacks(null, null, null, null, null, null);
                        UpdateContextData();

                        return;
                    }

                    // Only the first projection result is shown, even when several targets produce
                    // results.
                    var projdata = _projectionTask.Results[0];
                    var target = _projectionTask.GetObjectProjectedTo(projdata);
                    IToyViewModel targetViewModel;

                    // When the target toy matches the one already highlighted, that view model is
                    // reused, which also lets SetHighlight's early return skip re-highlighting.
                    if ((_highlightedVm as GARSALIA.Data.Framework.IExposeToy<GARSALIA.Data.Framework.Toy>)?.GetToy() == target)
                    {
                        targetViewModel = _highlightedVm;
                    }
                    else
                    {
                        // The projected object is cast to a toy; an object of another type makes
                        // this cast throw InvalidCastException.
                        targetViewModel = Facade.ViewModelManager.ViewModelForToy((GARSALIA.Data.Framework.Toy)target);
                    }

                    // Passes the path of the CAD feature projected to, or null. SetHighlight stores
                    // and compares that value as the CAD entity path, so this branch only ever
                    // unhighlights a CAD sub-item when that stored value is non-null.
                    SetHighlight(targetViewModel, _projectionTask.GetCadProjectionFeaturePathOrNull);
                    UpdateResultName(target);


                    // The delta is a free vector, so converting it to display changes its
                    // orientation and units but applies no translation. Magnitude uses the signed
                    // distance instead of the vector length, so a distance of -0.002 with a factor
                    // of 1000 displays as -2.
                    var cartDiff = _projectionTask.GetDelta(projdata);
                    var diffDisplay = pf.ToDisplayFreeVector(frame.Frame, cartDiff).Value;

                    DeltaXDisplay = diffDisplay.x;
                    DeltaYDisplay = diffDisplay.y;
                    DeltaZDisplay = diffDisplay.z;
                    DeltaMagDisplay = projdata.SignedDistance * lengthDisplayFactor;

                    var cylDiff = new NVectorCylindric(diffDisplay);

                    DeltaRDisplay = cylDiff.r;
                    DeltaThetaDisplay = cylDiff.theta * angleDisplayFactor;
                }


                #region Compute Nominal Display

                // At this point the Delta(X, Y, Z, Mag, R, and Theta) Values have been stored in the instance.

                // First with raw values.
                // Apply zeroing offsets.
                var x = DeltaXDisplay;
                var y = DeltaYDisplay;
                var z = DeltaZDisplay;
                var r = DeltaRDisplay;
                var theta = DeltaThetaDisplay;
                var mag = DeltaMagDisplay;

                var offsetX = ToyViewModel.OffsetX;
                var offsetY = ToyViewModel.OffsetY;
                var offsetZ = ToyViewModel.OffsetZ;
                var offsetR = ToyViewModel.OffsetR;
                var offsetTheta = ToyViewModel.OffsetTheta;
                var offsetMag = ToyViewModel.OffsetMag;

                if (offsetX.HasValue)
                    x -= offsetX.Value * lengthDisplayFactor;

                if (offsetY.HasValue)
                    y -= offsetY.Value * lengthDisplayFactor;

                if (offsetZ.HasValue)
                    z -= offsetZ.Value * lengthDisplayFactor;

                if (offsetR.HasValue)
                    r -= offsetR.Value * lengthDisplayFactor;

                if (offsetTheta.HasValue)
                    theta -= offsetTheta.Value * angleDisplayFactor;

                if (offsetMag.HasValue)
                    mag -= offsetMag.Value * lengthDisplayFactor;

                // Wrapping the offset values in display quantities gives both the formatted text
                // and a way back to building units for the tolerance packs.
                var displayX = new DisplayLength(x, Facade.Building.Converter.DisplayFormatter);
                var displayY = new DisplayLength(y, Facade.Building.Converter.DisplayFormatter);
                var displayZ = new DisplayLength(z, Facade.Building.Converter.DisplayFormatter);
                var displayR = new DisplayLength(r, Facade.Building.Converter.DisplayFormatter);
                var displayTheta = new DisplayAngle(theta, Facade.Building.Converter.DisplayFormatter);
                var displayMag = new DisplayLength(mag, Facade.Building.Converter.DisplayFormatter);

                // Then with unit strings (positive value has extra white space to improve legibility).
                PosX = x < 0 ? displayX.DisplayValue : "\u205F\u205F" + displayX.DisplayValue; // Extra white space for positive value.
                PosY = y < 0 ? displayY.DisplayValue : "\u205F\u205F" + displayY.DisplayValue; // Extra white space for positive value.
                PosZ = z < 0 ? displayZ.DisplayValue : "\u205F\u205F" + displayZ.DisplayValue; // Extra white space for positive value.
                PosR = r < 0 ? displayR.DisplayValue : "\u205F\u205F" + displayR.DisplayValue; // Extra white space for positive value.
                PosTheta = theta < 0 ? displayTheta.DisplayValue : "\u205F\u205F" + displayTheta.DisplayValue; // Extra white space for positive value.
                Mag = mag < 0 ? displayMag.DisplayValue : "\u205F\u205F" + displayMag.DisplayValue; // Extra white space for positive value.


                // Compute the X, Y, Z, Mag, R and Theta Tol value
                double buildingX = wf.ToBuilding(displayX);
                double buildingY = wf.ToBuilding(displayY);
                double buildingZ = wf.ToBuilding(displayZ);
                double buildingR = wf.ToBuilding(displayR);
                double buildingTheta = wf.ToBuilding(displayTheta);
                double buildingMag = wf.ToBuilding(displayMag);


                //update the TolPack
                UpdateTolerancePacks(buildingX, buildingY, buildingZ,
                    buildingR, buildingTheta, buildingMag);
                #endregion

                // Copies the new strings and packs into the two rows so their bindings refresh.
                UpdateContextData();
            }
        }

        /// <summary>
        /// Flips Invalid, clears the strings when invalid, and always runs a full probe update so
        /// the packs, rows and highlight match the new state.
        /// </summary>
        public void SetValid(bool valid)
        {
            Invalid = !valid;
            if (!valid)
            {
                ClearDisplayedValues();
            }
            ProcessProbeUpdate();
        }

        /// <summary>
        /// Resets all six formatted strings to the placeholder; the raw Delta values are left
        /// untouched.
        /// </summary>
        private void ClearDisplayedValues()
        {
            PosX = PosY = PosZ = Mag = PosR = PosTheta = NoDataString;
        }

        /// <summary>
        /// Builds six new packs marked valid when the pane is not invalid. Values are copied only
        /// when all six inputs are present, so passing nulls yields packs without values. If the
        /// toy view model is missing, it returns before publishing and the previous packs stay
        /// bound.
        /// </summary>
        private void UpdateTolerancePacks(double? buildingX, double? buildingY, double? buildingZ,
                                    double? buildingR, double? buildingTheta, double? buildingMag)
        {
            var xTol = new WWTolerancePack { Valid = !Invalid };
            var yTol = new WWTolerancePack { Valid = !Invalid };
            var zTol = new WWTolerancePack { Valid = !Invalid };
            var rTol = new WWTolerancePack { Valid = !Invalid };
            var thetaTol = new WWTolerancePack { Valid = !Invalid };
            var magTol = new WWTolerancePack { Valid = !Invalid };

            if (buildingX != null &&
                buildingY != null &&
                buildingZ != null &&
                buildingR != null &&
                buildingTheta != null &&
                buildingMag != null)
            {
                xTol.Value = (double)buildingX;
                yTol.Value = (double)buildingY;
                zTol.Value = (double)buildingZ;
                rTol.Value = (double)buildingR;
                thetaTol.Value = (double)buildingTheta;
                magTol.Value = (double)buildingMag;
            }

            var tolVm = ToyViewModel;
            if (tolVm == null)
                return;

            xTol.Tolerance = tolVm.Tolerance.XTol;
            yTol.Tolerance = tolVm.Tolerance.YTol;
            zTol.Tolerance = tolVm.Tolerance.ZTol;
            rTol.Tolerance = tolVm.RTolerance;
            thetaTol.Tolerance = tolVm.ThetaTolerance;
            magTol.Tolerance = tolVm.Tolerance.MagTol;

            XTol = xTol;
            YTol = yTol;
            ZTol = zTol;
            RTol = rTol;
            ThetaTol = thetaTol;
            MagTol = magTol;
        }

        /// <summary>
        /// Builds both rows from scratch for the current axis display: X and Y with length editors,
        /// or r and theta where the second row carries angle editors. Any other enum value leaves
        /// the rows as they were.
        /// </summary>
        private void SetDataContexts()
        {
            switch (AxisDisplay.BuildingValue)
            {
                case CoordinateSystem.Cartesian:
                    Coordinate1DataContext = new WatchWindowRowDataContext()
                    {
                        Label = "X",
                        Pos = PosX,
                        HighLength = XHigh,
                        LowLength = XLow,
                        ZeroValue = ZeroXValue,
                        Tolerance = XTol,
                        ShowRow = ShowDxValue,
                        RowTooltip = TooltipStrings.ToggleXTooltip,
                        IsEnabledFunc = () => !Toy.Locked
                    };
                    Coordinate2DataContext = new WatchWindowRowDataContext()
                    {
                        Label = "Y",
                        Pos = PosY,
                        HighLength = YHigh,
                        LowLength = YLow,
                        ZeroValue = ZeroYValue,
                        Tolerance = YTol,
                        ShowRow = ShowDyValue,
                        RowTooltip = TooltipStrings.ToggleYTooltip,
                        IsEnabledFunc = () => !Toy.Locked
                    };
                    break;
                case CoordinateSystem.Cylindrical:
                    Coordinate1DataContext = new WatchWindowRowDataContext()
                    {
                        Label = "r",
                        Pos = PosR,
                        HighLength = RHigh,
                        LowLength = RLow,
                        ZeroValue = ZeroRValue,
                        Tolerance = RTol,
                        ShowRow = ShowDrValue,
                        RowTooltip = TooltipStrings.ToggleRTooltip,
                        IsEnabledFunc = () => !Toy.Locked
                    };
                    Coordinate2DataContext = new WatchWindowRowDataContext()
                    {
                        Label = Strings.theta,
                        Pos = PosTheta,
                        HighAngle = ThetaHigh,
                        LowAngle = ThetaLow,
                        ZeroValue = ZeroThetaValue,
                        Tolerance = ThetaTol,
                        ShowRow = ShowThetaValue,
                        RowTooltip = TooltipStrings.ToggleThetaTooltip,
                        IsEnabledFunc = () => !Toy.Locked
                    };
                    break;
            }
        }

        /// <summary>
        /// Updates the existing rows in place so the views keep the same row objects. Most row
        /// members are assigned only when they differ, but Tolerance is always reassigned and a
        /// change notification is raised for each row on every call. If a row is missing,
        /// SetDataContexts rebuilds both rows.
        /// </summary>
        private void UpdateContextData()
        {
            if (Coordinate1DataContext != null)
            {
                string wwDataContext1Label = AxisDisplay.BuildingValue == CoordinateSystem.Cartesian ? "X" : "r";
                string wwDataContext1Pos = AxisDisplay.BuildingValue == CoordinateSystem.Cartesian ? PosX : PosR;
                LengthValue wwDataContext1High = AxisDisplay.BuildingValue == CoordinateSystem.Cartesian ? XHigh : RHigh;
                LengthValue wwDataContext1Low = AxisDisplay.BuildingValue == CoordinateSystem.Cartesian ? XLow : RLow;
                BoolValue wwDataContext1ZeroValue = AxisDisplay.BuildingValue == CoordinateSystem.Cartesian ? ZeroXValue : ZeroRValue;
                string wwDataContext1RowToolTip = AxisDisplay.BuildingValue == CoordinateSystem.Cartesian ? TooltipStrings.ToggleXTooltip : TooltipStrings.ToggleRTooltip;
                BoolValue wwDataContext1ShowRow = AxisDisplay.BuildingValue == CoordinateSystem.Cartesian ? ShowDxValue : ShowDrValue;

                // Set properties conditionally.
                if (Coordinate1DataContext.Label != wwDataContext1Label)
                    Coordinate1DataContext.Label = wwDataContext1Label;
                if (Coordinate1DataContext.Pos != wwDataContext1Pos)
                    Coordinate1DataContext.Pos = wwDataContext1Pos;
                if (Coordinate1DataContext.HighLength != wwDataContext1High)
                    Coordinate1DataContext.HighLength = wwDataContext1High;
                if (Coordinate1DataContext.LowLength != wwDataContext1Low)
                    Coordinate1DataContext.LowLength = wwDataContext1Low;
                if (Coordinate1DataContext.ZeroValue != wwDataContext1ZeroValue)
                    Coordinate1DataContext.ZeroValue = wwDataContext1ZeroValue;
                Coordinate1DataContext.Tolerance = AxisDisplay.BuildingValue == CoordinateSystem.Cartesian ? XTol : RTol;
                if (Coordinate1DataContext.RowTooltip != wwDataContext1RowToolTip)
                    Coordinate1DataContext.RowTooltip = wwDataContext1RowToolTip;
                if (Coordinate1DataContext.ShowRow != wwDataContext1ShowRow)
                    Coordinate1DataContext.ShowRow = wwDataContext1ShowRow;

                RaisePropertyChanged(nameof(Coordinate1DataContext)); // This converters should update.
            }
            else
            {
                SetDataContexts();
            }

            if (Coordinate2DataContext != null)
            {
                string wwDataContext2Label = AxisDisplay.BuildingValue == CoordinateSystem.Cartesian ? "Y" : Strings.theta;
                string wwDataContext2Pos = AxisDisplay.BuildingValue == CoordinateSystem.Cartesian ? PosY : PosTheta;
                string wwDataContext2RowToolTip = AxisDisplay.BuildingValue == CoordinateSystem.Cartesian ? TooltipStrings.ToggleYTooltip : TooltipStrings.ToggleThetaTooltip;
                BoolValue wwDataContext2ShowRow = AxisDisplay.BuildingValue == CoordinateSystem.Cartesian ? ShowDyValue : ShowThetaValue;

                // Set properties conditionally.
                if (Coordinate2DataContext.Label != wwDataContext2Label)
                    Coordinate2DataContext.Label = wwDataContext2Label;

                // The second row carries either length or angle editors; the unused pair is set to
                // null so a switch of coordinate system leaves no stale editors bound.
                if (AxisDisplay.BuildingValue == CoordinateSystem.Cartesian)
                {
                    Coordinate2DataContext.HighLength = YHigh;
                    Coordinate2DataContext.LowLength = YLow;
                    Coordinate2DataContext.HighAngle = null;
                    Coordinate2DataContext.LowAngle = null;
                }
                else if (AxisDisplay.BuildingValue == CoordinateSystem.Cylindrical)
                {
                    Coordinate2DataContext.HighAngle = ThetaHigh;
                    Coordinate2DataContext.LowAngle = ThetaLow;
                    Coordinate2DataContext.HighLength = null;
                    Coordinate2DataContext.LowLength = null;
                }

                BoolValue wwDataContext2ZeroValue = AxisDisplay.BuildingValue == CoordinateSystem.Cartesian ? ZeroYValue : ZeroThetaValue;

                if (Coordinate2DataContext.Pos != wwDataContext2Pos)
                    Coordinate2DataContext.Pos = wwDataContext2Pos;
                if (Coordinate2DataContext.ZeroValue != wwDataContext2ZeroValue)
                    Coordinate2DataContext.ZeroValue = wwDataContext2ZeroValue;
                Coordinate2DataContext.Tolerance = AxisDisplay.BuildingValue == CoordinateSystem.Cartesian ? YTol : ThetaTol;
                if (Coordinate2DataContext.RowTooltip != wwDataContext2RowToolTip)
                    Coordinate2DataContext.RowTooltip = wwDataContext2RowToolTip;
                if (Coordinate2DataContext.ShowRow != wwDataContext2ShowRow)
                    Coordinate2DataContext.ShowRow = wwDataContext2ShowRow;

                RaisePropertyChanged(nameof(Coordinate2DataContext)); // This converters should update.
            }
            else
            {
                SetDataContexts();
            }

            // These two toggles are the only ones whose enabled state depends on Invalid, which
            // changes without any of their data sources changing.
            ZeroZValue.ProcessorRefresh();//Hmmms. Refresh won't get triggered because it is bound by ref type, so trigger by nudge.
            ZeroMagValue.ProcessorRefresh();
        }
        #endregion
        #endregion

        /// <summary>
        /// Runs under the projection lock so it cannot interleave with ProcessProbeUpdate or the
        /// Deleted handler. The registration is disposed first so no further Deleted callbacks
        /// arrive, the target is unhighlighted, and the manager is asked to close this window
        /// before base cleanup.
        /// </summary>
        protected override void OnDispose()
        {
            // Clear most recent projection task as we're being cleaned up.
            lock (_projectionTaskLocker)
            {
                _toyToken?.Dispose();

                SetHighlight(null);

                WatchWindowManager.CloseWatchWindow(this);

                base.OnDispose();
            }
        }

        /// <summary>
        /// Moves the graphic highlight to a new target. Passing the same view model and path again
        /// does nothing. The previous target is unhighlighted either as one CAD entity, when a path
        /// was stored, or as a whole, and then the new one is highlighted the same way. For
        /// example, going from entity "a" of a CAD view model to that whole view model first
        /// unhighlights "a" and then highlights the whole toy. Passing null only unhighlights.
        /// </summary>
        private void SetHighlight(IToyViewModel vm, string optionalEntityPath = null)
        {
            if (vm == _highlightedVm && optionalEntityPath == _highlightedCadEntityPath) return;
            if (_highlightedVm != null)
            {
                if (_highlightedVm is CadToyViewModel cvmPrev && _highlightedCadEntityPath != null)
                {
                    // Unhighlight just an item within a CADToy.
                    cvmPrev.SetHighlighted(_highlightedCadEntityPath, false);
                }
                else
                {
                    // Entire toy highlighted or changing CADToys.  
                    // Unhighlight previous toy, if there was one.
                    _highlightedVm.IsGraphicallyHighlighted = false;
                }
            }

            _highlightedVm = vm;
            _highlightedCadEntityPath = optionalEntityPath;

            if (_highlightedVm != null)
            {
                if (_highlightedVm is CadToyViewModel cvm && _highlightedCadEntityPath != null)
                {
                    // Highlight just one item of a CADToy.
                    cvm.SetHighlighted(_highlightedCadEntityPath, true);
                }
                else
                {
                    // Highlight whole toy.  Toy changed or we're highlighting whole CADToy after previously doing a single item from it.
                    _highlightedVm.IsGraphicallyHighlighted = true;
                }
            }
        }
        /// <summary>
        /// Periodic refresh: closes the window when the instrument is disconnected, drops the
        /// cached instrument view model when the toy now points to another instrument, and
        /// refreshes the name only when there are no projection targets, since targets supply their
        /// own name on the next probe update.
        /// </summary>
        public override void ProcessorRefresh()
        {
            base.ProcessorRefresh();

            if (Toy.GetInstrument().IsDisconnected())
            {
                WatchWindowManager.CloseWatchWindow(this);
                return;
            }

            if (InstToyVm.Toy != Toy.GetInstrument())
            {
                _instrumentToyViewModel = null;
                if (ToyViewModel.ProjectTo.Count == 0)
                {
                    UpdateResultName();
                }
            }

            RaisePropertyChanged(nameof(ReferenceFrameName));
            RaisePropertyChanged(nameof(WindowHeaderString));
            UpdateContextData();
        }
    }
}

/*
 * Turns a two-axis tilt reading into what a level pane binds to: signed readouts, a ball position
 * on a 1200-pixel square target, and a green, yellow or red brush. The warning and error limits
 * set two pixel-per-unit scales. The ball moves up to 250 pixels from centre within the warning
 * limit and another 250 up to the error limit. Readings are offsets from the public baselines, and
 * the alarm and baseline dialogs both get this instance. Setters raise change only for the
 * properties that depend on them, while ProcessorRefresh raises them all.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.ViewModels;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Injection;
using UI.Interfaces;
using UI.Interfaces.Attributes;
using UI.Interfaces.Data;
using UI.Interfaces.Managers;
using UI.Localization;

namespace UI.BusinessLogic.Bindables.Instruments;

/// <summary>
///     Level viewmodel for bindings
/// </summary>
public class LevelViewModel : PaneViewModelBase
{
    /// <summary>
    /// Null when no instrument view model is given, which switches the window title to the plain
    /// level text.
    /// </summary>
    private readonly Instrument? _instrument;

    private readonly string? _levelName;

    private readonly UnitOfAngle.UnitType? _reportedIn;

    private string? _errorMessage;

    /// <summary>
    /// Pixels per reading unit inside the warning limit; _yellowFactor is the same for the band
    /// between the warning and error limits, and the AlarmWarning and AlarmError setters compute
    /// both.
    /// </summary>
    private double _greenFactor;

    private double _yellowFactor;

    /// <summary>
    /// Backs AlarmWarning, as _yellowLimit backs AlarmError; both are compared against absolute,
    /// baseline-corrected readings.
    /// </summary>
    private int _greenLimit;

    private bool _isMeasurable = true;

    private int _levelX;

    private int _levelY;

    private ICommand? _setZeroForDelta;

    private ICommand? _showAlarmDialog;

    private BoolValue? _showLevelValue;

    private BoolValue? _showXYValue;

    private bool _showLevel = true;

    private bool _showXY = true;

    private int _yellowLimit;

    /// <summary>
    /// Offsets subtracted from the raw readings in LevelX and LevelY, while TrueLevelX and
    /// TrueLevelY give the raw values. As plain fields they raise no change notification, so the
    /// view updates at the next ProcessorRefresh.
    /// </summary>
    public int BaselineX;

    public int BaselineY;

    /// <param name="warning">The limit determining when the level-ball turns yellow.</param>
    /// <param name="error">The limit determining when the level-ball turns red.</param>
    public LevelViewModel(IFacade facade, int warning, int error, string xLabel, string yLabel,
        IInstrumentToyViewModel? instrumentVm = null, UnitOfAngle.UnitType? reportedIn = null, bool onlyX = false)
        : base(facade, false, false, false)
    {
        _instrument = instrumentVm?.Toy;
        _levelName = (instrumentVm as InstrumentToyViewModel)?.LiveInstrumentVM?.LiveInstrument.LevelName;
        _reportedIn = reportedIn;
        DefaultWarningThreshold = warning;
        // Warning is set before error, so the warning setter runs while the error limit is still
        // zero and uses the green scale for yellow too; the error setter then computes the real
        // yellow scale.
        AlarmWarning = warning;
        DefaultErrorThreshold = error;
        AlarmError = error;
        OnlyX = onlyX;
        LabelLevelX = xLabel;
        LabelLevelY = yLabel;
        // The show switches read their flags, so the pane opens with the readout and graphic.
        ProcessorRefresh();
    }

    /// <summary>
    /// With an instrument, the title combines its name with the live instrument's level name, which
    /// is null when the view model is not an InstrumentToyViewModel.
    /// </summary>
    public string TitleForWindow => _instrument == null
        ? PropertyStrings.Level
        : string.Format(Strings.InstrumentName_0_LevelName_1_, _instrument.Name, _levelName);

    public bool OnlyX { get; }

    /// <summary>
    /// Layout in pixels: a 1200 square target with 100 padding per side leaves a 1000-wide
    /// background, and the ball is 200 wide.
    /// </summary>
    public int TargetDimension => 1200;

    public int TargetPadding => 100;

    public int LevelBallDimension => 200;

    public string LabelLevelX { get; }

    public string LabelLevelY { get; }

    public int DefaultWarningThreshold { get; }

    public int DefaultErrorThreshold { get; }

    /// <summary>
    /// Only degrees has a unit label; any other unit, or none given, yields null.
    /// </summary>
    public string? ReportedInLabel => _reportedIn switch
    {
        UnitOfAngle.UnitType.Degrees => "°",
        _ => null
    };

    /// <summary>
    ///     The limit determining when the level-ball turns yellow
    /// </summary>
    public int AlarmWarning
    {
        get => _greenLimit;
        set
        {
            if (_greenLimit == value)
            {
                return;
            }

            _greenLimit = value;
            // With the default layout halfBackground is 500, so a warning limit of 10 gives 500 /
            // 10 * 0.5 = 25 pixels per unit, and the ball sits 250 pixels off centre at the limit.
            var halfBackground = (TargetDimension - (TargetPadding * 2)) * 0.5;
            _greenFactor = halfBackground / _greenLimit * 0.5;
            // The yellow scale depends on the warning limit as well, so it is recomputed here too.
            _yellowFactor = _yellowLimit == 0 || _yellowLimit == _greenLimit
                ? _greenFactor
                : halfBackground / (_yellowLimit - _greenLimit) * 0.5;

            RaisePropertyChanged(nameof(XFillBrush));
            RaisePropertyChanged(nameof(YFillBrush));
            RaisePropertyChanged(nameof(LevelFillBrush));
        }
    }

    /// <summary>
    ///     The limit determining when the level-ball turns red
    /// </summary>
    public int AlarmError
    {
        get => _yellowLimit;
        set
        {
            if (_yellowLimit == value)
            {
                return;
            }

            _yellowLimit = value;

            // A zero error limit, or one equal to the warning limit, reuses the green scale so the
            // divisor below is never zero.
            if (_yellowLimit == 0 || _yellowLimit == _greenLimit)
            {
                _yellowFactor = _greenFactor;
            }
            else
            {
                var halfBackground = (TargetDimension - (TargetPadding * 2)) * 0.5;
                // The yellow band fills the other half of the half-width, e.g. limits 10 and 30
                // give 500 / 20 * 0.5 = 12.5 pixels per unit.
                _yellowFactor = halfBackground / (_yellowLimit - _greenLimit) * 0.5;
            }

            RaisePropertyChanged(nameof(XFillBrush));
            RaisePropertyChanged(nameof(YFillBrush));
            RaisePropertyChanged(nameof(LevelFillBrush));
        }
    }

    public int TrueLevelX => _levelX;

    public int TrueLevelY => _levelY;

    public int LevelX
    {
        // The bound value is the raw reading minus the baseline, while the setter stores the raw
        // reading.
        get => _levelX - BaselineX;

        set
        {
            if (_levelX == value)
            {
                return;
            }

            _levelX = value;

            RaisePropertyChanged(nameof(LevelXDisplay));
            RaisePropertyChanged(nameof(PosX));
            RaisePropertyChanged(nameof(XFillBrush));
            RaisePropertyChanged(nameof(LevelFillBrush));
        }
    }

    public int LevelY
    {
        get => _levelY - BaselineY;

        set
        {
            // With OnlyX the Y reading is never stored, so the raw Y stays at its initial zero.
            if (OnlyX || _levelY == value)
            {
                return;
            }

            _levelY = value;

            RaisePropertyChanged(nameof(LevelYDisplay));
            RaisePropertyChanged(nameof(PosY));
            RaisePropertyChanged(nameof(YFillBrush));
            RaisePropertyChanged(nameof(LevelFillBrush));
        }
    }

    /// <summary>
    /// Non-negative values get two U+205F spaces in front, in the place where a negative value
    /// shows its minus sign.
    /// </summary>
    public string LevelXDisplay => LevelX >= 0 ? $"\u205F\u205F{LevelX}" : LevelX.ToString();

    public string LevelYDisplay => LevelY >= 0 ? $"\u205F\u205F{LevelY}" : LevelY.ToString();

    public bool IsMeasurable
    {
        get => _isMeasurable;
        set
        {
            if (_isMeasurable == value)
            {
                return;
            }

            _isMeasurable = value;
            RaisePropertyChanged(nameof(IsMeasurable));
        }
    }

    public string? ErrorMessage
    {
        get => _errorMessage;
        set
        {
            if (_errorMessage == value)
            {
                return;
            }

            _errorMessage = value;
            RaisePropertyChanged(nameof(ErrorMessage));
        }
    }

    /// <summary>
    ///     Horizontal position of circle with respect to background sensor
    /// </summary>
    public int PosX
    {
        get
        {
            // The ball starts centred: 1200 / 2 - 200 / 2 = 500 is its left edge at a zero
            // reading.
            var toReturn = TargetDimension / 2;
            toReturn -= LevelBallDimension / 2;
            if (Math.Abs(LevelX) <= _greenLimit)
            {
                // Inside the warning limit the offset is linear, e.g. reading 5 with limit 10
                // gives 500 + 125 = 625; Convert.ToInt32 rounds halves to even.
                return toReturn + Convert.ToInt32(LevelX * _greenFactor);
            }

            // Beyond the warning limit the position is the full green span in the reading's
            // direction plus the excess over the limit on the yellow scale. With limits 10 and 30,
            // reading 20 gives 500 + 250 + 10 * 12.5 = 875.
            var multiply = LevelX < 0 ? -1 : 1;

            toReturn += Convert.ToInt32(_greenFactor * _greenLimit) * multiply;
            var adjustedValue = (Math.Abs(LevelX) - _greenLimit) * multiply;
            var adjusted = toReturn + Convert.ToInt32(adjustedValue * _yellowFactor);
            if (Math.Abs(LevelX) <= _yellowLimit)
            {
                return adjusted;
            }

            // Past the error limit the ball is clamped to the target: reading 40 gives 1125,
            // capped to 1000, and reading -40 gives -125, raised to 0.
            if (LevelX > 0)
            {
                return Math.Min(TargetDimension - LevelBallDimension, adjusted);
            }

            return Math.Max(adjusted, 0);
        }
    }

    /// <summary>
    ///     Vertical position of circle with respect to background sensor
    /// </summary>
    public int PosY
    {
        get
        {
            var toReturn = TargetDimension / 2;
            toReturn -= LevelBallDimension / 2;

            // A single-axis level keeps the ball vertically centred.
            if (OnlyX)
            {
                return toReturn;
            }

            // Same mapping as PosX, applied to the Y reading.
            if (Math.Abs(LevelY) <= _greenLimit)
            {
                return toReturn + Convert.ToInt32(LevelY * _greenFactor);
            }

            var multiply = LevelY < 0 ? -1 : 1;

            toReturn += Convert.ToInt32(_greenFactor * _greenLimit) * multiply;
            var adjustedValue = (Math.Abs(LevelY) - _greenLimit) * multiply;
            var adjusted = toReturn + Convert.ToInt32(adjustedValue * _yellowFactor);
            if (Math.Abs(LevelY) <= _yellowLimit)
            {
                return adjusted;
            }

            if (LevelY > 0)
            {
                return Math.Min(TargetDimension - LevelBallDimension, adjusted);
            }

            return Math.Max(adjusted, 0);
        }
    }

    public object LevelFillBrush
    {
        get
        {
            // When one axis reads zero the colour follows the other axis alone, and a single-axis
            // level follows X only.
            if (LevelX == 0)
            {
                return YFillBrush;
            }

            if (LevelY == 0 || OnlyX)
            {
                return XFillBrush;
            }

            // With both axes non-zero the worse axis decides: green needs both within the warning
            // limit, yellow needs both within the error limit, and anything else is red.
            // TryFindResource returns null when a brush key is missing.
            if (Math.Abs(LevelX) <= _greenLimit && Math.Abs(LevelY) <= _greenLimit)
            {
                return Application.Current.TryFindResource("GoodBrush");
            }

            if (Math.Abs(LevelX) <= _yellowLimit && Math.Abs(LevelY) <= _yellowLimit)
            {
                return Application.Current.TryFindResource("WarningBrush");
            }

            return Application.Current.TryFindResource("ErrorBrush");

        }
    }

    public object XFillBrush
    {
        get
        {
            // A zero warning limit counts every X reading as good.
            if (_greenLimit == 0 || Math.Abs(LevelX) <= _greenLimit)
            {
                return Application.Current.TryFindResource("GoodBrush");
            }

            return Application.Current.TryFindResource(Math.Abs(LevelX) <= _yellowLimit
                ? "WarningBrush"
                : "ErrorBrush");
        }
    }

    public object YFillBrush
    {
        get
        {
            // A zero error limit counts every Y reading as good.
            if (_yellowLimit == 0 || Math.Abs(LevelY) <= _greenLimit)
            {
                return Application.Current.TryFindResource("GoodBrush");
            }

            return Application.Current.TryFindResource(Math.Abs(LevelY) <= _yellowLimit
                ? "WarningBrush"
                : "ErrorBrush");
        }
    }

    /// <summary>
    /// Lazily made switch that reads _showXY. Toggling it runs an undoable command that writes the
    /// flag on the dispatcher and then raises change so the switch rereads it; undo writes the
    /// opposite of the new value.
    /// </summary>
    [Refreshable]
    public BoolValue ShowXYValue => _showXYValue ??= new BoolValue(null, DisplayPropertyTooltip.None)
    {
        DataSource = () => _showXY,
        CommandWhenChanged = val => new GenericCommand(Facade)
        {
            OnDo = async () =>
            {
                // The write is awaited before the notification, so the switch reads the updated
                // flag.
                await Dispatcher.BeginInvoke(() =>
                {
                    _showXY = val;
                });
                RaisePropertyChanged(nameof(ShowXYValue));
            },

            OnUndo = async () =>
            {
                await Dispatcher.BeginInvoke(() =>
                {
                    _showXY = !val;
                });
                RaisePropertyChanged(nameof(ShowXYValue));
            },

            Description = Strings.Set_Visibility
        }
    };

    /// <summary>
    /// Same pattern as ShowXYValue, for the _showLevel flag.
    /// </summary>
    [Refreshable]

    public BoolValue ShowLevelValue => _showLevelValue ??= new BoolValue(null, DisplayPropertyTooltip.None)
    {
        DataSource = () => _showLevel,
        CommandWhenChanged = val => new GenericCommand(Facade)
        {
            OnDo = async () =>
            {
                await Dispatcher.BeginInvoke(() =>
                {
                    _showLevel = val;
                });
                RaisePropertyChanged(nameof(ShowLevelValue));
            },

            OnUndo = async () =>
            {
                await Dispatcher.BeginInvoke(() =>
                {
                    _showLevel = !val;
                });
                RaisePropertyChanged(nameof(ShowLevelValue));
            },

            Description = Strings.Set_Visibility
        }
    };

    /// <summary>
    /// The command object is made once, and each run opens a new alarm dialog given this instance.
    /// </summary>
    public ICommand ShowAlarmDialog => _showAlarmDialog ??= new AsyncDelegateCommand(async _ =>
    {
        var lvm = new LevelAlarmViewModel(Facade, this);
        await lvm.Show();
    });

    /// <summary>
    /// Opens a new baseline dialog on each run, also given this instance.
    /// </summary>
    public ICommand SetZeroForDelta => _setZeroForDelta ??= new AsyncDelegateCommand(async _ =>
    {
        var lvm = new LevelBaselineViewModel(Facade, this);
        await lvm.Show();
    });

    public override void ProcessorRefresh()
    {
        // The [Refreshable] show switches (ShowXYValue, ShowLevelValue).
        base.ProcessorRefresh();
        // Readouts, positions and brushes are computed on read, so raising them makes the view
        // recompute from the current readings, limits and baselines.
        RaisePropertyChanged(nameof(LevelXDisplay));
        RaisePropertyChanged(nameof(LevelYDisplay));
        RaisePropertyChanged(nameof(PosX));
        RaisePropertyChanged(nameof(PosY));
        RaisePropertyChanged(nameof(LevelFillBrush));
        RaisePropertyChanged(nameof(XFillBrush));
        RaisePropertyChanged(nameof(YFillBrush));
    }

    protected override void OnDispose()
    {
        // Removes the pane from the workspace first, then tells the live instrument view model
        // that its level view closed, and only then runs the base cleanup.
        IoC.Current.Container.GetInstance<IWorkspaceManager>().CloseTransientPane(this);
        (_instrument.GetViewModel(Facade) as InstrumentToyViewModel)?.LiveInstrumentVM?.LevelViewWasClosed();

        base.OnDispose();
    }
}

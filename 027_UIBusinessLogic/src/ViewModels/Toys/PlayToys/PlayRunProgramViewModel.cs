/*
 * Plays by launching an external program with arguments, optionally waiting for it to exit within
 * a timeout. All four settings are fields of the view model. They are serialized in a fixed order
 * and changed through undoable property commands found by field name. Each setting has a lazily
 * built display whose data source reads its field. The timeout display only shows while waiting is
 * enabled, and playback cannot move the playhead for this toy.
 */
using System;
using GARSALIA.Core;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.ViewModels.Base;
using UI.Injection.Services.Interfaces;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using IFacade = UI.Interfaces.Data.IFacade;
using UI.Localization;

namespace UI.BusinessLogic.ViewModels.Toys.PlayToys;

[Blur(nameof(PlayRunProgramViewModel), 0)]
public class PlayRunProgramViewModel
    : PlayToyViewModel<GARSALIA.Data.Metrology.Play_Toys.PlayRunProgram>
{
    string _programFileName = string.Empty;
    string _commandArgs= string.Empty;
    bool _waitUntilFinished;
    /// <summary>
    /// The timeout is stored in seconds and converted to milliseconds in GetPlay.
    /// </summary>
    public double _timeoutWaitValue = 10.0;

    public PlayRunProgramViewModel(GARSALIA.Data.Metrology.Play_Toys.PlayRunProgram toy, IFacade facade) : base(toy, facade)
    {
    }

    protected PlayRunProgramViewModel(BlurSerializer s) : base(s)
    {
        // The read order must match the write order in Serialize.
        _programFileName = s.ReadString();
        _commandArgs = s.ReadString();
        _waitUntilFinished = s.ReadBool();
        _timeoutWaitValue = s.ReadDouble();
    }

    public override void Serialize(BlurSerializer s)
    {
        base.Serialize(s);
        s.Write(_programFileName);
        s.Write(_commandArgs);
        s.Write(_waitUntilFinished);
        s.Write(_timeoutWaitValue);
    }

    /// <summary>
    /// An empty or whitespace file name makes the toy invalid, which matches the guard in GetPlay.
    /// </summary>
    public override bool ValidPlay => !string.IsNullOrWhiteSpace(_programFileName);

    public override bool CanMovePlayhead()
    {
        return false;
    }

    protected override ICommandBase? GetPlay()
    {
        if (string.IsNullOrWhiteSpace(_programFileName))
        {
            throw new ArgumentNullException();
        }

        // The timeout becomes milliseconds, so the default of 10.0 seconds becomes 10000.0.
        return new RunProgramCommand(Facade, _programFileName, _commandArgs, _waitUntilFinished, _timeoutWaitValue * 1000.0);
    }

    private ButtonValue? _programFileNameDisplay;

    [Property(Group.None, true, 1000, PreferedTemplate = PreferedTemplates.CapsuleOverflowLabelLeft,
        Intersectable = false, Order = 15)]
    public ButtonValue ScriptFilenameDisplay
    {
        get
        {
            if (_programFileNameDisplay == null)
            {
                _programFileNameDisplay = new ButtonValue(() => PropertyStrings.FileName, GetProgramFilename,
                    DisplayPropertyTooltip.None, HorizontalAlignment.Stretch)
                { 
                    OnUserClicked =() =>
                    {
                        var programFilename = string.Empty;
                        var filepicker = GarsaliaLightVmBase.Injector.GetInstance<IOpenFileService>();
                        // Pairs of a label and a pattern, offering exe files, bat files or any
                        // file.
                        filepicker.Filter = "Executable files (*.exe)|*.exe|Batch files (*.bat)|*.bat|All files (*.*)|*.*";
                        filepicker.Title = CommandStrings.Select_File__;

                        // Cancelling the dialog leaves the previous choice unchanged.
                        if (filepicker.ShowDialog() == true)
                        {
                            programFilename = filepicker.FileName;
                            // The command is run here directly, and ProcessorRefresh then updates
                            // the button caption and ValidPlay.
                            GetSetProgramFilenameCommand(programFilename).Run();
                            ProcessorRefresh();
                        }
                        return null;
                    }, 
                    EnabledCheck = () => !Toy.Locked
                };
            }

            return _programFileNameDisplay;
        }
    }

    private TextValue? _commandArgsDisplay;

    [Property(Group.None, true, 1000, Order = 25, Intersectable = false,
        PreferedTemplate = PreferedTemplates.TextEntryLabelLeft)]
    public ITextValue CommandArgsDisplay
    {
        get
        {
            if (_commandArgsDisplay == null)
            {
                _commandArgsDisplay = new TextValue(
                    () => Facade, () => CommandStrings.Command_Arguments, DisplayPropertyTooltip.None, false)
                {
                    DataSource = () => _commandArgs,
                    OnUserChanged = () => GetSetCommandArgumentsCommand(_commandArgsDisplay.BuildingValue),
                    EnabledCheck = () => !Toy.Locked
                };
            }

            return _commandArgsDisplay;
        }
    }

    private BoolValue? _waitUntilFinishedDisplay;

    [Property(Group.None, true, 1000, Order = 30, Intersectable = false,
        PreferedTemplate = PreferedTemplates.BoolEntryLabelLeft)]
    public BoolValue WaitUntilFinishedDisplay
    {
        get
        {
            if (_waitUntilFinishedDisplay == null)
            {
                _waitUntilFinishedDisplay = new BoolValue(() => CommandStrings.Wait_Until_Program_Exits_Confirmation,
                    DisplayPropertyTooltip.None)
                {
                    DataSource = () => _waitUntilFinished,
                    OnUserChanged = () => GetSetWaitUntilFinishedCommand(_waitUntilFinishedDisplay.BuildingValue),
                    EnabledCheck = () => !Toy.Locked
                };
            }

            return _waitUntilFinishedDisplay;
        }
    }

    private UnitlessValue? _timeoutWaitValueDisplay;

    [Property(Group.None, true, 1000, Order = 35, Intersectable = false, Composite = CompositeGroup.PlayRunProgramDuration)]
    public UnitlessValue TimeoutWaitValueDisplay
    {
        get
        {
            if (_timeoutWaitValueDisplay == null)
            {
                _timeoutWaitValueDisplay = new UnitlessValue( () => Facade, () => PropertyStrings.Timeout_in, DisplayPropertyTooltip.None, false, lengthPrecision: -1)
                {
                    DataSource = () => _timeoutWaitValue,
                    OnUserChanged = () => GetSetTimeoutWaitCommand(_timeoutWaitValueDisplay.BuildingValue),
                    EnabledCheck = () => _waitUntilFinished && !LockedByUser,
                    MinValue = 0.1,
                    VisibilityCheck = () => _waitUntilFinished
                };
            }
            return _timeoutWaitValueDisplay;
        }
    }

    #region Methods

    public SetViewModelPropertyCommand GetSetProgramFilenameCommand(string newValue)
    {
        return new SetViewModelPropertyCommand(Facade, this.GetPropOrField(nameof(_programFileName)), Toy, toyVm => toyVm, newValue);
    }
    public SetViewModelPropertyCommand GetSetCommandArgumentsCommand(string newValue)
    {
        return new SetViewModelPropertyCommand(Facade, this.GetPropOrField(nameof(_commandArgs)), Toy, toyVm => toyVm, newValue);
    }
    
    public SetViewModelPropertyCommand GetSetWaitUntilFinishedCommand(bool newValue)
    {
        return new SetViewModelPropertyCommand(Facade, this.GetPropOrField(nameof(_waitUntilFinished)), Toy, toyVm => toyVm, newValue)
        {
            // The extra refresh re-evaluates the timeout display's visibility and enabled state,
            // which depend on this flag.
            ExtraRefreshAction = ProcessorRefresh
        };
    }

    public SetViewModelPropertyCommand GetSetTimeoutWaitCommand(double newValue)
    {
        return new SetViewModelPropertyCommand(Facade, this.GetPropOrField(nameof(_timeoutWaitValue)), Toy, toyVm => toyVm, newValue);
    }
    private string GetProgramFilename()
    {
        // Shows a pick prompt as the button caption until a file name is set.
        if (string.IsNullOrEmpty(_programFileName))
        {
            return PromptingStrings.Pick___;
        }
        return _programFileName;
    }

    #endregion
}

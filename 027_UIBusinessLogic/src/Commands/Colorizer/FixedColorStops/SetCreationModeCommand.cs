/*
 * Switches the stop creation method of working colorizer settings, with undo and redo.
 */
using System;

using System.Threading;
using GARSALIA.Core;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands.Colorizer.FixedColorStops;

public class SetCreationModeCommand : CommandBase
{
    private readonly WorkingColorizerSettings _settings;
    private StopCreationMethod _oldCreationMode;
    private readonly StopCreationMethod _newCreationMode;

    public SetCreationModeCommand(IFacade facade, WorkingColorizerSettings settings, StopCreationMethod newCreationMode) : base(facade)
    {
        _settings = settings;
        _newCreationMode = newCreationMode;
    }

    public override Exception CanExecuteException { get; }

    public override void Do(CancellationToken cancelToken = default)
    {
        // The current method is read when Do runs, so undo restores the setting from just before
        // this command.
        _oldCreationMode = _settings.CreationMethod;
        Set(_newCreationMode);
    }

    public override void Undo()
    {
        Set(_oldCreationMode);
    }

    public override void Redo()
    {
        Set(_newCreationMode);
    }

    /// <summary>
    /// Do, Undo and Redo all write through this one setter.
    /// </summary>
    private void Set(StopCreationMethod desiredMode)
    {
        _settings.CreationMethod = desiredMode;
    }

    public override string Description
    {
        // The description is fixed, and assignments to it are ignored.
        get { return CommandStrings.Change_colorization_mode_; }
        set { }
    }
}

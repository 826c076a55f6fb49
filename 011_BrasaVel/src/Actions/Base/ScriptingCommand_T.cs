/*
 * The generic base for script actions that wrap a single command. Going from script to command,
 * OnGetCommandFromThis builds the command unless MappedCommand supplies one. Going from command to
 * script, SetThisFromCommand applies the command's values to the inputs through InputValidator.
 * RunTask builds the command, runs it, calls HarvestResults, waits for changes, and then clears
 * _command, keeping only the command's last result for ExecutedSuccessfully.
 */
#region

using System.Collections.Generic;
using System.Threading.Tasks;
using Prism.Events;
using BrasaVel.Data.Base;
using GARSALIA.Core;
using BrasaVel.Actions.FileOperations;
using GARSALIA.Data.Framework;
using UI.BusinessLogic;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Scripting;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Injection;
using UI.Interfaces.Commands;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;

#endregion

namespace BrasaVel.Actions.Base;

public abstract class
     ScriptingCommandWithFacade<TWrappedCommand>:
         ScriptingCommand,
         IScriptingCommand
    where TWrappedCommand: class, ICommandBase
{
    #region Private Fields

    /// <summary>
    /// Set only while RunTask is running, so it is null both before and after a run.
    /// </summary>
    protected TWrappedCommand _command;
    protected ICommandBase _mappedCommand;
    private bool _lastResult;

    #endregion

    #region ICommandWrapperBase Members

    /// <summary>
    /// A wrapper that only maps recorded commands (MappedSetCommand) builds no command of its own.
    /// </summary>
    protected virtual TWrappedCommand OnGetCommandFromThis() => null;

    public ICommandBase GetCommandFromThis()
    {
        // OnGetCommandFromThis is always called. When a mapped command exists, that command is
        // returned instead and _command keeps its previous value.
        var actualCmd = OnGetCommandFromThis();
        if(MappedCommand is { } mappedCommand)
        {
            _mappedCommand = mappedCommand;
            return mappedCommand;
        }
        _command = actualCmd;
        return _command;
    }

    protected virtual ICommandBase MappedCommand => null;
    public virtual IScriptingCommand MappedSetCommand { get; set; }

    public virtual bool IgnoreCommand { get; set; }

    public void SetThisFromCommand(
        ICommandBase cmd,
        Dictionary<string, object>? cmdValues = null)
    {
        // A command of another type is ignored and no inputs are applied.
        _command = cmd as TWrappedCommand;
        if(_command == null)
        {
            return;
        }

        OnSetThisFromCommand(_command);
    }

    protected virtual void OnSetThisFromCommand(TWrappedCommand cmd)
    {
        SetFacade(cmd.Facade);
        // Values go onto MappedSetCommand when one is set, and onto this object otherwise.
        var inputValidator = new InputValidator(cmd, MappedSetCommand ?? this);
        inputValidator.ProcessInputsAndApplyValues();
    }

    [Run("Execute command. Returns true if executed successfully")]
    protected sealed override async Task RunTask()
    {
        try
        {
            var cmd = GetCommandFromThis();
            // When nothing was built, nothing runs, and success then depends on the stored last
            // result.
            if(_command is null && _mappedCommand is null)
            {
                return;
            }

            if(cmd is not null)
            {
                Description = _command?.Description ?? _mappedCommand?.Description ?? Description ??
                    $"<{PropertyStrings.Undefined}>";
                if(this is IN_OpenFile or IN_NewFile)
                {
                    // Opening or creating a file first stops toy playback and cancels the running
                    // token.
                    CurrentFacade.PlayToysManager.StopPlayback();
                    TokenSource?.Cancel();
                }
                RunSync(cmd);
                // Called before the finally clears _command, so overrides can still read the
                // command and its created cubbies.
                HarvestResults();
                WaitForChanges();
            }
        }
        catch
        {
            Description = GetType().Name;
            throw;
        }
        finally
        {
            // Cleared even on failure; the run command's result is kept first so
            // ExecutedSuccessfully still reports it afterwards.
            _lastResult = (_command ?? _mappedCommand)?.LastResult ?? false;
            _command = null;
        }
    }

    protected virtual void HarvestResults()
    {
    }

    #endregion

    #region Public Properties

    /// <summary>
    /// While a command is held, its LastResult is reported. After a run, both the base flag and the
    /// stored last result must be true.
    /// </summary>
    public override bool ExecutedSuccessfully => _command?.LastResult ?? (base.ExecutedSuccessfully && _lastResult);

    public virtual bool CommandResult { get; set; } = true;

    #endregion
}

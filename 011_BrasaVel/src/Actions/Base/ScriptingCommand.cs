/*
 * Runs a script command synchronously. Run publishes the command as the data context and can
 * capture every facade command into an OperationGrouper. It then runs RunTask on a pool task and
 * blocks until it finishes. On success the captured changes are accepted as one group named by
 * Description. On failure they are cancelled, the error is logged and the exception is rethrown.
 * Nested commands can be run without the gating or grouping, and a command type can be looked up
 * by its class name.
 */
#region

using System;
using System.Collections.Generic;
using Prism.Events;
using BrasaVel.Data.Base;
using GARSALIA.Core;
using UI.BusinessLogic;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Scripting;
using UI.Injection;
using UI.Interfaces.Commands;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

#endregion

namespace BrasaVel.Actions.Base;

public abstract class ScriptingCommand:
    ScriptableCommand,
    IScriptingCommandRunner
{
    #region Public Properties

    /// <summary>
    /// Used both as the name of the wrapped change group and in error log lines. Derived classes
    /// replace the placeholder.
    /// </summary>
    public virtual string Description { get; protected set; } = $"<{PropertyStrings.Undefined}>";

    #region Protected Methods

    protected abstract Task RunTask();

    #endregion

    #region Public Methods

    public override ScriptableCommand Run()
    {
        UI.Injection.IoC.GetInstance<IEventAggregator>().GetEvent<SetDataContextEvent>().Publish(this);

        OperationGrouper? operationGrouper = null;
        // No grouping happens when WrapCommands is false or there is no facade, and in that case
        // nothing is accepted or cancelled later.
        if(WrapCommands && CurrentFacade is not null)
        {
            operationGrouper = OperationGrouper.CaptureAllCommands(CurrentFacade);
        }

        var success = false;
        var stopWatch = new Stopwatch();
        stopWatch.Start();
        // Blocking on Wait makes Run synchronous. An exception rethrown inside the task reaches
        // the caller wrapped in an AggregateException.
        Task.Run(async () =>
        {
            try
            {
                // Without a unit test id, the command runs only while the output service is
                // executing. Otherwise it returns early and counts as unsuccessful.
                if(!CurrentServiceOutput.Executing && string.IsNullOrWhiteSpace(CurrentUnitTestId))
                {
                    ExecutedSuccessfully = false;
                    return;
                }

                // With a unit test id, the command is skipped only when the id matches the
                // service's id and the service is not executing. Any other id lets it run.
                if(!string.IsNullOrWhiteSpace(CurrentUnitTestId) &&
                    CurrentServiceOutput.CurrentUnitTestId == CurrentUnitTestId && !CurrentServiceOutput.Executing)
                {
                    ExecutedSuccessfully = false;
                    return;
                }

                await RunTask();

                // Accepting happens only after RunTask returns, so a failure part-way through
                // never commits a partial group.
                operationGrouper?.Accept(
                    AcceptAction.WrapCommands(Description, null)).Wait();

                LogAnyWarnings();
                ScriptableObject.ScriptLogger.Log($"Completed '{GetType().Name}'.  Elapsed time (in ms): {stopWatch.ElapsedMilliseconds}");
                success = true;
            }
            catch(Exception ex)
            {
                LogAnyWarnings();
                operationGrouper?.CancelChanges().Wait();
                LogScriptingError(ex);
                throw;
            }
            finally
            {
                // Runs on the early returns too, so ExecutedSuccessfully is false unless the try
                // reached its end.
                ExecutedSuccessfully = success;
                stopWatch.Stop();
            }
        }).Wait();

        return this;
    }

    public override ScriptableCommand Run(string unitTestId)
    {
        CurrentUnitTestId = unitTestId;
        // The log event is published only when Run returns normally, not when it throws.
        var scriptableCommand = Run();
        IoC.GetInstance<IEventAggregator>().GetEvent<LogScriptCommandsEvent>().Publish(this);
        return scriptableCommand;
    }

    private void LogAnyWarnings()
    {
        if(_warnings.Any())
        {
            ScriptableObject.ScriptLogger.Log(WarningsString);
        }
    }

    public virtual bool WrapCommands => true;

    public override bool ExecutedSuccessfully { get; protected set; }

    public void RunSync(ICommandBase command)
    {
        ScriptableObject.RunSync(command);
    }

    /// <summary>
    /// Runs a nested command's RunTask directly, with no gating, grouping or rethrow. Errors are
    /// logged under this command's Description, and arguments that are not ScriptingCommand are
    /// ignored.
    /// </summary>
    public async Task RunScriptCmdSync(IScriptingCommand scriptCommand)
    {
        if(scriptCommand is not ScriptingCommand scriptingCommand)
        {
            return;
        }

        try
        {
            IoC.GetInstance<IEventAggregator>().GetEvent<SetDataContextEvent>().Publish(scriptingCommand);
            await scriptingCommand.RunTask();
        }
        catch(Exception ex)
        {
            LogScriptingError(ex);
        }
    }

    /// <summary>
    /// Returns the named properties of the nested command after it runs. For example, outputs
    /// ["NewComparison"] give {"NewComparison": value}. It returns null for a null command, for an
    /// empty output list, or when an exception is logged. A name repeated in the list makes Add
    /// throw, which also leads to null.
    /// </summary>
    public async Task<Dictionary<string, object>?> RunScriptCmdSyncWithOutputs(ScriptingCommand scriptCommand, List<string> scriptOutputs)
    {
        Dictionary<string, object?> results = new Dictionary<string, object?>();
        if (scriptCommand is not IScriptingDataContext { } scriptingDataContext)
        {
            return null;
        }

        try
        {
            IoC.GetInstance<IEventAggregator>().GetEvent<SetDataContextEvent>().Publish(scriptingDataContext);
            await scriptCommand.RunTask();

            if (scriptOutputs.HasElements())
            {
                var cmdProperties = scriptCommand.GetType().GetProperties();
                foreach (PropertyInfo property in cmdProperties)
                {
                    foreach (string scriptOutput in scriptOutputs)
                    {
                        if (property.Name == scriptOutput)
                        {
                            results.Add(property.Name, property.GetValue(scriptCommand));
                        }
                    }
                }

                return results;
            }
        }
        catch (Exception ex)
        {
            LogScriptingError(ex);
        }
        return null;
    }

    #endregion

    #endregion

    #region Protected Methods

    /// <summary>
    /// Finds a non-abstract ScriptableCommand type in ScriptableObject's assembly whose class name
    /// matches exactly and that carries ExposeToScripting or Deprecated. It then creates the type
    /// through its parameterless constructor. It returns null when no type matches or when the
    /// created object is not an IScriptingCommand.
    /// </summary>
    protected IScriptingCommand? GetScriptTypeFromString(IFacade facade, string runnableScript)
    {
        Dictionary<string, Type> runnableScriptsDict =
                         Assembly.GetAssembly(typeof(ScriptableObject)).GetTypes()
                .Where(t => !t.IsAbstract && typeof(ScriptableCommand).IsAssignableFrom(t) &&
                            (t.GetCustomAttribute<ExposeToScripting>() != null || t.GetCustomAttribute<DeprecatedAttribute>() != null) &&
                            t.Name.Equals(runnableScript))
                .OrderBy(t => t.Name)
                .Select(t => t)
                .ToDictionary(k => k.Name, v => v);

        if (!runnableScriptsDict.HasElements())
        {
            return null;
        }

        Type scriptTypeOfCommand = runnableScriptsDict.Values.First();

        return Activator.CreateInstance(scriptTypeOfCommand) as IScriptingCommand;
    }

    #endregion

    #region Private Methods

    private void LogScriptingError(Exception ex)
    {
        string errorMsg = null;
        if(ex is CommandFailureException commandFailureException)
        {
            errorMsg = MapCommandExceptionToUserMessage.GetLocalizedException(commandFailureException);
        }
        // This check comes second, so a ScriptCommandException's own text wins over the mapped
        // CommandFailureException message. A blank result falls back to ex.Message.
        if(ex is ScriptCommandException scriptCommandException)
        {
            errorMsg = scriptCommandException.Message;
        }

        if(string.IsNullOrWhiteSpace(errorMsg))
        {
            errorMsg = ex.Message;
        }

        var descriptionToDisplay = !string.IsNullOrWhiteSpace(Description) ? $" '{Description}'" : string.Empty;
        ScriptableObject.ScriptLogger.Log($"Unable to execute{descriptionToDisplay}: ERROR: {errorMsg ?? "<No error message available>"}");
    }

    #endregion
}

/*
 * Contract for the service that loads, edits and runs a script, exposing the engine, source and
 * scope it uses. It carries the editable and loadable script texts, the output, file path and
 * unit-test id. It also offers commands to run, debug, step, continue, cancel and clear. Execution
 * state is published through an event manager and property-change notifications, and debugging is
 * tied to the attached breakpoint service.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using BrasaVel.Actions.Base;
using Microsoft.Scripting.Hosting;
using GARSALIA.Core;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Commands;
using UI.Interfaces.Data;
using UI.Interfaces.UI;
using UI.Scripting.Base;
using UI.Scripting.Shapers;

namespace UI.Scripting.Interfaces.Services
{
    public interface IExecutionService : IViewStateAware, INotifyPropertyChanged
    {
        string EditableScript { get; set; }
        string LoadableScript { get; set; }
        string CurrentUnitTestId { get; set; }
        string ExecutionOutput { get; set; }
        bool LogScriptCommands { get; set; }        

        Task SetEditableScript(IFacade facade, string scriptFileName);

        Task SetLoadableScript(IFacade facade, string scriptFileName);

        void SetDefaultImportText();

        string FilePath { get; set; }
        string GetTextFromFile(string filePath);
        string GetVariableValue(object e);
        List<ScriptableCommand> LoggedScriptingCommands { get; }
        /// <summary>
        /// Only execution uses the async delegate command type; the debug, step, cancel and clear
        /// commands are plain `ICommand` members.
        /// </summary>
        AsyncDelegateCommand<object> OnExecute { get; }
        bool IsDebugExecutionPaused { get; }

        ICommand OnDebugExecute { get; }
        ICommand OnDebugStepOver { get; }
        ICommand OnDebugStepIn { get; }
        ICommand OnDebugStepOut { get; }
        ICommand OnDebugContinue { get; }
        ICommand CancelExecution { get; }
        ICommand OnClear { get; }

        ScriptingLanguages SupportedLanguage
        {
            get;
        }

        bool Executing { get; set; }
        CancellationTokenSource CancellationTokenSource { get; set; }
        IBreakpointMarkerService BreakpointService { get; }
        bool DebugExecution { get; }
        bool DebugBreakpointReached { get; set; }

        /// <summary>
        /// The optional service and token source parameters default to null, so callers may omit
        /// both.
        /// </summary>
        Task RunScript(IFacade facade, IExecutionService optionalService = null, CancellationTokenSource ts = null);
        ScriptTerminationFailure TerminationFailure { get; }

        EventManager<ExecutionState> EventManager { get; }
        IFacade Facade { get; }
        ScriptEngine Engine { get; }
        /// <summary>
        /// Typed as the concrete `PythonShaper` rather than `ILanguageShaper`, which ties
        /// implementations of this contract to Python.
        /// </summary>
        PythonShaper Shaper { get; }
        ScriptSource Script { get; }
        ScriptScope Scope { get; }
    }
}

/*
 * Hosts an IronPython engine that runs user script text on its own STA thread, and exposes run,
 * debug-run, cancel and step commands for a view to bind to. RunScript lets one run through a
 * single-slot semaphore, builds a fresh engine and scope, starts InspirePythonRunner on a new
 * thread, and awaits an AutoResetEvent that ShutDownEngine sets when that thread finishes.
 * InspirePythonRunner subscribes to aggregator events so that data objects created by the script
 * receive the facade, units and output sink, then executes LoadableScript or EditableScript with a
 * trace hook installed. IronPythonTraceBack runs for each traced event: it records the current
 * line, checks cancellation and deprecations, and pauses at breakpoints in debug runs. Executing,
 * DebugExecution, the cancellation source and the line number are shared between the UI thread and
 * the script thread.
 */
using BrasaVel.Actions.Base;
using BrasaVel.Data.Base;
using IronPython.Compiler;
using IronPython.Hosting;
using IronPython.Runtime;
using IronPython.Runtime.Exceptions;
using IronPython.Runtime.Types;
using Microsoft.Scripting;
using Microsoft.Scripting.Hosting;
using Microsoft.Scripting.Runtime;
using GARSALIA.Core;
using GARSALIA.Logging;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using UI.BusinessLogic;
using UI.BusinessLogic.ViewModels.Base;
using UI.Injection;
using UI.Interfaces;
using UI.Interfaces.Commands;
using UI.Interfaces.Data;
using UI.Interfaces.Dialogs;
using UI.Interfaces.Managers;
using UI.Interfaces.UI;
using UI.Localization;
using UI.Scripting.Base;
using UI.Scripting.Interfaces.Services;
using UI.Scripting.Shapers;
using UI.Scripting.ViewModels;
using UI.Settings;
using UI.Settings.Base;

namespace UI.Scripting.Services
{
  internal class PythonExecutionService : ViewModelBase, IExecutionService, IViewStateAware, ISupportScriptOutput
  {
    private ScriptSource _scriptSource;
    /// <summary>
    /// Created by CreateEngine for each run and set to null in RunScript's finally, so script
    /// variables never carry over from one run to the next.
    /// </summary>
    private ScriptScope _scope;
    private readonly PythonShaper _shaper;
    private readonly IDeprecationManager _deprecationManager;
    private ScriptTerminationFailure _terminationFailure;
    /// <summary>
    /// Set to true when SetEditableScript or SetLoadableScript has already run the deprecation
    /// check on a loaded file. RunScript then skips its own check, and its finally resets the flag
    /// to false.
    /// </summary>
    private bool _fromLoad;


    /// <summary>
    /// Created lazily on first read. InspirePythonRunner replaces it at the start of each run, and
    /// CancelExecution and IronPythonTraceBack always reach it through this getter.
    /// </summary>
    public CancellationTokenSource CancellationTokenSource
    {
      get => _cancellationTokenSource ?? ( _cancellationTokenSource = new CancellationTokenSource() );
      set => _cancellationTokenSource = value;
    }


    /// <summary>
    /// Set by ShutDownEngine as the script thread's last cleanup step. RunScript waits on it from a
    /// pool thread, so its awaited task ends only after that cleanup has run.
    /// </summary>
    private readonly AutoResetEvent _executingAllDone = new AutoResetEvent( false );
    /// <summary>
    /// Lets only one RunScript pass at a time. It is released in RunScript's finally, so a queued
    /// run starts only after the previous run has reset all of its state.
    /// </summary>
    private readonly SemaphoreSlim _runGate = new SemaphoreSlim( 1, 1 );
    private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("PythonExecutionService");

    /// <summary>
    /// Starts as NotRunning and is fired with AboutToRun, Running, Completed, Aborted and
    /// PythonIsActiveWindow at the points shown below.
    /// </summary>
    public EventManager<ExecutionState> EventManager { get; } = new EventManager<ExecutionState>( ExecutionState.NotRunning );

    /// <summary>
    /// int.MinValue cannot be a script line, so it marks failures raised in RunScript itself rather
    /// than in the running script.
    /// </summary>
    private const int General_Engine_Failure = int.MinValue; // error code if any error occurs

    private ScriptEngine _engine;
    private CancellationTokenSource _cancellationTokenSource;
    private string _executionOutput;
    private string _editableScript;
    private string _loadableScript;
    private bool _executing;
    private bool _debugExecution;
    private bool _debugBreakpointReached;
    private DelegateCommand _cancelExecution;
    private AsyncDelegateCommand<object> _onExecute;
    private AsyncDelegateCommand<object> _onDebugExecute;
    private AsyncDelegateCommand<object> _onDebugStepOver;
    private AsyncDelegateCommand<object> _onDebugStepIn;
    private AsyncDelegateCommand<object> _onDebugStepOut;
    private AsyncDelegateCommand<object> _onDebugContinue;
    private bool _isDebugExecutionPaused;
    /// <summary>
    /// Subscription tokens are created in InspirePythonRunner and disposed by ShutDownEngine. The
    /// log-commands token is created only when LogScriptCommands is true.
    /// </summary>
    private IDisposable _setDataContextToken;
    private IDisposable _swapDataContextToken;
    private IDisposable _setUnitsToken;
    private IDisposable _addModulePathToken;
    private IDisposable _logScriptCommandsToken;
    private IDisposable _setFocusToMain;
    private IDisposable _setScriptArgumentToken;
    /// <summary>
    /// Filled only while LogScriptCommands is true, and only with commands whose CurrentUnitTestId
    /// matches this service's id. The list is cleared at the start of each such run.
    /// </summary>
    public List<ScriptableCommand> LoggedScriptingCommands { get; } = new List<ScriptableCommand>();
    public object UnitTestLocker { get; } = new object();
    /// <summary>
    /// These units are applied to every data object announced during a run. They are changed by
    /// SetScriptUnitsEvent and reset to feet-inches, degrees and Fahrenheit by ShutDownEngine.
    /// </summary>
    private UnitOfLength.UnitType _scriptLengthUnits;
    private UnitOfAngle.UnitType _scriptAngleUnits;
    private UnitOfTemperature.UnitType _scriptTemperatureUnits;
    /// <summary>
    /// Static, so every instance shares it. IronPythonTraceBack updates it for each traced frame,
    /// and failure messages and TerminationFailure report it as the line where the script stopped.
    /// </summary>
    private static int _executingLineNumber = 0;

    /// <summary>
    /// Running OnClear here sets EditableScript to an empty string, so CanExecuteOnExecute starts
    /// out false.
    /// </summary>
    public PythonExecutionService(PythonShaper shaper, IBreakpointMarkerService service, IDeprecationManager deprecationManager)
      : base( true, true, true, true, null )
    {
      _breakpointService = service;
      _shaper = shaper;
      _deprecationManager = deprecationManager;
      OnClear.Execute( null );
    }

    public IBreakpointMarkerService BreakpointService => _breakpointService;

    /// <summary>
    /// Builds a new engine for each run, with debug mode on and optimization off. It adds the
    /// PythonLibs folder to the search path and exposes this service as "output", along with the
    /// file path and the engine itself, as variables in the new scope.
    /// </summary>
    private void CreateEngine()
    {
      var engineOptions = new Dictionary<string, object>();
      engineOptions["Debug"] = ScriptingRuntimeHelpers.True;
      engineOptions["Optimize"] = ScriptingRuntimeHelpers.False;
      Engine = Python.CreateEngine( engineOptions );
      var options = (PythonCompilerOptions)Engine.GetCompilerOptions();
      var pathsList = Engine.GetSearchPaths();
      pathsList.Add( GetInspirePythonLibsPath() );
      Engine.SetSearchPaths( pathsList );
      _scope = Engine.CreateScope();
      _scope.SetVariable( "output", this );
      // FilePath is null unless SetLoadableScript or an outside caller has set it.
      _scope.SetVariable( "__FILEPATH__", FilePath );
      _scope.SetVariable( "engine", Engine );
    }

    private string GetInspirePythonLibsPath()
    {
      // For example, an assembly in C:\App\Bin gives C:\App\Bin\PythonLibs.
      var currentAssemblyDirectory = Path.GetDirectoryName( Assembly.GetAssembly( typeof( PythonExecutionService ) ).Location );
      return currentAssemblyDirectory + @"\PythonLibs";
    }

    public ScriptSource Script => _scriptSource;

    public ScriptScope Scope => _scope;

    public ScriptEngine Engine
    {
      get
      {
        return _engine;
      }

      private set
      {
        if (value == _engine)
          return;
        _engine = value;
        RaisePropertyChanged();
      }
    }

    public string ExecutionOutput
    {
      get
      {
        return _executionOutput;
      }

      set
      {
        if (value == _executionOutput)
          return;
        _executionOutput = value;
        RaisePropertyChanged();
      }
    }
    public bool LogScriptCommands { get; set; }

    public string EditableScript
    {
      get
      {
        return _editableScript;
      }

      set
      {
        if (value == _editableScript)
          return;
        _editableScript = value;
        RaisePropertyChanged();
        // Run and debug-run availability depends on the script not being blank, so both are
        // re-evaluated when the text changes.
        _onExecute?.RaiseCanExecuteChangedOnUi();
        _onDebugExecute?.RaiseCanExecuteChangedOnUi();
      }
    }

    /// <summary>
    /// No change notification is raised. When this value is not blank, it takes precedence over
    /// EditableScript both for execution and for the units confirmation.
    /// </summary>
    public string LoadableScript
    {
      get
      {
        return _loadableScript;
      }

      set
      {
        if (value == _loadableScript)
          return;
        _loadableScript = value;
      }
    }

    /// <summary>
    /// Raises a notification on every set, even when the value is unchanged. InspirePythonRunner
    /// clears it to null when a run starts.
    /// </summary>
    public ScriptTerminationFailure TerminationFailure
    {
      get
      {
        return _terminationFailure;
      }

      set
      {
        _terminationFailure = value;
        RaisePropertyChanged();
      }
    }

    public string CurrentUnitTestId { get; set; }

    /// <summary>
    /// Only a binary file with the extension .ipy (in any letter case) is deserialized as a
    /// SerializedScript, and only its EditableText is returned. Any other file, including a
    /// plain-text .ipy, is read as text. Read errors propagate to the callers, which show the
    /// unsupported-file dialog.
    /// </summary>
    public string GetTextFromFile( string filePath )
    {
      if ( filePath.IsBinaryFile() && Path.GetExtension( filePath ).ToLower().Equals( ".ipy" ) )
      {
        // This will be a serializable script
        using ( var stream = new FileStream( filePath, FileMode.Open, FileAccess.Read ) )
        {
          var contents = (SerializedScript)BlurSerializer.Deserialize( stream, false, null, null, true );
          return contents.EditableText;
        }
      }
      return System.IO.File.ReadAllText( filePath );
    }

    public string GetVariableValue( object e )
    {
      // Returns null unless a debug run is active and a breakpoint service exists.
      if ( _breakpointService != null && DebugExecution )
      {
        return _breakpointService.GetVariableValue( e );
      }
      return null;
    }

    /// <summary>
    /// Sets the editable script by loading from the file path
    /// </summary>
    public async Task SetEditableScript( IFacade facade, string scriptFilePath )
    {
      // A blank path returns without changing anything. Otherwise the file is read and _fromLoad
      // is set. Without a deprecation manager, or with deprecation warnings turned off, the text
      // is assigned directly. When deprecated text is found and the user cancels, the load is
      // abandoned, _fromLoad is cleared and CancelExecution runs.
      try
      {
        if ( string.IsNullOrWhiteSpace( scriptFilePath ) )
          return;
        var fileContents = GetTextFromFile( scriptFilePath );
        _fromLoad = true;
        if ( _deprecationManager == null )
        {
          EditableScript = fileContents;
          return;
        }
        _deprecationManager?.ClearDeprecations();
        if ( UI.Settings.Base.OverwriteSettingsProfile<UI.Settings.ApplicationSettings>.Instance.ShowScriptDeprecationWarning && _deprecationManager != null )
        {
          var hasDeprecations = await _deprecationManager.HasDeprecatedText( facade, fileContents, false, string.Empty );
          if ( hasDeprecations && _deprecationManager.CancelledOperation )
          {
            _fromLoad = false;
            CancelExecution.Execute( null ); // kill the run
            return;
          }
          EditableScript = fileContents;
        }
        else
        {
          EditableScript = fileContents;
        }
      }
      catch
      {
        // Any failure while reading or checking the file ends up here and shows the
        // unsupported-file message box.
        if ( scriptFilePath == null )
          return;
        IoC.Current.Container.GetInstance<IGarsaliaMessageBoxService>().ShowCustom( new GarsaliaMessageBox()
        {
          Title = PropertyStrings.File_Not_Supported,
          Header = PropertyStrings.File_Not_Supported,
          Message = PropertyStrings.ScriptFileLoadErrorMessage,
          IconResource = "ExclamationIconForDialog",
          RightButton = DialogButton.OK,
          DefaultButton = DialogButton.OK
        } );
      }
    }

    /// <summary>
    /// Sets the loadable script by loading from the file path
    /// </summary>
    public async Task SetLoadableScript( IFacade facade, string scriptFilePath )
    {
      // Works like SetEditableScript, but targets LoadableScript. FilePath is assigned before the
      // deprecation check, so it changes even when the user cancels the load.
      try
      {
        if ( string.IsNullOrWhiteSpace( scriptFilePath ) )
          return;
        var fileContents = GetTextFromFile( scriptFilePath );
        _fromLoad = true;
        FilePath = scriptFilePath;
        if ( _deprecationManager == null )
        {
          LoadableScript = fileContents;
          return;
        }
        _deprecationManager?.ClearDeprecations();
        if ( UI.Settings.Base.OverwriteSettingsProfile<UI.Settings.ApplicationSettings>.Instance.ShowScriptDeprecationWarning && _deprecationManager != null )
        {
          var hasDeprecations = await _deprecationManager.HasDeprecatedText( facade, fileContents, false, string.Empty );
          if ( hasDeprecations && _deprecationManager.CancelledOperation )
          {
            _fromLoad = false;
            CancelExecution.Execute( null ); // kill the run
            return;
          }
          LoadableScript = fileContents;
        }
        else
        {
          LoadableScript = fileContents;
        }
      }
      catch
      {
        if ( scriptFilePath == null )
          return;
        IoC.Current.Container.GetInstance<IGarsaliaMessageBoxService>().ShowCustom( new GarsaliaMessageBox()
        {
          Title = PropertyStrings.File_Not_Supported,
          Header = PropertyStrings.File_Not_Supported,
          Message = PropertyStrings.ScriptFileLoadErrorMessage,
          IconResource = "ExclamationIconForDialog",
          RightButton = DialogButton.OK,
          DefaultButton = DialogButton.OK
        } );
      }
    }

    public void SetDefaultImportText()
    {
      // Prepends the setup text. When the editor already contains it, InspirePythonRunner does not
      // run the setup separately, except in debug runs.
      var text = ScriptableObject.ScriptSetup + EditableScript;
      EditableScript = text;
    }

    public bool Executing
    {
      get
      {
        return _executing;
      }
      set
      {
        if ( value == _executing )
          return;
        _executing = value;
        RaisePropertyChanged();
        // prevent logging from starting up during application close causing restart of app
        Injector.GetInstance<IAssemblyResolver>().ExitOnError = !value;
        _onExecute?.RaiseCanExecuteChangedOnUi();
        _onDebugExecute?.RaiseCanExecuteChangedOnUi();
        _cancelExecution?.RaiseCanExecuteChangedOnUi();
      }
    }

    public PythonShaper Shaper => _shaper;

    /// <summary>
    /// Becomes true only through OnDebugExecute. It is cleared by CancelExecution and by
    /// RunScript's finally.
    /// </summary>
    public bool DebugExecution
    {
      get
      {
        return _debugExecution;
      }

      private set
      {
        if ( value == _debugExecution )
          return;
        _debugExecution = value;
        RaisePropertyChanged();
        _onDebugExecute?.RaiseCanExecuteChangedOnUi();
      }
    }

    public bool DebugBreakpointReached
    {
      get
      {
        return _debugBreakpointReached;
      }
      set
      {
        if ( value == _debugBreakpointReached )
          return;
        _debugBreakpointReached = value;
        RaisePropertyChanged();
        _onDebugExecute?.RaiseCanExecuteChangedOnUi();
      }
    }

    public ScriptingLanguages SupportedLanguage => ScriptingLanguages.Python;

    /// <summary>
    /// A new command object is built on every read of this property.
    /// </summary>
    public ICommand OnClear => new DelegateCommand( () =>
    {
      EditableScript = "";
    } );

    public ICommand CancelExecution
    {
      get
      {
        // Enabled only while Executing. In a debug run it shuts down the breakpoint service, then
        // cancels the token and fires Aborted. The finally clears Executing and DebugExecution
        // even if those steps throw.
        return _cancelExecution ?? ( _cancelExecution = new DelegateCommand( () =>
        {
          try
          {
            if ( DebugExecution )
              _breakpointService.ShutDown();
            // The cancellation is seen by IronPythonTraceBack at the next traced event, not at
            // once.
            CancellationTokenSource.Cancel(); // cause an abort
            EventManager.Fire( ExecutionState.Aborted );
          }
          catch ( Exception ex )
          {
            logger.Error( "Aborted script", ex ); // swallow everything
          }
          finally
          {
            Executing = false;
            DebugExecution = false;
          }
        }, () => Executing ) );
      }
    }

    public AsyncDelegateCommand<object> OnExecute
    {
      get
      {
        // Runs the script with the view model's Facade. It is enabled while no run is executing
        // and the editor is not blank.
        return _onExecute ?? ( _onExecute = new AsyncDelegateCommand<object>(
            async _ =>
            {
              await RunScript( Facade );
            }, _ => CanExecuteOnExecute() ) );
      }
    }

    public ICommand OnDebugExecute
    {
      get
      {
        return _onDebugExecute ?? ( _onDebugExecute = new AsyncDelegateCommand<object>( async _ =>
        {
          // Must be set before RunScript starts, so that RunScript calls SetupDebugger and the
          // runner executes the setup text and pauses at breakpoints.
          DebugExecution = true;
          await RunScript( Facade );
        }, _ => CanExecuteOnExecute() ) );
      }
    }

    public ICommand OnDebugStepOver
    {
      get
      {
        // Each step command forwards to the breakpoint service, then clears the paused flag, which
        // disables all four step commands until the trace hook pauses again.
        return _onDebugStepOver ?? ( _onDebugStepOver = new AsyncDelegateCommand<object>( async _ =>
        {
          _breakpointService.OnStepOver.Execute( null );
          IsDebugExecutionPaused = false;
        }, _ => IsDebugExecutionPaused ) );
      }
    }

    public ICommand OnDebugStepIn
    {
      get
      {
        return _onDebugStepIn ?? ( _onDebugStepIn = new AsyncDelegateCommand<object>( async _ =>
        {
          _breakpointService.OnStepIn.Execute( null );
          IsDebugExecutionPaused = false;
        }, _ => IsDebugExecutionPaused ) );
      }
    }

    public ICommand OnDebugStepOut
    {
      get
      {
        return _onDebugStepOut ?? ( _onDebugStepOut = new AsyncDelegateCommand<object>( async _ =>
        {
          _breakpointService.OnStepOut.Execute( null );
          IsDebugExecutionPaused = false;
        }, _ => IsDebugExecutionPaused ) );
      }
    }

    public ICommand OnDebugContinue
    {
      get
      {
        return _onDebugContinue ?? ( _onDebugContinue = new AsyncDelegateCommand<object>( async _ =>
        {
          _breakpointService.OnContinue.Execute( null );
          IsDebugExecutionPaused = false;
        }, _ => IsDebugExecutionPaused ) );
      }
    }

    /// <summary>
    /// Set to true by IronPythonTraceBack on the script thread when a breakpoint pauses execution.
    /// The setter refreshes the four step commands, which are enabled only while this is true.
    /// </summary>
    public bool IsDebugExecutionPaused
    {
      get
      {
        return _isDebugExecutionPaused;
      }

      private set
      {
        if ( value == _isDebugExecutionPaused )
          return;
        _isDebugExecutionPaused = value;
        RaisePropertyChanged();
        _onDebugStepOver?.RaiseCanExecuteChangedOnUi();
        _onDebugStepIn?.RaiseCanExecuteChangedOnUi();
        _onDebugStepOut?.RaiseCanExecuteChangedOnUi();
        _onDebugContinue?.RaiseCanExecuteChangedOnUi();
      }
    }

    /// <summary>
    /// Runs the python script in its own engine and thread to prevent blocking the UI
    /// </summary>
    public async Task RunScript( IFacade facade, IExecutionService optionalService = null, CancellationTokenSource ts = null )
    {
      // Any exception raised while cancelling an earlier run is ignored, so the new run still
      // reaches the gate.
      try
      {
        if ( Executing )
        {
          // A second run while one is still executing cancels the first run, and then waits below
          // until the first run has finished its cleanup before this run starts.
          CancellationTokenSource.Cancel();
        }
      }
      catch ( Exception )
      {
      }
      await _runGate.WaitAsync();
      // The previous logging value is restored in the finally block.
      var areLoggingCommands = CommandQueueItem.LogCommands;
      CommandQueueItem.LogCommands = false; // Disable command logging while the script is running
      try
      {
        EventManager.Fire( ExecutionState.AboutToRun );

        // This check covers only text that no file load has already checked. Returning here still
        // runs the finally block, which releases the gate and restores command logging.
        if ( _deprecationManager != null )
        {
          if ( !_fromLoad && OverwriteSettingsProfile<ApplicationSettings>.Instance.ShowScriptDeprecationWarning )
          {
            var hasDeprecations = await _deprecationManager.HasDeprecatedText( facade, EditableScript, false, string.Empty );
            if ( hasDeprecations && _deprecationManager.CancelledOperation )
              return;
          }
        }
        CreateEngine();
        Executing = true;
        // In unit tests, debugger setup and the running view model hookup are skipped.
        if ( !Globals.InUnitTest )
        {
          if ( DebugExecution )
            SetupDebugger();

          var runningViewModel = (ScriptRunningViewModel)Injector.GetInstance<IWorkspaceManager>().ScriptRunningViewModel;
          // When optionalService is given, the running view reports through that service instead
          // of this one.
          if ( runningViewModel != null )
            runningViewModel.ExecutionService = optionalService ?? this;
        }

        // The script runs on a separate STA thread. RunScript learns that it has finished only
        // through _executingAllDone, which ShutDownEngine sets in the runner's finally block.
        var thread = new Thread( () => InspirePythonRunner( facade, optionalService, ts ) );
        thread.SetApartmentState( ApartmentState.STA );


        thread.Start();
        // The wait happens on a pool thread, so the UI thread is not blocked while the script
        // runs.
        await Task.Run( () => _executingAllDone.WaitOne() );
        if ( ScriptableObject.ScriptLogger.Receiver != null )
          ScriptableObject.ScriptLogger.Receiver.ExecutionOutput += "\n";
        // Removes the trace hook before shutting the runtime down. The next run creates a new
        // engine.
        Python.SetTrace( Engine, null );
        Engine.Runtime.Shutdown();
      }
      catch ( Exception genex )
      {
        // Failures here come from RunScript itself, such as the deprecation check, engine creation
        // or thread start, so General_Engine_Failure is recorded in place of a script line.
        Executing = false;
        TerminationFailure = new ScriptTerminationFailure( genex, General_Engine_Failure );
        logger.Error( "Unable to run script", genex );
        if ( ScriptableObject.ScriptLogger.Receiver != null )
          ScriptableObject.ScriptLogger.Receiver.ExecutionOutput += genex.Message + "\n";

      }
      finally
      {
        _deprecationManager?.OnExecutionFinished();
        _deprecationManager?.ClearDeprecations();

        if ( DebugExecution )
        {
          // The breakpoint service is shut down only when an output receiver exists.
          if ( ScriptableObject.ScriptLogger.Receiver != null )
          {
            _breakpointService.ShutDown();
            ScriptableObject.ScriptLogger.Receiver.ExecutionOutput += "Ended debugging.\r\n";
          }
        }
        CommandQueueItem.LogCommands = areLoggingCommands;
        DebugExecution = false;
        IsDebugExecutionPaused = false;
        _fromLoad = false;
        _scope = null;
        // Released last, so a run waiting at the gate sees fully reset state.
        _runGate.Release();
      }
    }

    /// <summary>
    /// Runs on the script thread. It subscribes to the aggregator events, sets up output, confirms
    /// units, runs the setup text and then the script, and maps each kind of failure to
    /// TerminationFailure, output text and an Aborted event. Its finally always ends with
    /// ShutDownEngine, which signals RunScript.
    /// </summary>
    private async void InspirePythonRunner( IFacade facade, IExecutionService optionalService, CancellationTokenSource ts )
    {
      try
      {
        logger.Debug( "Enter python execution engine thread" );
        TerminationFailure = null;
        // Each run gets a fresh source, replacing the one RunScript may have cancelled.
        CancellationTokenSource = new CancellationTokenSource();

        // Every data object announced during the run receives the token source, the output sink
        // and the current units. When CurrentUnitTestId is set, only objects with the same id, or
        // IN_Data objects, also receive the facade.
        _setDataContextToken = Aggregator.GetEvent<SetDataContextEvent>().Subscribe( dataObject =>
        {
          if ( !string.IsNullOrWhiteSpace( CurrentUnitTestId ) )
          {
            if ( !string.IsNullOrWhiteSpace( dataObject.CurrentUnitTestId ) && dataObject.CurrentUnitTestId == CurrentUnitTestId )
            {
              dataObject.SetFacade( facade );
            }
            else if ( dataObject is IN_Data )
            {
              dataObject.SetFacade( facade );
            }
          }
          else
          {
            dataObject.SetFacade( facade );
          }
          dataObject.TokenSource = ts;
          dataObject.SetExecutionServiceOutput( (ISupportScriptOutput)optionalService ?? this );
          dataObject.SetLengthUnits( _scriptLengthUnits );
          dataObject.SetAngleUnits( _scriptAngleUnits );
          dataObject.SetTemperatureUnits( _scriptTemperatureUnits );
        } );
        // Replaces the captured facade and ts locals, so data objects announced after a swap get
        // the new facade and a new token source.
        _swapDataContextToken = Aggregator.GetEvent<SwapFacadeContextEvent>().Subscribe( newFacade =>
        {
          facade = newFacade;
          try
          {
            ts?.Dispose();
          }
          catch ( ObjectDisposedException ) { /* ignore and move on */ }
          ts = new CancellationTokenSource();
        } );
        _setUnitsToken = Aggregator.GetEvent<SetScriptUnitsEvent>().Subscribe( unitsPayload =>
        {
          _scriptLengthUnits = unitsPayload.LengthUnits;
          _scriptAngleUnits = unitsPayload.AngleUnits;
          _scriptTemperatureUnits = unitsPayload.TemperatureUnits;
        } );
        // Arguments are stored in the builtins module, so the script can read them by name from
        // any module.
        _setScriptArgumentToken = Aggregator.GetEvent<SetScriptArgumentEvent>().Subscribe( argPayload =>
        {
          var builtInModule = Python.GetBuiltinModule( Engine );
          builtInModule.SetVariable( argPayload.ArgumentName, argPayload.ArgumentValue );
        } );
        // Adds the path to the live engine's search path for the rest of this run.
        _addModulePathToken = Aggregator.GetEvent<AddScriptSearchPath>().Subscribe( modulePath =>
        {
          ICollection<string> paths = Engine.GetSearchPaths();
          paths.Add( modulePath );
          Engine.SetSearchPaths( paths );
        } );
        if ( LogScriptCommands )
        {
          LoggedScriptingCommands.Clear();
          _logScriptCommandsToken = Aggregator.GetEvent<LogScriptCommandsEvent>().Subscribe( scriptCommand =>
          {
            if ( !string.IsNullOrWhiteSpace( CurrentUnitTestId ) && CurrentUnitTestId.Equals( scriptCommand.CurrentUnitTestId ) )
              LoggedScriptingCommands.Add( scriptCommand );
          } );
        }
        _setFocusToMain = Aggregator.GetEvent<SetFocusToMainWindow>().Subscribe( a => EventManager.Fire( ExecutionState.PythonIsActiveWindow ) );


        ScriptableObject.SetLogger( (ISupportScriptOutput)optionalService ?? this ); // if ScriptLogger is null just output to Execution Output
        // Writes a separator line with the current time before any script output appears.
        ScriptableObject.ScriptLogger.Receiver.ExecutionOutput += $"=========================== {DateTime.Now}\r\n";
        logger.Debug( "Starting execution of script" );
        if ( DebugExecution )
        {
          ScriptableObject.ScriptLogger.Receiver.ExecutionOutput += "Starting debugging ... \r\n";
          logger.Debug( "Starting debug execution" );
        }
        // initialize any static state we may need
        AutomationHelper.InitHelper();
        if ( !Globals.InUnitTest )
        {
          // LoadableScript is used when it is not blank. A false result throws, and the generic
          // catch then reports the run as aborted.
          if ( !ConfirmScriptUnits( facade, string.IsNullOrWhiteSpace( LoadableScript ) ? EditableScript : LoadableScript ) )
          {
            logger.Debug( "Units mismatch rejection caused script cancellation." );
            throw new Exception( "Script units mismatch rejection" );
          }
        }

        // When the logger is a TextWriter, Python's standard output and error output both go to it
        // through PythonTextStreamWriter.
        var t = ( ScriptableObject.ScriptLogger as TextWriter );
        if ( t != null )
        {
          var writer = new PythonTextStreamWriter( t );
          Engine.Runtime.IO.SetOutput( writer, t.Encoding );
          Engine.Runtime.IO.SetErrorOutput( writer, t.Encoding );
        }


        if ( !Globals.InUnitTest )
          IoC.GetInstance<ILicenseAndAnalyticsWrapper>()?.SignalFeatureUse( "PythonRun" );

        logger.Debug( "python execution engine set up" );
        _scriptSource = null;
        // Debug runs always execute the setup text first. Otherwise it runs only when the editor
        // lacks it; EditableScript is checked even when LoadableScript is what will run.
        if ( ( _breakpointService != null && DebugExecution ) || ( !EditableScript.Contains( ScriptableObject.ScriptSetup ) ) )
        {
          Engine.Execute( ScriptableObject.ScriptSetup, _scope );
        }
        // The hook is installed after the setup text has run, so setup lines are never traced,
        // paused on or counted as the executing line.
        Python.SetTrace( Engine, IronPythonTraceBack );
        EventManager.Fire( ExecutionState.Running );
        if ( !string.IsNullOrWhiteSpace( LoadableScript ) )
          Engine.Execute( LoadableScript, _scope ); // run the script from the property
        else
          Engine.Execute( EditableScript, _scope ); // run the script from the editable
        logger.Debug( "python execution engine completed" );
        if ( !Globals.InUnitTest )
          IoC.GetInstance<ILicenseAndAnalyticsWrapper>()?.SignalFeatureEnd( "PythonRun" );
        // Executing is cleared before Completed fires, so Completed handlers see the service as
        // idle.
        Executing = false;
        EventManager.Fire( ExecutionState.Completed );
      }
      catch ( SyntaxErrorException syntaxError )
      {
        // Uses the line reported by the parser. A missing source path is shown as the localized
        // untitled name in angle brackets.
        TerminationFailure = new ScriptTerminationFailure( syntaxError, syntaxError.Line );
        ScriptableObject.ScriptLogger.Log( string.Format( "Source: {0}:Line {1}:{2}", syntaxError.SourcePath ?? $"<{Strings.Untitled}>", syntaxError.Line, syntaxError.Message ) );
        Executing = false;
        EventManager.Fire( ExecutionState.Aborted );
        logger.Error( "Script terminated forcefully", syntaxError );
      }
      catch ( ScriptCommandException scee )
      {
        Executing = false;
        string info = scee.CommandDescription != null ? $"{scee.CommandDescription}: " : string.Empty;
        if ( scee.ExceptionErrorLevel == ScriptCommandException.ScriptCommandExceptionErrorLevel.Error )
        {
          TerminationFailure = new ScriptTerminationFailure( scee, _executingLineNumber );
          if ( ScriptableObject.ScriptLogger.Receiver != null )
            ScriptableObject.ScriptLogger.Receiver.ExecutionOutput += $"{PropertyStrings.Script_terminated} at line {_executingLineNumber}:\n{info}{scee.Message}";
          EventManager.Fire( ExecutionState.Aborted );
          logger.Error( "Script terminated forcefully", scee );
        }
      }
      catch ( Exception th )
      {
        // Lands here for any other exception, including the units-mismatch exception thrown above.
        Executing = false;
        if ( ScriptableObject.ScriptLogger.Receiver != null )
        {
          ScriptableObject.ScriptLogger.Receiver.ExecutionOutput += "ERROR: " + th.Message + "\r\n";
          ScriptableObject.ScriptLogger.Receiver.ExecutionOutput += $"{PropertyStrings.Script_terminated} at line {_executingLineNumber}";
        }
        TerminationFailure = new ScriptTerminationFailure( th, _executingLineNumber );
        EventManager.Fire( ExecutionState.Aborted );
        logger.Error( "Script terminated forcefully", th );
      }
      finally
      {
        // Disposes the caller's token source, or the one created by a facade swap.
        ts?.Dispose();
        logger.Debug( "Completed script execution" );
        AutomationHelper.ShutDown();
        ShutDownEngine();
      }

      // Runs after the finally block, only if no exception escapes that block.
      IoC.GetInstance<IApplicationHelper>().ShutdownCurrentThread();
    }

    /// <summary>
    /// IronPython calls this for each traced event. It returns itself so tracing continues into
    /// nested frames. The cancellation check comes first, so a cancelled run stops at the next
    /// event before any deprecation check or pause.
    /// </summary>
    public TracebackDelegate IronPythonTraceBack( TraceBackFrame frame, string result, object payload )
    {
      CancellationTokenSource.Token.ThrowIfCancellationRequested();
      if ( frame != null && frame.f_code != null )
        _executingLineNumber = (int)frame.f_lineno;
      if ( _deprecationManager != null )
      {
        _deprecationManager.ClearDeprecations();
        if ( OverwriteSettingsProfile<ApplicationSettings>.Instance.ShowScriptDeprecationWarning )
        {
          var hasDeprecations = false;
          // Blocks the script thread until the asynchronous deprecation check finishes.
          Task.Run( async () =>
          {
            hasDeprecations = await _deprecationManager.OnTraceback( frame, result, payload, this ); // check for deprecations that will interrupt execution
          } ).Wait();
          if ( hasDeprecations && _deprecationManager.CancelledOperation ) // cancelled execution
            OnScriptReadyToTerminate( _deprecationManager, null );
        }
      }
      if ( DebugExecution )
      {
        // In debug runs, a tuple payload whose first item is a Python type and whose second is a
        // Python exception is turned into an Error-level ScriptCommandException. The runner's
        // catch then reports it with the current line.
        if ( payload != null )
        {
          var ptuple = payload as PythonTuple;
          if ( ptuple != null )
          {
            if ( ptuple[0] is PythonType )
            {
              var exception = ptuple[1] as PythonExceptions.BaseException;
              if ( exception != null )
              {
                throw new ScriptCommandException( exception.clsException.Message, ScriptCommandException.ScriptCommandExceptionErrorLevel.Error );
              }
            }
          }
        }
        ManualResetEvent debugEx;
        // When the breakpoint service decides to pause and returns an event, the script thread
        // blocks until that event is signalled.
        if ( _breakpointService.PauseScriptExecution( frame, result, payload, out debugEx ) )
        {
          IsDebugExecutionPaused = true; // pause at the beginning
          if ( debugEx != null )
            debugEx.WaitOne();
        }
      }
      return IronPythonTraceBack;
    }

    public string FilePath { get; set; }

    /// <summary>
    /// Returns true without asking when the text contains "IN_SetScriptUnit", or when the
    /// building's length and angle units equal the display units. Otherwise it asks the user: only
    /// No returns true and lets the run continue, while Yes and Ignore both return false. For
    /// example, display meters against building feet shows the dialog.
    /// </summary>
    private bool ConfirmScriptUnits( IFacade facade, string scriptText )
    {
      var displayLengthUnits = facade.Building.Converter.DisplayFormatter.LengthUnits;
      var displayAngleUnits = facade.Building.Converter.DisplayFormatter.AngleUnits;
      if ( scriptText.Contains( "IN_SetScriptUnit" ) )
        return true;
      var scriptLengthUnits = facade.Building.Converter.BuildingUnits.LengthUnits;
      var scriptAngleUnits = facade.Building.Converter.BuildingUnits.AngleUnits;
      if ( displayLengthUnits.Equals( scriptLengthUnits ) && displayAngleUnits.Equals( scriptAngleUnits ) )
        return true; // no mismatch
      var mb = IoC.Current.Container.GetInstance<IGarsaliaMessageBoxService>();
      var button = mb.ShowCustom( new GarsaliaMessageBox()
      {
        Title = Strings.Script_Units_Mismatch_Title,
        Header = Strings.Script_Units_Mismatch_Header,
        Message = string.Format( Strings.Script_Mismatch_Key__0__1_, scriptLengthUnits, scriptAngleUnits ) + Environment.NewLine + Strings.ScriptUnitsMismatchMessage,
        Type = DialogIcon.Information,
        MiddleButton = DialogButton.No,
        RightButton = DialogButton.Yes,
        DefaultButton = DialogButton.No,
        CancelButton = DialogButton.Ignore
      } );
      if ( button == DialogButton.Ignore )
        return false;
      return button == DialogButton.No;
    }

    /// <summary>
    /// Handles ScriptReadyToTerminateAtBreak from the breakpoint service and cancellations from the
    /// deprecation check. It cancels only while a run is executing.
    /// </summary>
    private void OnScriptReadyToTerminate( object sender, EventArgs e )
    {
      if ( Executing )
      {
        try
        {
          CancelExecution.Execute( null );
        }
        catch ( Exception ex )
        { logger.Error( "aborted script thread", ex ); }
      }
    }

    private void ShutDownEngine()
    {
      // The first four tokens are disposed without null checks, so they must already have been
      // assigned by InspirePythonRunner. Setting _executingAllDone last means RunScript resumes
      // only after the subscriptions, units and token source have been cleaned up.
      _swapDataContextToken.Dispose();
      _setUnitsToken.Dispose();
      _setDataContextToken.Dispose();
      _addModulePathToken.Dispose();
      _logScriptCommandsToken?.Dispose();
      _setFocusToMain?.Dispose();
      _scriptLengthUnits = UnitOfLength.UnitType.FeetInches;
      _scriptAngleUnits = UnitOfAngle.UnitType.Degrees;
      _scriptTemperatureUnits = UnitOfTemperature.UnitType.Fahrenheit;
      _cancellationTokenSource.Dispose();
      _executingAllDone.Set();
    }

    private void SetupDebugger()
    {
      // Removing the handler before adding it keeps exactly one subscription across repeated debug
      // runs.
      _breakpointService.ScriptReadyToTerminateAtBreak -= OnScriptReadyToTerminate;
      _breakpointService.ScriptReadyToTerminateAtBreak += OnScriptReadyToTerminate;
      _breakpointService.ExecutionService = this;
      _breakpointService.ScriptStopRequested = false;
      _breakpointService.Start();
    }

    public bool CanExecuteOnExecute()
    {
      // Checks only EditableScript, so a blank editor disables running even when LoadableScript is
      // set.
      return !Executing && !string.IsNullOrWhiteSpace( EditableScript );
    }
    private bool _loaded = false;
    private IBreakpointMarkerService _breakpointService;
    UI.Interfaces.Data.IFacade IExecutionService.Facade => base.Facade;
    /// <summary>
    /// The breakpoint service is created only on the first Load. base.Load always receives null,
    /// whatever window is passed.
    /// </summary>
    public override void Load( IGarsaliaWindow window = null )
    {
      if ( !_loaded )
      {
        _breakpointService.Create( 0, 0 );
        _loaded = true;
      }
      base.Load( null );
    }

    protected override void OnDispose()
    {
      // Disposes the completion event and the event manager, both of which RunScript and the
      // runner use during a run.
      _executingAllDone.Dispose();
      EventManager.Dispose();
      base.OnDispose();
    }
  }
}

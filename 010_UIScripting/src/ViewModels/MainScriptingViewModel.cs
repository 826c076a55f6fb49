/*
 * Drives a Python script editor window. It keeps a PythonLanguageHelper whose execution service
 * holds the editable text, file path, output and running state, and it exposes loading, saving,
 * running and debugging as bindable commands. The constructor builds the helper first because its
 * Shaper is handed to the breakpoint, completion, constructor-argument and text-handler services.
 * Loads go through SetScriptText, where the deprecation manager can cancel and the old path and
 * title come back. New, close and save all pass through HandleUnsavedChanges and
 * ScriptSourceUpdated, which also adds or removes the asterisk in the title. SerializedScript is
 * the form written for .ipy files.
 */
using GARSALIA.Core;
using DryIoc;
using BrasaVel.Data.Base;
using Microsoft.Scripting;
using GARSALIA.Logging;
using Prism.Commands;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Composition;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using DryContainer = UI.Injection.DryCannoli;
using LengthUnitType = GARSALIA.Core.UnitOfLength.UnitType;
using AngleUnitType = GARSALIA.Core.UnitOfAngle.UnitType;
using UI.BusinessLogic;
using UI.BusinessLogic.ViewModels.Base;
using UI.Injection;
using UI.Injection.Services.Interfaces;
using UI.Interfaces;
using UI.Interfaces.Commands;
using UI.Interfaces.Dialogs;
using UI.Interfaces.Managers;
using UI.Interfaces.UI;
using UI.Localization;
using UI.Scripting.Base;
using UI.Scripting.Interfaces.Services;
using UI.Scripting.Services;
using IFacade = UI.Interfaces.Data.IFacade;
using UI.Interfaces.Data;

namespace UI.Scripting.ViewModels
{
    /// <summary>
    /// Represents the main scripting view model.
    /// </summary>
    [Export]
    [Shared]
    [Export(typeof(IScriptRunner))]
    public class MainScriptingViewModel : ViewBoss, IScriptRunner
    {
        #region Fields
        /// <summary>
        /// Backing value for both DocTitle and Title, since Title returns DocTitle.
        /// </summary>
        private string _docTitle;
        /// <summary>
        /// Dirty flag for the editor text. The ScriptSourceUpdated setter also uses it to add or
        /// remove the title's trailing asterisk.
        /// </summary>
        private bool _scriptSourceUpdated;
        private CodeCompletionService _completionItems;
        private CommandConstructorService _constructorArguments;
        /// <summary>
        /// Disposables owned by this view model. OnDispose disposes each one and then empties the
        /// list.
        /// </summary>
        private List<IDisposable> _sessionTokens = new List<IDisposable>();
        private bool _underConstruction;
        private IBreakpointMarkerService _breakpointService;
        private IEditorTextHandlerService _textHandlerService;
        private IDeprecationManager _deprecationManager;
        /// <summary>
        /// Created on first read of OnHelp and then reused, unlike the other command properties,
        /// which build a new command on every get.
        /// </summary>
        private AsyncDelegateCommand<object> _onHelp;

        #endregion Fields

        #region Properties
        /// <summary>
        /// Gets or sets the document title.
        /// </summary>
        /// <value>The document title.</value>
        public string DocTitle
        {
            get => _docTitle;

            set
            {
                // Skipping an equal value avoids raising change notifications for DocTitle and
                // Title when nothing changed.
                if (value == _docTitle)
                {
                    return;
                }

                _docTitle = value;
                RaisePropertyChanged(nameof(DocTitle));
                // Title is derived from DocTitle, so bindings to the window title need their own
                // notification.
                RaisePropertyChanged(nameof(Title));
            }
        }

        public string CurrentFile
        {
            // The path is not stored here; it lives on the execution service, read through its
            // ISupportScriptOutput view.
            get => ((ISupportScriptOutput)Helper.ExecutionService).FilePath;

            private set
            {
                var currentFile = value;
                var docTitle = Strings.Script_Editor;
                // Null and empty paths both count as length zero and leave the plain editor
                // caption. A path ending in a.py gives the caption followed by " - a.py".
                if ((currentFile?.Length ?? 0) > 0)
                {
                    docTitle += " - " + Path.GetFileName(currentFile);
                }

                // The title is set before the path is stored, so DocTitle has already changed when
                // FilePath updates.
                DocTitle = docTitle;

                ((ISupportScriptOutput)Helper.ExecutionService).FilePath = currentFile;
            }
        }

        #endregion Properties

        #region Constructors

        [ImportingConstructor]
        public MainScriptingViewModel(IBreakpointMarkerService breakpointService, IEditorTextHandlerService textHandlerService, IDeprecationManager deprecationManager)
            : base(new WindowParameters(null, false, null, true, false), null, true, true, true, true, null)
        {
            // The helper must exist before the other services, because each one below receives its
            // Shaper.
            Helper = new PythonLanguageHelper(breakpointService, deprecationManager);
            breakpointService.Shaper = Helper.Shaper;

            DocTitle = Strings.Script_Editor;
            // Facade is read here, so the base constructor must already have supplied it.
            CompletionItems = new CodeCompletionService(Facade, Helper.Shaper);
            deprecationManager.Setup();
            ConstructorArguments = new CommandConstructorService(Helper.Shaper);
            BreakpointService = breakpointService;
            _textHandlerService = textHandlerService;
            _textHandlerService.Shaper = Helper.Shaper;
             // Kept so SetScriptText can check DeprecationManager.CancelledOperation after a load.
             _deprecationManager = deprecationManager;

            // Unsubscribed in OnDispose. Until then this instance stays reachable from Inspire's
            // event.
            Inspire.OnLicenseStateChanged += InspireOnOnLicenseStateChanged;
        }

        private void InspireOnOnLicenseStateChanged(bool islicensed)
        {
            // The command getters build a fresh command on each read. Raising these notifications
            // makes bindings fetch new commands, whose CanExecute reads the new Inspire.IsLicensed
            // value.
            RaisePropertyChanged(nameof(DebugRun));
            RaisePropertyChanged(nameof(Run));
            RaisePropertyChanged(nameof(OnSaveScript));
        }

        #endregion Constructors

        #region Commands

        /// <summary>
        /// Gets the debug run.
        /// This should only ever be executed directly off the button or menu item and never through
        /// an automation thread since we are waiting on the a running dialog.
        /// </summary>
        /// <value>The run.</value>
        public ICommand DebugRun
        {
            // A new DelegateCommand is built on each read. It can execute only while licensed and
            // while no debug run is active.
            get { return new DelegateCommand(
                () =>
                {
                    // A request made while any run is in progress is ignored rather than queued.
                    if (Helper.ExecutionService.Executing) return;
                    Helper.ExecutionService.OnDebugExecute.Execute(null);
                }, () => Inspire.IsLicensed && !Helper.ExecutionService.DebugExecution); }
        }

        /// <summary>
        /// Gets the run.
        /// </summary>
        /// <value>The run.</value>
        public ICommand Run
        {
            // Unlike DebugRun, the can-execute check here only tests the license; a running script
            // is filtered inside the action instead.
            get { return new AsyncDelegateCommand(async _ =>
                {
                    if (Helper.ExecutionService.Executing) return;
                    await Helper.ExecutionService.OnExecute.ExecuteAsync(null);
                }, _ => Inspire.IsLicensed); }
        }

        /// <summary>
        /// Use this method to run the script from the editor directly rather than using the Run Command.  The script will be run on the UI thread so you better
        /// be reeeeealy sure that this isn't being done from an Automation thread
        /// </summary>
        /// <returns>A task that you need to await.</returns>
        public async Task RunSync()
        {
            // The license and executing checks are the same gates the Run command applies, but
            // here both are tested together and the call is silently skipped when either fails.
            if (Inspire.IsLicensed && !Helper.ExecutionService.Executing)
            {
                await Helper.ExecutionService.RunScript(Facade);
            }
        }

        public AsyncDelegateCommand<object> OnHelp
        {
            // The command is created once. Each execution asks the injector for a help view model
            // and gives it this editor's Facade and Shaper before showing it.
            get { return _onHelp ?? (_onHelp = new AsyncDelegateCommand<object>(async _ =>
            {
                var helpWindow = GarsaliaLightVmBase.Injector.GetInstance<IScriptHelpViewModel>();
                helpWindow.SetFacade(Facade);
                helpWindow.SetShaper(Helper.Shaper);
                await helpWindow.Show();
            })); }
        }

        #endregion Commands

        /// <summary>
        /// Loads the external resources.
        /// </summary>
        public override void Load(IGarsaliaWindow window = null)
        {
            // The base window load runs first, so the execution service is loaded against the same
            // window afterwards.
            base.Load(window);
            
            Helper.ExecutionService.Load(window);

            // Pairs with the SignalFeatureEnd call in Unload, which uses the same feature name.
            IoC.GetInstance<ILicenseAndAnalyticsWrapper>().SignalFeatureUse("PythonEdit");
        }

        /// <summary>
        /// Releases the external resources.
        /// </summary>
        public override void Unload()
        {
            // Teardown runs in reverse of Load: the execution service is unloaded first and
            // base.Unload runs last.
            Helper.ExecutionService.Unload();
            // Replaces the container's IScriptRunner entry with a fresh mapping to
            // MainScriptingViewModel. Later requests then resolve through the container again
            // rather than through this instance's registration.
            DryContainer.DryContainer.Unregister<IScriptRunner>();
            DryContainer.DryContainer.Register<IScriptRunner, MainScriptingViewModel>();
            // The null-conditional means unloading goes on even when no wrapper can be resolved.
            IoC.GetInstance<ILicenseAndAnalyticsWrapper>()?.SignalFeatureEnd("PythonEdit");

            base.Unload();
        }

        #region Properties

        public override bool CanResize => true;

        public override bool SizeToContentManual => true;

        public override string Title => DocTitle;

        /// <summary>
        /// Returns without clearing anything when HandleUnsavedChanges reports that a chosen save
        /// did not happen.
        /// </summary>
        public DelegateCommand OnNewScript => new DelegateCommand(() =>
        {
            if (!HandleUnsavedChanges())
            {
                return;
            }
            Helper.ExecutionService.EditableScript = "";
            // Setting a null path resets the title to the plain editor caption through the
            // CurrentFile setter.
            CurrentFile = null;
            ScriptSourceUpdated = false;
        });

        public ICommand OnLoadScript => new AsyncDelegateCommand(async _ =>
        {
            // The dialog returns a flag and a path; a dismissed dialog gives false and the load is
            // skipped.
            var (done, filename) = GetFileNameFromDialog();
            if (!done)
            {
                return;
            }

            // The chosen path goes to SetScriptText, which loads it and sets the path and title.
            await SetScriptText(Facade, filename);
        });

        public ICommand OnLoadSampleScript => new AsyncDelegateCommand(async _ =>
		{
            // Sample scripts are looked up in Sample Files/Scripting under the directory of the
            // running assembly.
            var dir = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Sample Files", "Scripting");
            var (done, filename) = GetFileNameFromDialog(dir);
            if (!done)
            {
                return;
            }

            await SetScriptText(Facade, filename);
        });

        /// <summary>
        /// The lambda has no await, so the import text is set synchronously inside the async
        /// command.
        /// </summary>
        public ICommand OnSetDefaultImports => new AsyncDelegateCommand(async _ =>
        {
            Helper.ExecutionService.SetDefaultImportText();
        });

        /// <summary>
        /// Used by SetScriptText to check that a window exists before notifying the text handler.
        /// </summary>
        public IGarsaliaWindow EditorWindow => GetWindow;

        public ICommand OnFindAndReplace => new AsyncDelegateCommand(async _ =>
        {
			var prevScriptSourceUpdated = ScriptSourceUpdated;
            // The dialog works on a copy of the current text; the editor changes only if it is
            // accepted below.
            var dialog = new FindAndReplaceTextViewModel(Facade, Helper.ExecutionService.EditableScript, GetWindow);
            await dialog.Show();
            if (dialog.DialogResult == DialogButton.OK)
            {
                // OK with zero matches leaves both the text and the dirty flag as they were.
                if (dialog.OccurrenceCount > 0)
                {
                    Helper.ExecutionService.EditableScript = dialog.UpdatedText;
                    ScriptSourceUpdated = true;
                }
            }
            else
            {
                // User cancelled out so restore the value just in case we were mucking with it.
                ScriptSourceUpdated = prevScriptSourceUpdated;
            }
        });

        /// <summary>
        /// Gets or sets a value indicating whether the script has been changed.
        /// </summary>
        /// <value><c>true</c> if [script source updated]; otherwise, <c>false</c>.</value>
        public bool ScriptSourceUpdated
        {
            get => _scriptSourceUpdated;

            set
            {
                // Equal values return early, so the title is edited only on a real change of
                // state.
                if (_scriptSourceUpdated == value)
                {
                    return;
                }
                _scriptSourceUpdated = value;
                // If they have modified the text and we have a name, make sure that we modify the title to reflect the fact
                // that it's not saved.
                if (_scriptSourceUpdated && !string.IsNullOrWhiteSpace(CurrentFile) && !DocTitle.EndsWith("*"))
                {
                    // After a load the title is the bare file name, so a.py becomes a.py* on the
                    // first edit. An unnamed script never gets the asterisk.
                    DocTitle += "*";
                }
                // Remove the "*" if they have subsequently reverted the text back to the last save. 
                if (!_scriptSourceUpdated && DocTitle.EndsWith("*"))
                {
                    // Drops exactly one trailing character. For example, a.py* goes back to a.py
                    // when the flag is cleared by a save or load.
                    DocTitle = DocTitle.Substring(0, DocTitle.Length - 1);
                }
            }
        }
        #endregion Properties
                
        /// <summary>
        /// This opens a file dialog and retrieves the script text.
        /// </summary>
        public (bool, string) GetFileNameFromDialog(string initialDirectory = null)
        {
            var openFileDialog = GarsaliaLightVmBase.Injector.GetInstance<IOpenFileService>();
            // Three filter entries: Python (.ipy and .py), text, and all files.
            openFileDialog.Filter = "Python files (*.ipy, *.py)|*.ipy; *.py|" + "Text files (*.txt)|*.txt|" + "All files (*.*)|*.*";
            // A null or blank directory leaves the dialog's own starting directory in place.
            if (!string.IsNullOrWhiteSpace(initialDirectory))
            {
                openFileDialog.InitialDirectory = initialDirectory;
            }
            // ShowDialog returns a nullable bool, so both false and null count as not confirmed.
            if (openFileDialog.ShowDialog() != true)
            {
                return (false, null);
            }

            return (true, openFileDialog.FileName);
        }

        /// <summary>
        /// The second argument is used as a file path: it becomes CurrentFile and the title.
        /// Returns false when the deprecation manager cancelled the load.
        /// </summary>
        public async Task<bool> SetScriptText(IFacade facade, string scriptText)
        {
            // The old path and title are captured before loading so a cancelled load can put them
            // back.
            var oldFile = CurrentFile;
            var oldDocTitle = DocTitle;

            await Helper.ExecutionService.SetEditableScript(facade, scriptText);
            // The text handler is told about the load only on the dispatcher thread and only when
            // an editor window exists. Loads from other threads skip it.
            if (Dispatcher.CheckAccess() && EditorWindow != null && _textHandlerService != null)
            {
                _textHandlerService?.OnLoaded();
            }
            CurrentFile = scriptText;
            // This overrides the caption set by the CurrentFile setter, so the title becomes only
            // the file name, such as a.py.
            DocTitle = Path.GetFileName(scriptText);

            if (DeprecationManager.CancelledOperation)
            {
                CurrentFile = oldFile;
                DocTitle = oldDocTitle;
            }

            // The flag is cleared even on a cancelled load, so the editor is treated as unmodified
            // afterwards.
            ScriptSourceUpdated = false;

            return !DeprecationManager.CancelledOperation;
        }

        /// <summary>
        /// Runs a script file on a thread-pool thread with a separate temporary helper. Its running
        /// state and cancellation are tied to the main execution service.
        /// </summary>
        public async Task SpawnNewEngine(string scriptFilePath, CancellationTokenSource ts)
        {
            IDisposable cancelToken = null;
            await Task.Run(() =>
            {
                // Captured first so a call made while a run is already active leaves that run's
                // Executing flag and token source alone when this one ends.
                var isExecuting = Helper.ExecutionService.Executing;
                // The temporary helper gets no breakpoint or deprecation services. It only loads
                // and runs the file.
                var tempHelper = new PythonLanguageHelper(null, null);
                // Wait blocks the pool thread until the script is loaded, so the path copied next
                // is already set.
                tempHelper.ExecutionService.SetLoadableScript(Facade, scriptFilePath).Wait();

                Helper.ExecutionService.FilePath = tempHelper.ExecutionService.FilePath;

                // An empty or whitespace loadable script is not run, and Executing and the token
                // source are then left as they were.
                if (!string.IsNullOrWhiteSpace(tempHelper.ExecutionService.LoadableScript))
                {
                    //this is weird, because we are adding another CancellationTokenSource to the Helper.ExecutionService that we later dispose() of.
                    Helper.ExecutionService.CancellationTokenSource = new CancellationTokenSource();
                    // Marks the main service as running so editor commands that check Executing
                    // skip while the spawned script runs.
                    Helper.ExecutionService.Executing = true;
                    try
                    {
                        // A termination request on the main service cancels the temporary helper's
                        // run. The callback then disposes its own registration, so it acts once.
                        cancelToken =
                            Helper.ExecutionService.EventManager.Register(ExecutionState.TerminateRequested,
                                () =>
                                {
                                    tempHelper.ExecutionService.CancelExecution.Execute(null);
                                    cancelToken.Dispose();
                                });

                        // The main service is passed in with the caller's token source. Wait keeps
                        // the pool thread busy until the script ends or throws.
                        tempHelper.ExecutionService.RunScript(Facade, Helper.ExecutionService, ts).Wait();
                    }
                    finally
                    {
                        // The finally block restores state even when the script throws, but only
                        // when this call was the one that set Executing.
                        if (!isExecuting)
                        {
                            Helper.ExecutionService.Executing = false;
                            Helper.ExecutionService.CancellationTokenSource.Dispose();
                        }
                    }
                }
            });
        }

        public async Task<string> LoadAndRun(string scriptFilePath, IFacade facade)
        {
            // A blank path or null facade returns an empty string without loading or running
            // anything.
            if (string.IsNullOrWhiteSpace(scriptFilePath) || facade == null)
            {
                return "";
            }
            // Runs only when the load was not cancelled by the deprecation manager.
            if(await SetScriptText(facade, scriptFilePath))
            {
                await Helper.ExecutionService.RunScript(facade);
            }

            // We don't want anyone else using this script holder.
            Helper.ExecutionService.EditableScript = "";
            // Clearing the flag keeps the emptied holder from prompting about unsaved changes
            // later.
            ScriptSourceUpdated = false;
            // Returns the output collected by the execution service, which holds any earlier
            // output plus this run's.
            return Helper.ExecutionService.ExecutionOutput;
        }

        /// <summary>
        /// This overload takes the facade first. It only records the unit-test id on the execution
        /// service and then delegates to the path-first overload.
        /// </summary>
        public async Task<string> LoadAndRun(IFacade facade, string scriptFilePath, string unitTestId)
        {
            Helper.ExecutionService.CurrentUnitTestId = unitTestId;
            return await LoadAndRun(scriptFilePath, facade);
        }

        /// <summary>
        /// Assigned only in the constructor; every service that shares its Shaper depends on this
        /// instance.
        /// </summary>
        public PythonLanguageHelper Helper { get; private set; }

        /// <summary>
        /// A new command on each read. Can execute only while licensed; the argument selects Save
        /// versus Save As.
        /// </summary>
        public DelegateCommand<string> OnSaveScript => new DelegateCommand<string>(SaveScript, arg => Inspire.IsLicensed);

        /// <summary>
        /// One logger shared by all instances, used when a save fails.
        /// </summary>
        private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("MainScriptingViewModel");

        private void SaveScript(string arg)
        {
            var editableScript = Helper.ExecutionService.EditableScript;

            var currentFile = CurrentFile;
            // The save dialog opens when there is no path yet, or when the argument equals the
            // localized Save As string.
            if (currentFile == null || currentFile.Length == 0 || (arg != null && arg.Equals(Strings.Save_As___)))
            {
                var saveFileDialog1 = GarsaliaLightVmBase.Injector.GetInstance<ISaveFileService>();
                // The proposed name uses .ipy, which selects the serialized format below unless
                // the user changes it.
                saveFileDialog1.FileName = "NewScriptFile.ipy";
                saveFileDialog1.Filter = PropertyStrings.InspirePythonFile + " (*.ipy)|*.ipy|" +
                                         PropertyStrings.TextBasedPythonFile + " (*.py)|*.py";
                saveFileDialog1.AddExtension = true;
                // If the dialog is not confirmed, currentFile keeps its earlier value: null or
                // empty for an unnamed script, or the existing path.
                if (saveFileDialog1.ShowDialog() == true)
                {
                    currentFile = saveFileDialog1.FileName;
                }
            }


            try
            {
                if ((currentFile?.Length ?? 0) > 0)  // file could be null if file save cancelled
                {
                    // Only an exact lowercase .ipy extension takes the serialized form. Every
                    // other extension, including .py and .txt, is written as plain text.
                    if (Path.GetExtension(currentFile).Equals(".ipy"))
                    {
                        //Serialize
                        var scriptObject = new SerializedScript(editableScript);
                        // FileMode.Create truncates an existing file, and FileShare.None blocks
                        // other access while writing.
                        using (var fileStream = new FileStream(currentFile, FileMode.Create, FileAccess.Write, FileShare.None))
                        {
                            BlurSerializer.Serialize(fileStream, scriptObject);
                        }
                    }
                    else
                    {
                        // StreamWriter overwrites any existing file with the raw editor text.
                        var file = new StreamWriter(currentFile);
                        file.Write(editableScript);
                        file.Close();
                    }
                    // The path and dirty flag are updated only after a successful write; if
                    // writing throws, the exception is logged, the user is told and the script
                    // stays marked as modified.
                    CurrentFile = currentFile;
                    ScriptSourceUpdated = false;
                }
            }
            catch (Exception e)
            {
                // The exception goes to the debug log and its message is shown with the path in a
                // localized error box; the dirty flag is left set.
                logger.Debug("Error saving script text for script serializer ", e);
                GarsaliaLightVmBase.Injector.GetInstance<IGarsaliaMessageBoxService>()
                    .ShowError(Strings.Save, string.Format(Strings.Unable_to_Save___0__, currentFile), e.Message);
            }
        }


        public ICommand OpenRunning => new DelegateCommand(() =>
        {
            // The editor closes before the running panel opens, and the panel is given this
            // editor's execution service.
            ForceClose();
            var workspaceManager = GarsaliaLightVmBase.Injector.GetInstance<IWorkspaceManager>();
            ((ScriptRunningViewModel)workspaceManager.ScriptRunningViewModel).ExecutionService = Helper.ExecutionService;
            workspaceManager.OpenPanel(PaneType.ScriptRunning);
        });

        /// <summary>
        /// ForceClose is used directly here, the same call OpenRunning makes.
        /// </summary>
        public DelegateCommand OnClose => new DelegateCommand(ForceClose);

        /// <summary>
        /// Closings this instance.
        /// </summary>
        /// <returns>System.Boolean.</returns>
        public override bool Closing()
        {
            // The save prompt comes before the close event is published and before the logger is
            // terminated. A chosen save that did not happen keeps the editor open.
            if (!HandleUnsavedChanges())
            {
                // Returning false keeps the window open.
                return false;
            }
            
            //allow other tabs to dispose
            Aggregator.GetEvent<WindowClosedEvent>().Publish(this);

            // Only a debug run is stopped here; a normal run keeps going after the editor closes.
            // The cancel happens only when CancelExecution is a DelegateCommand.
            if (Helper.ExecutionService.Executing && Helper.ExecutionService.DebugExecution)
            {
                // These lines go to the shared script logger's output before the run is cancelled
                // and the logger is terminated.
                ScriptableObject.ScriptLogger.Receiver.ExecutionOutput += "Ended debugging.\r\n";
                ScriptableObject.ScriptLogger.Receiver.ExecutionOutput += "Script terminated.  Editor closed.\r\n";
                (Helper.ExecutionService.CancelExecution as DelegateCommand)?.Execute();
            }

            // The logger ends last, after the cancel above has had its chance to write.
            ScriptableObject.TerminateLogger();
            return true;
        }

        protected override void OnDispose()
        {
            // Pairs with the subscription in the constructor.
            Inspire.OnLicenseStateChanged -= InspireOnOnLicenseStateChanged;

            foreach (var token in _sessionTokens)
            {
                token.Dispose();
            }

            // Emptying the list after disposal means a second OnDispose call disposes nothing
            // again.
            _sessionTokens.Clear();

            base.Dispose();
        }

        #region Private Methods

        /// <summary>
        /// Handles the unsaved changes; returns false when a chosen save did not happen.
        /// </summary>
        private bool HandleUnsavedChanges()
        {
            // With no unsaved changes nothing is shown and the method returns true.
            if (ScriptSourceUpdated)
            {
                // Three buttons: Save (S), Save As (A) and Cancel (N), with Save As as the
                // default.
                var response = GarsaliaLightVmBase.Injector
                    .GetInstance<IGarsaliaMessageBoxService>().
                    ShowCustom(new GarsaliaMessageBox()
                    {
                        Title = "Script Text Modified",
                        Header = "Script Text Modified",
                        Message = "You have unsaved changes in the Script Editor.  Save?",
                        IconResource = "ExclamationIconForDialog",
                        RightButton = DialogButton.Cancel,
                        RightButtonShortcut = 'N',
                        MiddleButton = DialogButton.SaveAs,
                        MiddleButtonShortcut = 'A',
                        LeftButton = DialogButton.Save,
                        LeftButtonShortcut = 'S',
                        DefaultButton = DialogButton.SaveAs,
                        Location = GarsaliaMessageBox.StartupLocation.CenterOfPreviousWindow,
                    });

                // Any response other than Save or Save As falls through without saving.
                switch (response)
                {
                    case DialogButton.Save:
                        // Save still opens the file dialog when the script has no path yet,
                        // through the same SaveScript check.
                        OnSaveScript.Execute(Strings.Save);
                        break;
                    case DialogButton.SaveAs:
                        OnSaveScript.Execute(Strings.Save_As___);
                        break;
                }
                // A failed or cancelled save leaves the script modified, so the caller keeps it.
                if (ScriptSourceUpdated && (response == DialogButton.Save || response == DialogButton.SaveAs))
                {
                    // A save that failed or was cancelled leaves the flag set, which this reports
                    // as false.
                    return false;
                }
            }
            // Otherwise the flag is cleared, so choosing Cancel discards the modified state and
            // the caller goes on to replace or close the script.
            if (ScriptSourceUpdated)
            {
                // The setter also removes a trailing asterisk from the title.
                ScriptSourceUpdated = false;
            }
            return true;
        }

        /// <summary>
        /// Setting this to false clears the command-constructor state before the change is
        /// announced.
        /// </summary>
        public bool UnderConstruction
        {
            get => _underConstruction;

            set
            {
                // An unchanged value returns early, so clearing and notification happen only on a
                // real transition.
                if (_underConstruction.Equals(value))
                {
                    return;
                }

                _underConstruction = value;
                if (!_underConstruction)
                {
                    ClearConstructorService();
                }

                RaisePropertyChanged(nameof(UnderConstruction));
            }
        }
        /// <summary>
        /// Both text fields become empty strings. The two lists are cleared in place and skipped
        /// when null.
        /// </summary>
        private void ClearConstructorService()
        {
            // Setting the service's properties directly raises no change notifications for the
            // matching pass-through properties.
            ConstructorArguments.TargetArgument = string.Empty;
            ConstructorArguments.TargetArgumentDescription?.Clear();
            ConstructorArguments.CommandUnderConstruction = string.Empty;
            ConstructorArguments.FormattedText?.Clear();
        }
        #endregion

        #region Services
        /// <summary>
        /// Gets the completion items.
        /// </summary>
        /// <value>The completion items.</value>
        public CodeCompletionService CompletionItems
        {
            // Set once in the constructor from the Facade and the helper's Shaper.
            get => _completionItems;

            private set
            {
                if (value == _completionItems)
                {
                    return;
                }
                _completionItems = value;
                RaisePropertyChanged(nameof(CompletionItems));
            }
        }



        /// <summary>
        /// Gets the constructor arguments.
        /// </summary>
        /// <value>The constructor arguments.</value>
        public IList<object> FormattedConstructorText
        {
            // Pass-through to ConstructorArguments. The setter always raises its notification,
            // even for an equal value.
            get => ConstructorArguments.FormattedText;

            set
            {
                ConstructorArguments.FormattedText = value;
                RaisePropertyChanged(nameof(FormattedConstructorText));
            }
        }

        /// <summary>
        /// Gets or sets the constructor argument focus.
        /// </summary>
        /// <value>The constructor argument focus.</value>
        public string TargetArgument
        {
            // Reads and writes ConstructorArguments.TargetArgument; no local copy is kept.
            get => ConstructorArguments.TargetArgument;

            set
            {
                ConstructorArguments.TargetArgument = value;
                RaisePropertyChanged(nameof(TargetArgument));
            }
        }

        /// <summary>
        /// Gets or sets the description of the constructor focus.
        /// </summary>
        /// <value>The description of the constructor focus.</value>
        public IList<object> TargetArgumentDescription
        {
            // Same pass-through pattern as TargetArgument, for the description list.
            get => ConstructorArguments.TargetArgumentDescription;

            set
            {
                ConstructorArguments.TargetArgumentDescription = value;
                RaisePropertyChanged(nameof(TargetArgumentDescription));
            }
        }

        /// <summary>
        /// Gets or sets the constructor arguments.
        /// </summary>
        /// <value>The constructor arguments.</value>
        public CommandConstructorService ConstructorArguments
        {
            // Set once in the constructor with the helper's Shaper.
            get => _constructorArguments;

            private set
            {
                if (value == _constructorArguments)
                {
                    return;
                }

                _constructorArguments = value;
                RaisePropertyChanged(nameof(ConstructorArguments));
            }
        }


        /// <summary>
        /// Gets the breakpoint service.
        /// </summary>
        /// <value>The breakpoint service.</value>
        public IBreakpointMarkerService BreakpointService
        {
            get => _breakpointService;

            // Assigned once from the constructor argument; the setter skips an identical
            // reference.
            set
            {
                if (value == _breakpointService)
                {
                    return;
                }
                _breakpointService = value;
                RaisePropertyChanged(nameof(BreakpointService));
                if (value != null)
                {
                    // A non-null service is given ScriptableObject.ScriptSetup as its BaseString
                    // each time it is assigned.
                    value.BaseString = ScriptableObject.ScriptSetup;
                    
                }
            }
        }
        
        /// <summary>
        /// The same instance the constructor gave the helper's Shaper. SetScriptText notifies it
        /// after loads.
        /// </summary>
        public IEditorTextHandlerService TextHandlerService => _textHandlerService;

        /// <summary>
        /// SetScriptText reads CancelledOperation from this after each load.
        /// </summary>
        public IDeprecationManager DeprecationManager => _deprecationManager;
        #endregion

        /// <summary>
        /// Reading returns the execution service's output directly.
        /// </summary>
        public string ExecutionOutput {
			get { return Helper.ExecutionService.ExecutionOutput; }

			// The setter appends rather than replaces. Output "a" followed by setting "b" gives
			// "ab".
			set { Helper.ExecutionService.ExecutionOutput += value; }
		}

        /// <summary>
        /// Points the running panel at this editor's execution service and makes it the script
        /// logger target.
        /// </summary>
        public void ResetLogger()
        {
            // The cast throws if the workspace manager holds some other view model type; a null
            // view skips only the panel update.
            var mainRunningView = (ScriptRunningViewModel) GarsaliaLightVmBase.Injector.GetInstance<IWorkspaceManager>().ScriptRunningViewModel;
            if (mainRunningView != null)
            {
                mainRunningView.ExecutionService = Helper.ExecutionService;
            }

            //for the error handling in the command derived scripts
            ScriptableObject.SetLogger((ISupportScriptOutput)Helper.ExecutionService);
        }
    }

	/// <summary>
	/// A serializable version of the script
	/// </summary>
	[Blur("SerializedScript", 0)]
	internal class SerializedScript : IBlurSerializable
	{
		/// <summary>
		/// The only field written and read by serialization; it starts as an empty string.
		/// </summary>
		string _editableScript = "";
		/// <summary>
		/// The unit fields are not serialized, so a loaded script keeps their default values.
		/// </summary>
		LengthUnitType _scriptLengthUnit;
		AngleUnitType _scriptAngleUnit;
        // Serialization Support
        public void Serialize(BlurSerializer s)
        {
            s.Write(_editableScript);
        }
		/// <summary>
		/// Reads the single string that Serialize writes; both units stay at their defaults.
		/// </summary>
		protected SerializedScript(BlurSerializer s)
		{
			_editableScript = s.ReadString();
        }
		/// <summary>
		/// Used when saving an .ipy file; the units are left unset.
		/// </summary>
		public SerializedScript(string scriptText)
		{
			EditableText = scriptText;
		}

		/// <summary>
		/// Get and set go straight to the one serialized field.
		/// </summary>
		public string EditableText
		{
			get => _editableScript;
			set => _editableScript = value;
		}

		/// <summary>
		/// Held in memory only; not written by Serialize.
		/// </summary>
		public LengthUnitType LengthUnit
		{
			get => _scriptLengthUnit;
			set => _scriptLengthUnit = value;
		}

		/// <summary>
		/// Held in memory only, like LengthUnit.
		/// </summary>
		public AngleUnitType AngleUnit
		{
			get => _scriptAngleUnit;
			set => _scriptAngleUnit = value;
		}
	}
}

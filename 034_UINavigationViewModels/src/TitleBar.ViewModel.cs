/*
 * Title-bar view model, exported as a shared composition part and also as IManageProjectFiles,
 * that exposes the file, edit, layout, help and import/export menu commands, each building a user
 * action or prompt workflow against the current Facade. Many commands are gated on
 * Inspire.IsLicensed. The constructor subscribes to license changes, recent-files reloads and
 * pane-visibility events, and OnDispose detaches all three. Panel toggles decide between opening
 * and closing by whether the Facade currently holds that panel's view model. The private
 * parameterless methods near the end forward to these commands or create user actions and run them
 * through ExecuteIfAble.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Composition;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using GARSALIA.Graphics;
using Prism.Commands;
using Prism.Events;
using UI.BusinessLogic;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Commands.Thing;
using UI.BusinessLogic.Commands.UserActions;
using UI.BusinessLogic.Managers;
using UI.BusinessLogic.Prompting;
using UI.BusinessLogic.Prompting.Steps;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Dialogs;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Injection;
using UI.Injection.Services.Interfaces;
using UI.Interfaces;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Graphics;
using UI.Interfaces.Managers;
using UI.Interfaces.Prompting;
using UI.Interfaces.Reports;
using UI.Interfaces.Settings;
using UI.Interfaces.UI;
using UI.Localization;
using UI.Navigation.ViewModels.Dialog;
using UI.Settings;
using UI.Settings.Base;

namespace UI.Navigation.ViewModels;

[Export]
[Export(typeof(IManageProjectFiles))]
[Shared]
public partial class TitleBarViewModel : ViewBoss, IManageProjectFiles
{
    /// <summary>
    /// Reads the shared profile instance on every access, so after a reload bindings get whatever
    /// instance the profile holds then; RecentFilesReloaded raises the change notice that makes
    /// them re-read it.
    /// </summary>
    public RecentFilesSettings RecentFiles =>
        OverwriteSettingsProfile<RecentFilesSettings>.Instance;

    /// <summary>
    /// Subscription handle from the pane-visibility event; OnDispose disposes it so the lambda
    /// stops firing after this view model is gone.
    /// </summary>
    private readonly IDisposable _paneVisibilityChangedEventToken;

    protected readonly ApplicationSettings _state;

    #region ctor

    /// <summary>
    /// Makes three subscriptions (license, recent-files reload, pane visibility) that OnDispose
    /// must undo as a set, then sets up hot keys once the subscriptions exist.
    /// </summary>
    [ImportingConstructor]
    public TitleBarViewModel() : base(null, "Title", true, true, true, true)
    {
        Inspire.OnLicenseStateChanged += InspireOnOnLicenseStateChanged;
        // Also removed in OnDispose; a reload of the recent files rebinds the recent-files menus.
        OverwriteSettingsProfile<RecentFilesSettings>.Reloaded += RecentFilesReloaded;
            
        // The payload is cast straight to PaneInfo, so every publisher of this event must send a
        // PaneInfo; any other payload type makes the cast throw.
        _paneVisibilityChangedEventToken = Aggregator.GetEvent<PaneVisibilityChangedEvent>()
            .Subscribe((payload) =>
            {
                var paneInfo = (PaneInfo)payload;
                // ScriptOutputShowing and ScriptRecorderShowing are computed from the workspace
                // manager and raise nothing themselves, so this event handler is one of the places
                // that notifies them.
                if ( paneInfo.PaneType == PaneType.ScriptOutput )
                {
                    RaisePropertyChanged(nameof(ScriptOutputShowing));
                }
                if (paneInfo.PaneType == PaneType.ScriptRecorder)
                {
                    // Command logging is switched to whatever ScriptRecorderShowing reports when
                    // the event arrives, so logging tracks recorder-pane visibility.
                    CommandQueueItem.LogCommands = ScriptRecorderShowing;
                    RaisePropertyChanged(nameof(ScriptRecorderShowing));
                }
            });
        
        SetUpHotKeys();
    }

    /// <summary>
    /// Most license-gated commands are rebuilt on each property get, so raising their property
    /// names makes bindings fetch a new command whose CanExecute reads the current license state.
    /// </summary>
    void InspireOnOnLicenseStateChanged(bool islicensed)
    {
        RaisePropertyChanged(nameof(IsLicensed));

        // OnFileSaveAs is cached in a field, so a property-change notice would hand back the same
        // instance; its CanExecuteChanged has to be raised instead, and this is queued on the
        // Dispatcher rather than raised inline.
        Dispatcher.BeginInvoke(() =>
        {
            OnFileSaveAs.RaiseCanExecuteChanged();
        });
        RaisePropertyChanged(nameof(OnImport));
        RaisePropertyChanged(nameof(OnFileSave));
        RaisePropertyChanged(nameof(OnExportToCAD));
        RaisePropertyChanged(nameof(OnExportCriteriaToText));
        RaisePropertyChanged(nameof(OnExportPointsToCsv));
        RaisePropertyChanged(nameof(OnExportToQDAS));
        RaisePropertyChanged(nameof(OnProtectProject));
        RaisePropertyChanged(nameof(OnPasswordAuthenticateFunctions));
    }

    public bool IsLicensed { get => Inspire.IsLicensed; }

    void RecentFilesReloaded(object sender, EventArgs e) => RaisePropertyChanged(nameof(RecentFiles));
    #endregion
    
    /// <summary>
    /// Builds a deferred action; the active view and its settings are looked up when the action
    /// runs, not when it is created.
    /// </summary>
    private Action GetGraphicsAction(PresetView presetView)
    {
        return () =>
        {
            var view = WorkspaceMgr.GetActiveViewWithGraphics();
            // With no active graphics view, or a view without graphic settings, the action does
            // nothing.
            if (view?.GetGraphicsPaneViewModel?.GraphicSettings is not {} runtimeGraphicsSettings)
            {
                return;
            }
            // The preset view is applied only while the orbit operator is enabled; otherwise the
            // action returns without changing the view.
            if ( runtimeGraphicsSettings.EnableOrbitOperator )
            {
                NTransform cs = null;
                // The working frame is passed as the reference frame only when the settings ask
                // for views relative to it; otherwise the null frame is passed.
                if ( runtimeGraphicsSettings.RelativeToWorkingFrame )
                    cs = Facade.Building.Converter.WorkingFrame;
                view.GetGraphicsPaneViewModel.GraphicsPane.SetPresetView(presetView, true, cs);
            }
        };
    }

    /// <summary>
    /// Falls back to the shared ApplicationSettings profile whenever the field is null.
    /// </summary>
    public ApplicationSettings State => _state ?? OverwriteSettingsProfile<ApplicationSettings>.Instance;

    /// <summary>
    /// ImportFiles checks this list and returns without importing while it holds any entry.
    /// </summary>
    private readonly GarsaliaThreadSafeList<string> _importStatusVms = new();

    /// <summary>
    /// A non-null Facade gets a fresh duplicate action bound to it; when the Facade becomes null,
    /// the previous OnDuplicate is left in place. The base handler runs after these updates.
    /// </summary>
    protected override void OnFacadeDidChange()
    {
        if ( Facade != null )
        {
            RaisePropertyChanged(nameof(AllPanelsShowing));
            RaisePropertyChanged(nameof(OnFileSave));
            OnDuplicate = new DuplicateToyAndViewModelUserAction(Facade);
            RaisePropertyChanged(nameof(OnDuplicate));
        }
        base.OnFacadeDidChange();
    }

    /// <summary>
    /// Stays null until the first non-null Facade arrives in OnFacadeDidChange.
    /// </summary>
    public UserAction OnDuplicate { get; private set; }
    
    #region Editing

    void OnBulkRenameToysAction()
    {
        // The list view is taken from the tree pane's view only when that view implements
        // ITreeView; otherwise list is null.
        var title = (Facade.TreeViewModel as PaneViewModelBase)?.View as ITreeView;
        var list = title?.ListView;

        // Stops only when both conditions hold. For example, with no list view and two selected
        // cubbies the rename still runs, with a null list.
        if (list == null && Facade.SelectionManager.SelectedCubbies.Count <= 1)
        {
            return;
        }
        
        var cmd = new RenameToyUserAction(list) { Facade = Facade};
        cmd.Execute(null);
    }

    /// <summary>
    /// A new command is built on every get, and its CanExecute is always true.
    /// </summary>
    public ICommand OnRenameToys => new DelegateCommand(OnBulkRenameToysAction, () => true);

    #endregion  

    #region ApplicationOptions

    private AsyncDelegateCommand<Object>? _onAppConfig;
    public AsyncDelegateCommand<Object> OnAppConfig
    {
        get
        {
            // Created once and cached; the options view model is resolved again and given the
            // current Facade on each execution.
            return _onAppConfig ??= new AsyncDelegateCommand<Object>(async delegate(object _)
            {
                var options = Injector.GetInstance<IApplicationOptionsViewModel>();
                options.SetFacade(this.Facade);
                await options.Show();
            }); 
        }
    }
    
    #endregion

    #region DeveloperOptions

    /// <summary>
    /// Static because it uses no instance state; each invocation resolves a fresh developer-options
    /// view model and awaits its Show.
    /// </summary>
    private static async void OnShowDeveloperOptions()
    {
        var developerOptions = Injector.GetInstance<IDeveloperEntityViewModel>();
        await developerOptions.Show();
    }

    public ICommand OnDeveloperOptions => new DelegateCommand(OnShowDeveloperOptions);

    #endregion

    #region FileSaveAction

    public ICommand OnNewFile => new DelegateCommand(() =>
    {
        var cmd = new NewFileUserAction(Facade, true);
        cmd.Execute(null);
    });
    
    /// <summary>
    /// Save and Save As use the same action type; the second argument is false here and true in
    /// OnFileSaveAs.
    /// </summary>
    private void OnFileSaveAction()
    {
        var cmd = new SaveProjectFileUserAction(Facade, false);
        cmd.Execute(null);
    }

    /// <summary>
    /// Rebuilt on each get, which is why the license handler raises this property name.
    /// </summary>
    public ICommand OnFileSave => new DelegateCommand(OnFileSaveAction, () => Inspire.IsLicensed);

    private AsyncDelegateCommand? _onFileSaveAs;
    /// <summary>
    /// Cached, unlike OnFileSave, so license changes reach it through RaiseCanExecuteChanged. The
    /// delegate awaits nothing, so the save action's Execute runs synchronously inside it.
    /// </summary>
    public AsyncDelegateCommand OnFileSaveAs => _onFileSaveAs ??= new AsyncDelegateCommand(async delegate(object _)
    {
        var cmd = new SaveProjectFileUserAction(Facade, true);
        cmd.Execute(null);
    }, _ => Inspire.IsLicensed);
    
    #endregion
    
    #region File Protection

    public DelegateCommand OnUnprotectProject => new DelegateCommand(() =>
    {
        // Protect and unprotect both receive the Facade's file-function guard and file-function
        // settings; password authentication receives only the guard.
        UnprotectProjectUserAction userAction =
            new UnprotectProjectUserAction(Facade, Facade.FileFunctionGuard, Facade.FileFunctionSettings);
        userAction.Execute(null);
    }, () => Inspire.IsLicensed);

    public DelegateCommand OnProtectProject => new DelegateCommand(() =>
    {
        ProtectProjectUserAction userAction =
            new ProtectProjectUserAction(Facade, Facade.FileFunctionGuard, Facade.FileFunctionSettings);
        userAction.Execute(null);
    }, () => Inspire.IsLicensed);

    public DelegateCommand OnPasswordAuthenticateFunctions => new DelegateCommand(() =>
    {
        PasswordAuthenticateUserAction userAction =
            new PasswordAuthenticateUserAction(Facade, Facade.FileFunctionGuard);
        userAction.Execute(null);
    }, () => Inspire.IsLicensed);
    
    #endregion

    #region About (HelpActions)

    /// <summary>
    /// Static members build a new command per access and need no Facade.
    /// </summary>
    public static AsyncDelegateCommand OnHowToManipulateView => new(async delegate(object _)
    {
        await new ManipulateGraphicsHelpViewModel().Show();
    });

    public static AsyncDelegateCommand OnAboutApplication => new(async delegate(object _)
    {
        // The about view model is resolved through the injector rather than constructed directly.
        IAboutViewModel vm = Injector.GetInstance<IAboutViewModel>();
        await vm.Show();
    });

    public AsyncDelegateCommand OnFileInfo => new AsyncDelegateCommand(async delegate(object _)
    {
        // File and project info windows are constructed with the current Facade at execution time.
        var axFileInfoWindow = new FileInfoViewModel(Facade);
        await axFileInfoWindow.Show();
    });

    public AsyncDelegateCommand OnProjectInfo => new AsyncDelegateCommand(async delegate(object _)
    {
        var projectInfoWindow = new ProjectInfoViewModel(Facade, false);
        await projectInfoWindow.Show();
    });

    public static ICommand OnContactSupport => new DelegateCommand(() =>
    {
        // UseShellExecute lets the operating system open the address with its default handler.
        Process.Start(new ProcessStartInfo(@"https://support.example/contact/") {UseShellExecute = true} );
    });

    public static ICommand OnCommunityForum => new DelegateCommand(() =>
    {
        Process.Start(new ProcessStartInfo(@"https://forum.example/community/") {UseShellExecute = true} );
    });

    public static AsyncDelegateCommand OnViewReleaseNotes => new(async delegate(object _)
    {
        await new ReleaseNotesViewModel().Show();
    });

    #endregion
    
    #region Import/Export
    
    /// <summary>
    /// Returns the action's task directly, so the command completes when the import finishes.
    /// </summary>
    public AsyncDelegateCommand OnImport => new AsyncDelegateCommand(
        (_) => new ImportUserActionBase(Facade).ExecuteAsync(), 
        _ => Inspire.IsLicensed);
    
    /// <summary>
    /// Exports the selected objects to CAD.
    /// </summary>
    public AsyncDelegateCommand OnExportToCAD => new AsyncDelegateCommand(
        async delegate(Object _)
        {
            // The selection step and the export step share this one list, so whatever the
            // selection step places in it is what the export step receives.
            List<PhysicalToy> itemsToExport = new List<PhysicalToy>();
            SelectCadExportItemsStep selectItems = 
                new SelectCadExportItemsStep(Facade, itemsToExport, () => PromptingStrings.Select_Items_to_Export);
            ExportToCadStep exportStep = new ExportToCadStep(Facade, itemsToExport);
            // The steps are listed selection first, then export, so items are chosen before the
            // export step in the workflow.
            List<IPromptStep> joinStepsList = new List<IPromptStep>()
            {
                selectItems, exportStep
            };

            PromptWorkflow cmd = new PromptWorkflow(
                Facade, 
                joinStepsList, 
                () => Strings.Export_To_CAD_File);
            // Hands the workflow to the prompting manager; the delegate returns without waiting
            // for the prompt to finish.
            Facade.PromptingManager.BeginPrompt(cmd);
        }, _ => Inspire.IsLicensed);

    public AsyncDelegateCommand OnExportCriteriaToText => new AsyncDelegateCommand(async delegate(Object _)
    {
        // The criteria, points and Q-DAS exports each wrap a single selection step in a workflow
        // and start it the same way.
        PromptWorkflow cmd = new PromptWorkflow(
            Facade, 
            new SelectExportCriteriaItemsStep(Facade), 
            () => Strings.ExportCriteriaToCSVFile);
        Facade.PromptingManager.BeginPrompt(cmd);
    }, _ => Inspire.IsLicensed);

    public AsyncDelegateCommand OnExportPointsToCsv => new AsyncDelegateCommand(async delegate(Object _)
    {
        PromptWorkflow cmd = new PromptWorkflow(
            Facade, 
            new SelectExportPointsItemsStep(Facade), 
            () => Strings.Export_Points_To_Csv);
        Facade.PromptingManager.BeginPrompt(cmd);
    }, _ => Inspire.IsLicensed);
    
    public AsyncDelegateCommand OnExportToQDAS => new AsyncDelegateCommand(async delegate(Object _)
    {
        PromptWorkflow cmd = new PromptWorkflow(
            Facade, 
            new SelectItemsForExportToQdasStep(Facade), 
            () => Strings.Export_to_QDAS);
        Facade.PromptingManager.BeginPrompt(cmd);
    }, _ => Inspire.IsLicensed);
    #endregion

    /// <summary>
    /// Resolved from the injector on every access rather than held in a field.
    /// </summary>
    private IWorkspaceManager WorkspaceMgr => Injector.GetInstance<IWorkspaceManager>();

    #region Layout
    public ICommand OnLoadDefaultLayout => new DelegateCommand(() => 
    {
        WorkspaceMgr.LoadDefaultLayout();
    });
    
    public ICommand OnLoadWorkspace => new DelegateCommand(() => 
    {

        var mgr = WorkspaceMgr;

        // First, make folder if it doesn't exist
        var workspacesFolder = mgr.WorkspacesDirectory;
        // Created up front so the dialog's initial directory exists even on first use.
        if (!Directory.Exists(workspacesFolder))
        {
            Directory.CreateDirectory(workspacesFolder);
        }

        // Create the dialog box settings
        var openFileDialog = Injector.GetInstance<IOpenFileService>();
        openFileDialog.Filter = Strings.WorkspaceFiles + " (*.inw)|*.inw";
        openFileDialog.DefaultExt = ".inw";
        openFileDialog.InitialDirectory = workspacesFolder;
        openFileDialog.RestoreDirectory = true;

        // Show the dialog box
        var response = openFileDialog.ShowDialog();
        // ShowDialog returns a nullable bool; only true loads a layout, while false or null counts
        // as a cancel.
        if (response == true)
        {
            mgr.LoadLayout(openFileDialog.FileName, false);
        }
    });
    
    public ICommand OnSaveWorkspace => new DelegateCommand(() => 
    {
        var mgr = WorkspaceMgr;

        // First, make folder if it doesn't exist
        var workspacesFolder = mgr.WorkspacesDirectory;
        // Same folder setup as loading, so saving works before any workspace exists.
        if (!Directory.Exists(workspacesFolder))
        {
            Directory.CreateDirectory(workspacesFolder);
        }

        // Create the dialog box settings
        var saveFileDialog = Injector.GetInstance<ISaveFileService>();
        saveFileDialog.Filter = Strings.WorkspaceFiles + " (*.inw)|*.inw";
        saveFileDialog.DefaultExt = ".inw";
        saveFileDialog.InitialDirectory = workspacesFolder;
        // Asks for confirmation before an existing workspace file is replaced.
        saveFileDialog.OverwritePrompt = true;

        // Show the dialog box
        var response = saveFileDialog.ShowDialog();
        if (response == true)
        {
            mgr.SaveLayout(saveFileDialog.FileName);
        }
    } );
    #endregion

    #region Criteria
    public ICommand ToggleCriteriaShowing => new DelegateCommand(ToggleShowCriteria);
    #endregion
    
    #region Properties
    public ICommand TogglePropertiesShowing => new DelegateCommand(() => 
    {
        // A non-null properties view model on the Facade is taken to mean the pane is open; with
        // no Facade, the pane is opened.
        if ( Facade?.PropertyPanelViewModel != null )
        {
            WorkspaceMgr.ClosePanel(PaneType.Properties);
        }
        else
        {
            WorkspaceMgr.OpenPanel(PaneType.Properties);
        }
    });
    #endregion
    
    #region Playlist
    public ICommand TogglePlaylistShowing => new DelegateCommand(() => 
    {
        // The playlist is managed as the Actions pane type.
        if ( Facade?.PlayListViewModel != null )
        {
            WorkspaceMgr.ClosePanel(PaneType.Actions);
        }
        else
        {
            WorkspaceMgr.OpenPanel(PaneType.Actions);
        }
    });
    #endregion

    #region Tree
    public ICommand ToggleTreeShowing => new DelegateCommand(() => 
    {
        // Same open-or-close rule for the tree pane, keyed on the Facade's tree view model.
        if ( Facade?.TreeViewModel != null )
        {
            WorkspaceMgr.ClosePanel(PaneType.Tree);
        }
        else
        {
            WorkspaceMgr.OpenPanel(PaneType.Tree);
        }
    });
    #endregion

    public bool DrawingEditorShowing
    {
        // Read from the drawing manager each time, so it reflects the editor's actual state rather
        // than a stored value.
        get => Injector.GetInstance<IDrawingManager>().IsDrawingEditorOpen();
        set
        {
            if ( value ) 
            {
                // A null argument is passed when opening the editor from here.
                Injector.GetInstance<IDrawingManager>().ShowEditor(null);
            }
            else
            {
                Injector.GetInstance<IDrawingManager>().CloseEditor();
            }
			
            // Raised after the manager call so bindings re-read the getter, which queries the
            // manager again.
            RaisePropertyChanged(nameof(DrawingEditorShowing));
        }
    }

    /// <summary>
    /// Computed on demand; the pane-visibility event and UpdateOpenWindowStates are what notify
    /// bindings of changes.
    /// </summary>
    public bool ScriptOutputShowing => WorkspaceMgr.IsPaneVisible(PaneType.ScriptOutput);

    public bool ScriptEditorShowing => WorkspaceMgr.ScriptEditorShowing;

    public bool ScriptRecorderShowing => WorkspaceMgr.IsPaneVisible(PaneType.ScriptRecorder);

    /// <summary>
    /// The script editor, recorder and output toggles all pass false to the workspace manager.
    /// </summary>
    public ICommand ToggleScriptEditorShowing => new DelegateCommand(() =>
    {
        WorkspaceMgr.ToggleScriptEditor(false);
    });

    public ICommand ToggleScriptRecorderShowing => new DelegateCommand(() =>
    {
        WorkspaceMgr.ToggleScriptRecorder(false);
    });
    
    public ICommand ToggleScriptOutputShowing => new DelegateCommand(() => 
    {
        WorkspaceMgr.ToggleScriptOutput(false);
    });
    
    private bool _hideAllVisiblePanes;
    /// <summary>
    /// Only stores the flag and notifies; in this code the setter opens or closes no panes itself.
    /// The if/else amounts to assigning value.
    /// </summary>
    public bool AllPanelsShowing { get => _hideAllVisiblePanes; 
        set
        {
            if ( value == false)
            {
                _hideAllVisiblePanes = false;
            }
            else
            {
                _hideAllVisiblePanes = true;
            }
            RaisePropertyChanged(nameof(AllPanelsShowing));
        }
    }

    /// <summary>
    /// Fires the application-closing event with the current Facade; the command returns before the
    /// awaited notification completes.
    /// </summary>
    async void ExecuteOnAppClose()
    {
        await Notifier.FireAppEvent(AppProjectEvent.ApplicationClosing, Facade);
    }

    public ICommand OnAppClose => new DelegateCommand(ExecuteOnAppClose);

    /// <summary>
    /// Removes the same handlers the constructor added and disposes the subscription before the
    /// base disposal.
    /// </summary>
    protected override void OnDispose()
    {
        Inspire.OnLicenseStateChanged -= InspireOnOnLicenseStateChanged;
        OverwriteSettingsProfile<RecentFilesSettings>.Reloaded -= RecentFilesReloaded;
        _paneVisibilityChangedEventToken.Dispose();
        base.OnDispose();
    }


    public static ApplicationRuntimeState RuntimeState => ApplicationRuntimeState.Instance;

    /// <summary>
    /// Passes the optional path straight to the open-file action and returns its task so callers
    /// can await the load.
    /// </summary>
    public Task PromptToLoadProject(string? filePath = null)
    {
        var asyncDelegateCommand = new OpenFileUserAction(
            Facade, filePath);
        return asyncDelegateCommand.ExecuteAsync();
    }

    public async Task ImportFiles(IEnumerable<String> filePaths)
    {
        // Returns without importing while the status list has any entry.
        if ( _importStatusVms.Any() )
        {
            return;
        }
                                   
        await new ImportUserActionBase(Facade, filePaths).ExecuteAsync();
    }

    /// <summary>
    /// Re-raises the four computed pane-state properties so bindings refresh after window states
    /// change elsewhere.
    /// </summary>
    public void UpdateOpenWindowStates()
    {
        RaisePropertyChanged(nameof(DrawingEditorShowing));
        RaisePropertyChanged(nameof(ScriptEditorShowing));
        RaisePropertyChanged(nameof(ScriptOutputShowing));
        RaisePropertyChanged(nameof(ScriptRecorderShowing));
    }

    #region CommandMethods

    void FileNew()
    {
        new NewFileUserAction(Facade, true).ExecuteIfAble();
    }

    void FileOpen()
    {
        new OpenFileUserAction(Facade).ExecuteIfAble();
    }

    void FileSave()
    {
        // OnFileSave builds a new command on each access, so this runs a fresh instance carrying
        // the license predicate.
        OnFileSave.ExecuteIfAble();
    }

    void FileSaveAs()
    {
        OnFileSaveAs.ExecuteIfAble();
    }

    void FileImport()
    {
        OnImport.ExecuteIfAble();
    }

    void FileExit()
    {
        OnAppClose.ExecuteIfAble();
    }

    /// <summary>
    /// Undo and redo use null-conditional access, so with no Facade nothing runs.
    /// </summary>
    void EditUndoLastAction()
    {
        Facade?.CommandRunner.Undoer.UndoLast.ExecuteIfAble();
    }

    void EditRedoLastAction()
    {
        Facade?.CommandRunner.Redoer.RedoLast.ExecuteIfAble();
    }

    void EditDuplicate()
    {
        // Depends on OnDuplicate, which stays null until a non-null Facade has arrived.
        OnDuplicate.ExecuteIfAble();
    }

    void EditAdd()
    {
        Facade?.UserActions.PushToPropertiesPanelUserAction.ExecuteIfAble();
    }

    void EditAddQuick()
    {
        new PushToCriteriaPanelUserAction(Facade).ExecuteIfAble();
    }

    void EditCut()
    {
        new CutToClipboardUserAction(Facade).ExecuteIfAble();
    }

    void EditCopy()
    {
        new CopyToClipboardUserAction(Facade).ExecuteIfAble();
    }

    void EditPaste()
    {
        new PasteFromClipboardUserAction(Facade).ExecuteIfAble();
    }

    void EditDelete()
    {
        Facade?.UserActions.DeleteSelectedObjectsUserAction.ExecuteIfAble();
    }

    void EditDeleteCloudPoints()
    {
        Facade?.UserActions.DeleteCloudPointsUserAction.ExecuteIfAble();
    }

    /// <summary>
    /// Returns when there is no primary HUD model or its controller has no measurement target;
    /// otherwise sets the target on the HUD's toy with a null second argument and true.
    /// </summary>
    void PlayAproveActivePoint()
    {
        var inst = Facade?.InstManager.PrimaryHudModel;
        if ( inst?.MeasurementController.MeasurementTarget == null)
            return;
        new SetMeasurementTargetCommand(Facade, inst.Toy, null, true).Run();
    }

    void PlaySelectAll()
    {
        new SelectAllUserAction(Facade).ExecuteIfAble();
    }

    void PlayDeselectAll()
    {
        // Deselects directly through the selection manager, tagged with the Program selection
        // source.
        Facade?.SelectionManager.DeselectAll(SelectionSource.Program);
    }

    void PlayFreezeAll()
    {
        new FreezeAllUserAction(Facade).ExecuteIfAble();
    }

    void PlayInvertCloudSelection()
    {
        new InvertCloudSelectionUserAction(Facade).ExecuteIfAble();
    }

    void PlayGroup()
    {
        new GroupUserAction(Facade).ExecuteIfAble();
    }

    void PlayUngroup()
    {
        new UngroupUserAction(Facade).ExecuteIfAble();
    }

    void PlayOptionsApp()
    {
        OnAppConfig.ExecuteIfAble();
    }

    void PlayForceRefresh()
    {
        new ForceRefreshUserAction(Facade).ExecuteIfAble();
    }

    void ViewFitToAll()
    {
        new GraphicsFitAllUserAction(Facade).ExecuteIfAble(); 
    }

    void ViewFitToSelected()
    {
        new GraphicsFitSelectedUserAction(Facade).ExecuteIfAble();
    }

    void ViewToggleDrawDirection()
    {
        // Uses Facade without a null check and passes the main graphics pane view model to the
        // toggle action.
        new ToggleDrawDirectionUserAction(Facade, Facade.MainGraphicsViewModel.GraphicsPaneViewModel).ExecuteIfAble();
    }

    void ViewToggleDrawPointLabels()
    {
        new ToggleDrawPointLabelsUserAction(Facade, Facade.MainGraphicsViewModel.GraphicsPaneViewModel).ExecuteIfAble();
    }

    void ViewProperties()
    {
        // Opening and closing share one toggle, so both hot-key methods for a pane flip its
        // current state.
        TogglePropertiesShowing.ExecuteIfAble();
    }

    void ViewClosePropertiesPane()
    {
        TogglePropertiesShowing.ExecuteIfAble();
    }

    void ViewCloseTreePane()
    {
        ToggleTreeShowing.ExecuteIfAble();
    }

    void ViewTree()
    {
        ToggleTreeShowing.ExecuteIfAble();
    }

    void ViewCloseCreatePlaylistPane()
    {
        TogglePlaylistShowing.ExecuteIfAble();
    }

    void ViewCreatePlaylist()
    {
        TogglePlaylistShowing.ExecuteIfAble();
    }

    void ViewClosCriteriaPane()
    {
        ToggleCriteriaShowing.ExecuteIfAble();
    }

    void ViewCriteria()
    {
        ToggleCriteriaShowing.ExecuteIfAble();
    }

    void LayoutLoadDefault()
    {
        OnLoadDefaultLayout.ExecuteIfAble();
    }

    /// <summary>
    /// Runs the load workspace command, which asks for a saved layout file.
    /// </summary>
    void LayoutLoadSaved()
    {
        OnLoadWorkspace.ExecuteIfAble();
    }

    void LayoutOpenDrawingEditor()
    {
        // Both drawing-editor methods invert the current state through the property setter.
        DrawingEditorShowing = !DrawingEditorShowing;
    }

    void LayoutToggleDrawingEditor()
    {
        DrawingEditorShowing = !DrawingEditorShowing;
    }

    void LayoutToggleAllPanes()
    {
        // Flips the stored flag; toggle-all and close-all behave the same.
        AllPanelsShowing = !_hideAllVisiblePanes;
    }

    void LayoutCloseAllPanes()
    {
        AllPanelsShowing = !_hideAllVisiblePanes;
    }

    void EditBulkRenameToys()
    {
        OnRenameToys.ExecuteIfAble();
    }

    void PlaybackPreviousRelease()
    {
        // Runs only when licensed and when the play manager is the concrete PlayToysManager; any
        // other implementation makes the cast yield null and nothing runs.
        if(Inspire.IsLicensed)
            ((Facade.PlayToysManager as PlayToysManager))?.PreviousPlayTarget.Execute();
    }

    void PlaybackTakeMeasurement()
    {
        // The primary HUD must be an InstrumentToyViewModel with a live instrument view model;
        // otherwise nothing is requested.
        var hud = Facade.InstManager.PrimaryHudModel as InstrumentToyViewModel;
        hud?.LiveInstrumentVM?.DoMeasurementRequest();
    }

    void PlaybackTakeMeasurementContinuous()
    {
        var hud = Facade.InstManager.PrimaryHudModel as InstrumentToyViewModel;
        // Continuous probing is started and stopped through the live instrument behind the HUD's
        // instrument view model.
        hud?.LiveInstrumentVM?.LiveInstrument.StartContinuousProbing();
    }

    void PlaybackStopMeasurementContinuous()
    {
        var hud = Facade.InstManager.PrimaryHudModel as InstrumentToyViewModel;
        hud?.LiveInstrumentVM?.LiveInstrument.StopContinuousProbing();
    }

    void PlaybackNextRelease()
    {
        if(Inspire.IsLicensed)
            ((Facade.PlayToysManager as PlayToysManager))?.NextPlayTarget.Execute();
    }

    void PlaybackDeleteResult()
    {    
        // Facade must be non-null; only a missing primary HUD model is tolerated.
        Facade.InstManager.PrimaryHudModel?.MeasurementController.OnDeleteLastRequestedByInstrument();
    }

    void PlaybackCycleProfiles()
    {
        Facade.InstManager.PrimaryHudModel?.LiveInstrument.CycleAcquisitionProfiles();
    }

    void PlaybackCycleTargets()
    {
        Facade.InstManager.PrimaryHudModel?.LiveInstrument.CycleTargets();
    }

    void PlaybackCycleTooling()
    {
        Facade.InstManager.PrimaryHudModel?.LiveInstrument.CycleTooling();
    }

    /// <summary>
    /// Opens the first entry of the recent job list; with no recent files, an error box is shown
    /// instead.
    /// </summary>
    void FileOpenRecent()
    {
        if (RecentFiles.HasRecentJobFiles)
        {
            RecentFiles.OpenRecentFile.Execute(RecentFiles.RecentJobFiles.FirstOrDefault());
        }
        else
        {
            IoC.Current.Container.GetInstance<IGarsaliaMessageBoxService>().ShowError(Strings.Cannot_Open_File, PropertyStrings.Cannot_open_recently_opened_file_, PropertyStrings.Your_opened_file_history_is_empty__or_the_file_has_been_deleted_);
        }
    }

    void FileImportRecent()
    {
        // Import-recent is license-gated here, while open-recent is not.
        if (!Inspire.IsLicensed)
            return;
        if (RecentFiles.HasRecentImportFiles)
        {
            RecentFiles.ImportRecentFile.Execute(RecentFiles.RecentImportFiles.FirstOrDefault());
        }
        else
        {
            IoC.Current.Container.GetInstance<IGarsaliaMessageBoxService>().ShowError(PropertyStrings.Cannot_Import_File, PropertyStrings.Cannot_import_recently_imported_file_, PropertyStrings.Your_imported_file_history_is_empty__or_the_file_has_been_deleted_);
        }
    }

    void OnRecalculateProgram()
    {
        new RecomputeUserAction(Facade).ExecuteIfAble();
    }

    /// <summary>
    /// Exits isolation mode when it is active; otherwise starts isolating through the user action.
    /// </summary>
    void OnToggleIsolateMode()
    {
        if (Facade.InIsolationMode)
        {
            Facade.OnExitIsolationMode.Execute();
        }
        else
        {
            new IsolateToysUserAction(Facade).ExecuteIfAble();
        }
    }
    #endregion

    /// <summary>
    /// Open-or-close is keyed on the Facade's criteria panel view model.
    /// </summary>
    void ToggleShowCriteria()
    {
        if ( Facade?.CriteriaPanelViewModel != null )
        {
            WorkspaceMgr.ClosePanel(PaneType.Criteria);
        }
        else
        {
            WorkspaceMgr.OpenPanel(PaneType.Criteria);
            // Runs after OpenPanel, so the push to the criteria panel is made once the panel has
            // been asked to open; closing pushes nothing.
            Facade?.UserActions.PushToCriteriaPanelUserAction.Execute(null);
        }
    }
}

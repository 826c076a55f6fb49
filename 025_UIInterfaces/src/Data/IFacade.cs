namespace UI.Interfaces.Data;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading.Tasks;
using global::UI.Data.Data;
using Commands;
using Commands.Base;
using Dialogs;
using Graphics;
using InstrumentInterfaces;
using Managers;
using GARSALIA.Backplane;
using GARSALIA.Core.Annotations;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Physical_Toys;
using GARSALIA.GraphicsPanes;
using Prompting;
using Prism.Commands;
using Prism.Events;
using Settings;
using UI;

/// <summary>
/// Holds one open project: its building, its view models, its managers and its command running.
/// </summary>
public interface IFacade : IDisposable, IRefreshManager, IBuildingChangeManager, IDirtSweepManager,
    INotifyPropertyChanged
{
    /// <summary>
    /// Moves the contents of another project under parentToy and returns the new cubby; the merged
    /// project should not be used afterwards.
    /// </summary>
    Task<Cubby> Merge(IFacade facadeToMerge, Toy parentToy);

    ICriteriaPanelViewModel CriteriaPanelViewModel { get; set; }
    IMainGraphicsViewModel MainGraphicsViewModel { get; set; }
    IToolsViewModel ToolsViewModel { get; set; }
    /// <summary>
    /// Null when no property panel is attached.
    /// </summary>
    [CanBeNull] IPropertyMap PropertyPanelViewModel { get; set; }
    ITreeViewModel TreeViewModel { get; set; }
    IPlayListViewModel PlayListViewModel { get; set; }
    IProjectionPlaneSelector ProjectionPlaneSelector { get; }
    IGraphicSettings MainGraphicSettings { get; }

    /// <summary>
    ///     This list of saved camera views will be saved to whatever project settings that are saved to file.
    /// </summary>
    ObservableCollection<ISavedCameraView> SavedCameraViews { get; }

    bool NotifyUserOfLegacyScanPassRefiltering { get; set; }
    /// <summary>
    /// Compared against the count at the last backup to tell whether a file is valid to back up to.
    /// </summary>
    int DocumentChangeCount { get; set; } // So that we can recognize if we have a valid file to backup to.
    bool CurrentDocumentHasAlreadyBeenBackedUp { get; set; }

    /// <summary>
    /// Must change with the file name, or meltario stored with reference transforms could be
    /// matched to the wrong project.
    /// </summary>
    Guid ProjectID { get; set; } // Allows us to recall meltario that was previously applied with referenceTransforms, to allow us to reset the transform

    /// <summary>
    /// Call after Save As so the project id follows the new file.
    /// </summary>
    void UpdateProjectIdForNewFileName(string newFileName);
    IEventAggregator EventAggregator { get; }
    ISelectionManager SelectionManager { get; }

    IPromptingManager PromptingManager { get; }
    /// <summary>
    /// False when undo and redo are turned off for this project.
    /// </summary>
    bool AllowUndoRedo { get; }
    IUserActions UserActions { get; }
    IUndoRedoCommandRunner CommandRunner { get; }
    IMeasurementManager MeasurementManager { get; }
    IInstrumentManager InstManager { get; }
    IFacadeContentInfo FacadeContentInfo { get; }
    MetrologyBuilding Building { get; }
    Backplane Backplane { get; }
    IBuildingChangeHandler BuildingChangeHandler { get; }
    /// <summary>
    /// Password check that stands in front of the file functions.
    /// </summary>
    IPasswordGuard FileFunctionGuard { get; }
    IFunctionGuardSettings FileFunctionSettings { get; }
    string FilePath { get; set; }
    string FilePathForDisplay { get; }
    IManageThingViewModels ViewModelManager { get; }
    ISPCManager SPCManager { get; }
    /// <summary>
    /// DataNode is the top node for measured data; ActivePlayList is the measurement sequence in
    /// use.
    /// </summary>
    ICubbyViewModel Root { get; }
    ICubbyViewModel DataNode { get; }
    /// <summary>
    /// Setting this command puts the project into isolation mode; OnExitIsolationMode ends it.
    /// </summary>
    ICommandBase IsolationCommand { get; set; }
    bool InIsolationMode { get; }
    DelegateCommand OnExitIsolationMode { get; }
    ICubbyViewModel ActivePlayList { get; }
    IProjectSettings Settings { get; }
    IPlayToysManager PlayToysManager { get; }
    IGraphicsPaneMgr GraphicsPaneMgr { get; }
    ICadHelper CadHelper { get; }
    /// <summary>
    /// Release the lock before another project or process opens the same file, then take it back
    /// with ObtainFileLock.
    /// </summary>
    void ReleaseFileLock();
    void ObtainFileLock();
    Task AddDefaultInstrument();
    IClipboardBucket ClipboardBucket { get; }
    ICommandLogger CommandLogger { get; }
    List<IMeasurementTarget> GetMeasurableFeatures();

    /// <summary>
    ///     Caller must dispose of return value when done wrapping their undesired commands.
    /// </summary>
    IRunnerCleaner AddRunner(IQueuedCommandRunner runner);

    /// <summary>
    /// Detaches a runner added through AddRunner.
    /// </summary>
    void RemoveRunner(IQueuedCommandRunner runner);
    IFacadeRunTimeState State { get; }
    Task SetupInstrumentation();
    IWrappedDatumsMediator WrappedDatumsMediator { get; }
    
    /// <summary>
    /// Raised when SetUIContext changes which item the screens are working in.
    /// </summary>
    event ContextChangedHandler OnUiContextChanged;
    IToyViewModel UIContext { get; }
    void SetUIContext(IToyViewModel context);
    
    IColorBarManager ColorBarManager { get; } 
}

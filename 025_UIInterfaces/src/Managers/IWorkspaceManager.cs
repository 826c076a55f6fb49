using System;
using System.Collections.ObjectModel;
using System.Drawing;
using Prism.Mvvm;
using UI.Interfaces.Data;

namespace UI.Interfaces.Managers;

public interface IWorkspaceManager
{
    string WorkspacesDirectory { get; }
    ObservableCollection<PaneInfo> Panes { get; }

    /// <summary>
    /// Only the first docking control is primary by default; pass false for any secondary one.
    /// </summary>
    void OnDockingLoaded(object dockingControl, bool primaryDockingControl = true);
    void LoadDefaultLayout();
    /// <summary>
    /// firstTimeStartup tells the loader this is the initial load of the session.
    /// </summary>
    void LoadLayout(string fileName, bool firstTimeStartup);

    void SaveLayout(string path);
    void SaveCurrentLayout();

    /// <summary>
    /// Captures an image of the pane of the given type.
    /// </summary>
    Image TakeScreenshotOfPane(PaneType paneType);

    /// <summary>
    ///     Creates and adds Pane to the Managed Panels list.  Keeps track of InitialPaneState so we can reset
    ///     if we need to later.  Also inserts it into the dependency stack and adds it to the active docking manager.
    /// </summary>
    /// <param name="paneType">PaneType to be added. Console and ScriptRunning Panes are currently supported</param>
    /// <param name="vm">View model associated with this screen.</param>
    bool AddPane(PaneType paneType, IGarsaliaViewModel vm, object uniqueIdentifier = null);

    // ReSharper disable once InconsistentNaming
    /// <summary>
    /// Close a panel that was added using <see cref="AddPane"/>.
    /// </summary>
    /// <param name="vm">The view model that was opened in the panel to close.</param>
    void CloseTransientPane(IGarsaliaViewModel vm);

    void OpenPanel(PaneType panelType);
    void ClosePanel(PaneType paneType);
    bool IsPaneVisible(PaneType paneType);

    IGarsaliaViewModel ScriptRunningViewModel { get; }
    bool ScriptEditorShowing { get; }

    void ToggleScriptRecorder(bool keepOpen);
    void ToggleScriptEditor(bool keepOpen);
    void ToggleScriptOutput(bool keepOpen);
    IViewWithGraphics GetActiveViewWithGraphics();
    void SetFacade(IFacade facade);
    void ResetFacade();
}

/// <summary>
/// Layout files and calls refer to panes by these names, so renaming a member affects callers that
/// store or pass them.
/// </summary>
public enum PaneType
{
    Tools,
    Instrument,
    Tree,
    Actions,
    Graphics,
    Criteria,
    Properties,
    ScriptRunning,
    CrossSection,
    WatchWindow,
    CloudToCloud,
    CloudToCAD,
    Level,
    ScriptRecorder,
    CriteriaWindow,
    ViewModel,
    Doc,
    Plot3D,
    ScriptOutput = ScriptRunning
}

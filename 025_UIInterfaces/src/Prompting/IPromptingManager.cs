using System.Collections.Generic;
using System.ComponentModel;
using UI.Interfaces.Data;
using UI.Interfaces.UI;
using GARSALIA.Core;
using GARSALIA.Graphics;

namespace UI.Interfaces.Prompting;

public interface IPromptingManager : IDisposable, INotifyPropertyChanged
{
    bool PromptingActive { get; }
    EventManager<PromptingEvents> EventManager { get; }
    IPromptWorkflow ActivePrompt { get; }

    /// <summary>
    /// Selected and deselected sets arrive together so a single change can both add and remove
    /// items.
    /// </summary>
    void SelectionChanged(
        ICollection<object> selectedObjects, 
        ICollection<object> deselectedObjects,
        SelectionSource selectionSource,
        GraphicalSelectionMethod selMethod);

    void CancelPrompt();

    void UpdateCursor(string prompt);

    void MouseEnter(object item, SelectionSource source);
    void MouseLoiter(object item, SelectionSource source);
    void MouseLeave(object item);

    void BeginPrompt(IPromptWorkflow prompt);

    void IsSelectable(IToyViewModel toyVm);

    void RequestPromptStepEnd();

    void RevalidateSelectableItems();

    /// <summary>
    /// Blocks the caller until queued prompt work has been handled.
    /// </summary>
    void WaitForPromptQueueToCatchUp();
    ModifierKeys CurrentModifierKeys { get; }
}

public enum SelectionSource
{
    Tree,
    Graphics,
    PlayList,
    ContextChange,
    Automation,
    Expansive,
    InspectionProgramOutputChange,
    Mouse,
    NormalLMBOrKeyboardArrow,
    Program,
    ScriptCommand,
    ToyTree,
    TreeView,
    Undefined,
    User,
    UserInput,
    UIViewElement,
    ContextMenu,
    ActivePane,
    Browser = Tree,
    // Picks in the graphics pane are made as Graphics; the selection manager and the callout step
    // read them under these names.
    MouseinGfxWindow = Graphics,
    MouseClick = Graphics,
    // Grouping reads the data tree and the play list (the play list's blank area makes
    // Background) under these names.
    ListView = Tree,
    MetrologyBuildingTree = Tree,
    PlaylistTree = PlayList,
    Background = PlayList
}

public enum PromptingEvents
{
    ActiveStateChanged,
    Disposed,
    Count,
    // The names the prompting manager fires and its listeners register under.
    ActivePromptChanged = ActiveStateChanged,
    ActiveToyChanged = ActiveStateChanged,
    PromptingActiveStateChanged = ActiveStateChanged
}

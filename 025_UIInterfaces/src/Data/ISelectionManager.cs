using System.Collections.Specialized;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Graphics;
using UI.Interfaces.Prompting;

namespace UI.Interfaces.Data;

/// <summary>
/// Central owner of tree and component selection; it must be disposed, and SelectionEvents.Dispose
/// is raised for that.
/// </summary>
public interface ISelectionManager : IDisposable
{
    SelectionMode SelectionMode { get; set; }
    INotifyCollectionChanged SelectedItems { get; }
    /// <summary>
    /// Callers may change the returned lists without touching the manager's own state.
    /// </summary>
    List<ICubbyViewModel> SelectedCubbyViewModels { get; } // should return a copy
    List<Cubby> SelectedCubbies { get; } // should return a copy
    List<Toy> SelectedToys { get; } // should return a copy
    List<IToyViewModel> SelectedToyViewModels { get; } // should return a copy
    ICubbyViewModel Context { get; set; }

    /// <summary>
    /// Is node selected?
    /// </summary>
    bool IsSelected(ICubbyViewModel node);

    /// <summary>
    /// Is one of node's ancestors selected?
    /// </summary>
    bool IsSelectedAncestor(ICubbyViewModel node);
    /// <summary>
    /// Snapshot that can be handed back to SetSelection(ISelectionHolder) to restore this
    /// selection.
    /// </summary>
    ISelectionHolder GetCurrentSelectionHolder();
    Task AddToSelection(ICubbyViewModel node, SelectionSource selectionSource);
    Task AddToSelection(List<ICubbyViewModel> nodes, SelectionSource selectionSource);
    Task RemoveFromSelection(ICubbyViewModel node, SelectionSource selectionSource);
    Task RemoveFromSelection(List<ICubbyViewModel> nodes, SelectionSource selectionSource);
    /// <summary>
    /// Replaces the current selection, unlike AddToSelection, which keeps it.
    /// </summary>
    Task SetSelection(ICubbyViewModel node, SelectionSource selectionSource);
    Task SetSelection(List<ICubbyViewModel> nodes, SelectionSource selectionSource);
    Task SetSelection(ISelectionHolder selectionHolder);
    /// <summary>
    /// The source defaults to the tree, so calls from graphics or elsewhere must pass their own
    /// source.
    /// </summary>
    Task DeselectAll(SelectionSource selectionSource = SelectionSource.Tree);
    Task SelectAll(SelectionSource selectionSource = SelectionSource.Tree);
    /// <summary>
    /// Added and removed nodes are reported separately; either list may be empty.
    /// </summary>
    Task SelectionChanged(List<ICubbyViewModel> addedNodes, List<ICubbyViewModel> removedNodes, SelectionSource selectionSource);

    List<IComponentSelection> CurrentComponentSelection { get; }

    /// <summary>
    /// Add to selection, do not clear current selection. 
    /// should be only be called by selection classes.
    /// </summary>
    void AddToComponentSelection(List<IComponentSelection> selectedComponents, SelectionSource selectionSource, GraphicalSelectionMethod selectionmethod, bool notifyPrompting = true);
    /// <summary>
    /// Counterpart of AddToComponentSelection; it has no notifyPrompting flag.
    /// </summary>
    void RemoveFromComponentSelection(List<IComponentSelection> selectedComponents, SelectionSource selectionSource, GraphicalSelectionMethod selectionmethod);

    /// <summary>
    /// Clear all component selection include Clouds, CADs, Vectors, and alignments.
    /// </summary>
    void ClearComponentSelection(bool updateGraphics = true, bool notifyPrompting = true);
    /// <summary>
    /// Returns indices inside one toy; see GetSelectedIndicesByReference for the version without a
    /// copy.
    /// </summary>
    HashSet<int> GetSelectedIndices(Toy component);

    /// <summary>
    /// This is a function to be used only by the graphics adapter.
    /// The object passed out is a selection class that is locked by 
    /// a selection manager mutex (component.selectedIndices.SyncRoot).
    /// the adapter should only read from the object and then call
    /// Monitor.Exit(SelectedIndicies.SyncRoot) when it is done!
    /// If this is not done, it will deadlock teh whole system if
    /// any other routine tries to use SelectedIndicies.
    /// </summary>
    /// <param name="component"></param>
    /// <param name="lockObjectToRelease"></param>
    /// <returns></returns>
    HashSet<int> GetSelectedIndicesByReference(Toy component, out object lockObjectToRelease);

    #region graphics functions

    /// <summary>
    /// Pushes the current selection to the graphics view.
    /// </summary>
    void UpdateGraphicsForNewSelection();

    #endregion

    #region Events

    /// <summary>
    /// Events are keyed by SelectionEvents rather than being separate .NET events.
    /// </summary>
    EventManagerWithParameter<SelectionEvents> Events { get; }

    #endregion
} // SelectionManager

/// <summary>
/// Values are explicit because they serve as event keys; keep them stable.
/// </summary>
public enum SelectionEvents
{
    SelectionChanged = 0,
    Dispose = 1,
    Count = 2
}
/// <summary>
/// Single allows one item, Multiple allows many, Extended allows range selection.
/// </summary>
public enum SelectionMode
{
    Single,
    Multiple,
    Extended,
    Object,
    Simple
}

/*
 * Keeps the current selection as one thread-safe list of mixed items. Tree-node items are mirrored
 * into the observable SelectedItems. SelectedAncestorItems records each parent above a selected
 * node, root excluded, so that parent can raise IsSelectedAncestor changes. The typed views filter
 * the list on each access and return new lists. For index-based selections, removal subtracts
 * indices from every selection on the same toy; other components are removed when they are equal.
 */
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.Interfaces.Data;
using UI.BusinessLogic.ViewModels.Base;
using UI.Settings;

namespace UI.BusinessLogic;

public class SelectionHolder : GarsaliaLightVmBase, ISelectionHolder
{
    private readonly GarsaliaThreadSafeList<ISelectedItem> _selection;

    public SelectionHolder()
    {
        _selection = new GarsaliaThreadSafeList<ISelectedItem>();
        SelectedItems = new SafeObservableCollection<ICubbyViewModel>() { NeverOnUiThread = false };
        SelectedAncestorItems = [];
    }

    public SelectionHolder(IList<ISelectedItem> initialItems)
    {
        _selection = new GarsaliaThreadSafeList<ISelectedItem>(initialItems);
        SelectedItems = new SafeObservableCollection<ICubbyViewModel>() { NeverOnUiThread = false };
        SelectedAncestorItems = [];
        // Only tree-node items feed SelectedItems and the ancestor set; other kinds of item live
        // only in the list.
        foreach (var node in initialItems.OfType<ICubbyViewModel>())
        {
            SelectedItems.AddIfNew(node);
            UpdateAncestors(node, true);
        }
    }

    public SafeObservableCollection<ICubbyViewModel> SelectedItems { get; }
    public HashSet<ICubbyViewModel> SelectedAncestorItems { get; }
    
    public List<ICubbyViewModel> SelectedTreeNodes => _selection.OfType<ICubbyViewModel>().ToList();

    public List<ICloudSelection> SelectedCloudPoints => _selection.OfType<ICloudSelection>().ToList();

    public List<IVectorSelection> SelectedVectors => _selection.OfType<IVectorSelection>().ToList();

    public List<IComponentSelection> SelectedComponents => _selection.OfType<IComponentSelection>().ToList();

    public List<ICadComponentSelection> SelectedCadComponents => _selection.OfType<ICadComponentSelection>().ToList();

    public List<IIndexBasedComponentSelection> SelectedIndexBasedComponents => _selection.OfType<IIndexBasedComponentSelection>().ToList();
    
    public void Add(ISelectedItem item)
    {
        _selection.Add(item);
        if (item is ICubbyViewModel node)
        {
            SelectedItems.AddIfNew(node);
            // Marks the node's parent chain as ancestors when adding, or unmarks it when removing.
            UpdateAncestors(node, true);
        }
    }

    public void Remove(ISelectedItem item)
    {
        _selection.Remove(item);
        if (item is ICubbyViewModel node)
        {
            SelectedItems.Remove(node);
            UpdateAncestors(node, false);
        }
    }

    public void Remove(IEnumerable<ISelectedItem> items)
    {
        _selection.Remove(items);
        foreach (var cubbyViewModel in items.OfType<ICubbyViewModel>()) SelectedItems.Remove(cubbyViewModel);
        // Batch removal rebuilds the whole ancestor set once, instead of walking up from each
        // removed node.
        UpdateAncestors();
    }

    private void UpdateAncestors()
    {
        // The old set is copied so that, after the rebuild, only parents that lost ancestor status
        // are notified; parents newly marked notify inside the recursive walk.
        var oldSelectedAncestorItems = SelectedAncestorItems.MakeCopy();
        SelectedAncestorItems.Clear();
        if (SelectedItems.Count == 0)
        {
            oldSelectedAncestorItems.ForEach(dtn => dtn.RaisePropertyChanged(nameof(ICubbyViewModel.IsSelectedAncestor)));
            return;
        }
        var allAncestors = new HashSet<ICubbyViewModel>();
        foreach (var selectedItem in SelectedItems)
        {
            // Siblings share a parent, so each distinct parent starts one walk; e.g. three
            // selected children of one folder trigger a single walk.
            if (allAncestors.Add(selectedItem.TreeNodeParent))
                UpdateAncestors(selectedItem, true);
        }
        oldSelectedAncestorItems.ExceptWith(SelectedAncestorItems);
        oldSelectedAncestorItems.ForEach(dtn => dtn.RaisePropertyChanged(nameof(ICubbyViewModel.IsSelectedAncestor)));
    }

    private void UpdateAncestors(ICubbyViewModel node, bool selecting)
    {
        var parent = node.TreeNodeParent;
        // A parent with no parent of its own is the root and is never marked.
        if (parent?.TreeNodeParent is null) return; // No parent, or the parent is the root
        // When selecting, the walk stops at a parent already marked, because the walk that marked
        // it also marked everything above it.
        if (selecting && !SelectedAncestorItems.Add(parent)) return;

        if (!selecting)
        {
            // When deselecting, a parent stays marked while any of its children is still selected
            // or still an ancestor, and the walk upward stops there.
            var doesAnyChildRemain = parent.Children.Any(cvm => SelectedAncestorItems.Contains(cvm) || SelectedItems.Contains(cvm));
            if (doesAnyChildRemain) return;
            SelectedAncestorItems.Remove(parent);
        }
        parent.RaisePropertyChanged(nameof(ICubbyViewModel.IsSelectedAncestor));
        UpdateAncestors(parent, selecting);
    }

    public void Clear()
    {
        _selection.Clear();
        SelectedItems.Clear();
        // After clearing, every parent that was marked is notified so its IsSelectedAncestor flag
        // refreshes.
        var oldSelectedAncestorItems = SelectedAncestorItems.MakeCopy();
        SelectedAncestorItems.Clear();
        oldSelectedAncestorItems.ForEach(i => i.RaisePropertyChanged(nameof(ICubbyViewModel.IsSelectedAncestor)));
    }

    public SelectionHolder MakeCopy()
    {
        // The constructor rebuilds SelectedItems and the ancestor set from the listed items.
        return new SelectionHolder(_selection.ToList());
    }

    public bool IsSelected(ICubbyViewModel node)
    {
        return SelectedItems.Contains(node);
    }

    public bool IsSelectedAncestor(ICubbyViewModel node)
    {
        return SelectedAncestorItems.Contains(node);
    }

    public bool IsSelected(IComponentSelection component)
    {
        // Matching uses each stored selection's IsEqual, so an index-based selection matches only
        // the same toy with an identical index set, not a subset.
        return SelectedComponents.Any(c => c.IsEqual(component));
    }

    public List<IComponentSelection> GetNewlySelectedComponents(IEnumerable<IComponentSelection> candidates)
    {
        // Keeps the candidates that no stored component reports as equal.
        return candidates.Where(component => _selection.OfType<IComponentSelection>().All(c => !c.IsEqual(component)))
            .ToList();
    }
    
    public void Remove(IComponentSelection component)
    {
        if (component is IIndexBasedComponentSelection selection)
        {
            Remove(selection);
        }
        else
        {
            // SelectedComponents is a snapshot list, so removing from _selection inside this loop
            // does not disturb the iteration.
            foreach (var c in SelectedComponents.Where(c => c.IsEqual(component)))
                _selection.Remove(c);
        }
    }

    private void Remove(IIndexBasedComponentSelection component)
    {
        // Every index-based selection on the same toy loses the given indices, e.g. stored {1,2,3}
        // minus {2,5} leaves {1,3}.
        var oldSelection = SelectedIndexBasedComponents.Where(s => s.Toy == component.Toy).ToList();
        var remove = new HashSet<int>(component.SelectedIndices);
        foreach (var selection in oldSelection)
        {
            var hash = new HashSet<int>(selection.SelectedIndices);
            hash.ExceptWith(remove);
            // The set is changed through Replace on the existing selection object, not by swapping
            // the object in the list.
            selection.SelectedIndices.Replace(hash);
        }

        // Selections left with no indices are dropped from the list.
        foreach (var selection in oldSelection.Where(c => c.SelectedIndices.Count == 0))
        {
            _selection.Remove(selection);
        }
    }

    public void ClearComponentSelection()
    {
        // Iterates a snapshot, so removing inside the loop is allowed; SelectedItems and the
        // ancestor set are not updated here.
        foreach (var component in SelectedComponents)
            _selection.Remove(component);
    }
}

/*
 * Tracks which tree nodes (cubby view models) and which sub-object components are selected, and
 * keeps the graphics panes, the active prompt and the criteria panel in step with that selection.
 * Tree-node changes go through SelectionChanged, which resolves prompt ambiguity, swaps in
 * constructions for graphics-window clicks and filters out no-op entries. It then hands the real
 * additions and removals to SelectionChangedComplete on the dispatcher. Component selections
 * bypass that pipeline and update the shared SelectionHolder directly. A separate Context property
 * marks a "context" view model and refreshes graphics for it. Handlers registered in the
 * constructor are removed again in OnDispose.
 */
using System.Collections.Specialized;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Graphics;
using GARSALIA.GraphicsPanes;
using UI.BusinessLogic.Prompting;
using UI.BusinessLogic.ViewModels.Base;
using UI.Injection;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Interfaces.UI;

namespace UI.BusinessLogic.Managers;

/// <summary>
/// Implements ISelectionManager on top of a single SelectionHolder, which holds both the tree-node
/// and the component selection.
/// </summary>
public class SelectionManager : GarsaliaLightVmBase, ISelectionManager
{
    /// <summary>
    /// Gives access to the view model manager, prompting manager, graphics pane manager and user
    /// actions that every selection change touches.
    /// </summary>
    private readonly IFacade _facade;
    private readonly SelectionHolder _selection;
    /// <summary>
    /// Taken only inside SelectionChangedComplete, so the holder edits, notifications and event
    /// firing for one change are not interleaved with another.
    /// </summary>
    private readonly object _selectionLock = new();
    /// <summary>
    /// Sized from SelectionEvents.Count; SelectionChangedComplete fires SelectionChanged on it with
    /// the added and removed nodes.
    /// </summary>
    public EventManagerWithParameter<SelectionEvents> Events { get; } = new(SelectionEvents.Count);

    private ICubbyViewModel _context;

    /// <summary>
    /// Registers two handlers here that OnDispose unregisters, so the facade's managers stop
    /// calling into a disposed instance.
    /// </summary>
    public SelectionManager(IFacade facade)
    {
        _facade = facade;
        _selection = new();

        _facade.ViewModelManager.OnCubbyViewModelRemoved += ManageThingViewModels_OnCubbyViewModelRemoved;
        _facade.SPCManager.SPCContextChanged += OnSPCContextChanged;
    }


    /// <summary>
    /// Drops a removed view model from the selection so the holder never keeps a node that no
    /// longer exists in the view model manager.
    /// </summary>
    private void ManageThingViewModels_OnCubbyViewModelRemoved(ICubbyViewModel removedCubbyVm)
    {
        if (removedCubbyVm.IsSelected)
            RemoveFromSelection(removedCubbyVm, SelectionSource.NormalLMBOrKeyboardArrow);
    }

    /// <summary>
    /// Bit flags, so several modes combine with bitwise OR, for example Object | CADComponent gives
    /// 3.
    /// </summary>
    [Flags]
    public enum SelectionModes
    {
        Object = 1,
        CADComponent = 2,
        CloudComponent = 4,
        VectorComponent = 8,
        MeshComponent = 32,
        CrossSectionCutComponent = 64,
    }

    private SelectionMode _selectionMode = SelectionMode.Simple;


    public SelectionMode SelectionMode
    {
        get => _selectionMode;
        // Raises PropertyChanged only when the value actually changes, so setting the same mode
        // twice notifies nobody.
        set
        {
            if (value == _selectionMode) return;
            _selectionMode = value;
            RaisePropertyChanged("SelectionMode");
        }
    }

    public INotifyCollectionChanged SelectedItems => _selection.SelectedItems;
    public HashSet<ICubbyViewModel> SelectedAncestorItems => _selection.SelectedAncestorItems;

    public List<ICubbyViewModel> SelectedCubbyViewModels => _selection.SelectedTreeNodes;

    public List<Cubby> SelectedCubbies => SelectedCubbyViewModels.Select(e => e.Cubby).ToList();

    /// <summary>
    /// Skips nodes without a toy view model and collapses several nodes that expose the same toy
    /// into one entry.
    /// </summary>
    public List<Toy> SelectedToys =>
        SelectedCubbyViewModels.Where(cvm => cvm is { ToyViewModel: not null })
            .Select(cvm => new { cvm, toyvm = cvm.ToyViewModel })
            .Select(a => a.toyvm.GetToy()).Distinct().ToList();

    /// <summary>
    /// Distinct means cubbies that share a toy view model yield it once.
    /// </summary>
    public List<IToyViewModel> SelectedToyViewModels =>
        SelectedCubbyViewModels.Select(s => s.ToyViewModel).Distinct().ToList();

    public bool IsSelected(ICubbyViewModel node)
    {
        return _selection.IsSelected(node);
    }

    public bool IsSelectedAncestor(ICubbyViewModel node)
    {
        return _selection.IsSelectedAncestor(node);
    }

    /// <summary>
    /// Returns the holder's MakeCopy result; SetSelection(ISelectionHolder) later replays it to
    /// restore that selection.
    /// </summary>
    public ISelectionHolder GetCurrentSelectionHolder()
    {
        return _selection.MakeCopy();
    }

    /// <summary>
    /// Clears everything first, then replays tree nodes and then components, notifying the
    /// prompting manager for the components.
    /// </summary>
    public async Task SetSelection(ISelectionHolder selectionHolder)
    {
        await DeselectAll();
        await AddToSelection(selectionHolder.SelectedTreeNodes, SelectionSource.NormalLMBOrKeyboardArrow);
        AddToComponentSelection(selectionHolder.SelectedComponents, SelectionSource.NormalLMBOrKeyboardArrow,
            default, true);
    }

    public async Task AddToSelection(ICubbyViewModel node, SelectionSource selectionSource)
    {
        await SelectionChanged(new() { node }, new(), selectionSource);
    }

    public async Task AddToSelection(List<ICubbyViewModel> nodes, SelectionSource selectionSource)
    {
        await SelectionChanged(nodes, new(), selectionSource);
    }

    public async Task RemoveFromSelection(ICubbyViewModel node, SelectionSource selectionSource)
    {
        await SelectionChanged(new(), new() { node }, selectionSource);
    }

    public async Task RemoveFromSelection(List<ICubbyViewModel> nodes, SelectionSource selectionSource)
    {
        await SelectionChanged(new(), nodes, selectionSource);
    }

    public async Task SetSelection(ICubbyViewModel node, SelectionSource selectionSource)
    {
        await SetSelection(new List<ICubbyViewModel> { node }, selectionSource);
    }

    /// <summary>
    /// Works out the difference against the current selection. For example, with {A,B} selected and
    /// nodes {B,C}, C is added, A is removed and B is left alone.
    /// </summary>
    public async Task SetSelection(List<ICubbyViewModel> nodes, SelectionSource selectionSource)
    {
        await SelectionChanged(nodes.Except(SelectedCubbyViewModels).ToList(),
            SelectedCubbyViewModels.Except(nodes).ToList(), selectionSource);
    }

    /// <summary>
    /// Central entry point for tree-node changes. It returns at once when both lists are empty, and
    /// at the end it schedules SelectionChangedComplete only if something really changes.
    /// </summary>
    public async Task SelectionChanged(List<ICubbyViewModel> addedNodes, List<ICubbyViewModel> removedNodes,
        SelectionSource selectionSource)
    {
        if (addedNodes.Count == 0 && removedNodes.Count == 0) return;

        // A prompt whose current step is a SelectionStep changes the rules: candidates are
        // resolved through its ambiguity setting and filtered by its selectability.
        var activeSelectionStep = _facade.PromptingManager.ActivePrompt?.CurrentStep as SelectionStep;

        if (activeSelectionStep != null && addedNodes.Any())
        {
            // Attempt to modify newly selected objects to change their encapsulating cubby based on user setting
            for (int i = 0; i < addedNodes.Count; i++)
            {
                // addedNodes is edited in place, so the caller's list sees the replaced entries.
                var selectedNode = addedNodes[i];
                var onlyToyVm = selectedNode.ToyViewModel;

                // If ambiguity setting is set to "none" and the selectable set does not return exactly one item, 
                // set modified toy to null so we know to cancel the entire selection
                var modifiedToyVm = await AmbiguityResolver.Resolve(_facade,
                    onlyToyVm,
                    selectionSource,
                    activeSelectionStep.CurrentAmbiguityResolutionSetting,
                    activeSelectionStep.IsObjectSelectable);


                // Selection is cancelled. Deselect the node clicked with LMB to de-highlight it
                if (modifiedToyVm == null)
                {
                    // Select followed by Deselect leaves the node unselected but raises IsSelected
                    // twice, so its highlight in the view is refreshed. The return then drops the
                    // whole change, removals included.
                    Select(selectedNode);
                    Deselect(selectedNode);
                    return;
                }

                // The object was not changed, move to next selected node
                if (modifiedToyVm == onlyToyVm) continue;

                // Modify added nodes so we use parent CubbyVM responsible for encapsulating modified Toy
                // (Only action for which we use Toy as source instead of CubbyVM)
                addedNodes[i] = _facade.ViewModelManager.ViewModelForCubby(modifiedToyVm.GetToy().GetFirstHolderOfMe());
            }
        }

        // These hold only the entries that change state. They feed SelectionChangedComplete and
        // the SelectionChanged event.
        var reallyRemoved = new List<ICubbyViewModel>();
        var reallyAdded = new List<ICubbyViewModel>();

        foreach (var nodeToRemove in removedNodes)
        {
            // Nodes that are not currently selected are ignored for removal.
            if (nodeToRemove.IsSelected)
            {
                reallyRemoved.Add(nodeToRemove);
            }

            ICubbyViewModel? constructionIfApplicable = null;
            // For graphics-window clicks, the construction that owns a nominal or actual toy is
            // deselected together with it.
            if (selectionSource == SelectionSource.MouseinGfxWindow)
            {
                constructionIfApplicable = GetConstructionIfApplicable(_facade, nodeToRemove.ToyViewModel);
            }

            if (constructionIfApplicable is { IsSelected: true })
            {
                reallyRemoved.Add(constructionIfApplicable);
            }
        }

        // Nodes the holder already has are skipped, so re-adding a selected node is a no-op.
        foreach (var cbVM in addedNodes.Where(n => !_selection.IsSelected(n)))
        {
            var toyVm = cbVM.ToyViewModel;

            ICubbyViewModel cbToAdd = null;
            if (activeSelectionStep != null)
            {
                // During a selection prompt, non-selectable toys are dropped and the node itself
                // is kept, with no construction substitution.
                if (!toyVm.IsSelectable) continue;
                cbToAdd = cbVM;
            }
            else
            {
                // Outside prompts, a click in the graphics window selects the owning construction
                // instead of the clicked toy, falling back to the node itself when there is none.
                if (selectionSource == SelectionSource.MouseinGfxWindow)
                    cbToAdd = GetConstructionIfApplicable(_facade, cbVM.ToyViewModel);

                cbToAdd ??= cbVM;
                if (cbToAdd.IsSelected) continue;
            }

            reallyAdded.Add(cbToAdd);
        }

        if (!reallyAdded.Any() && !reallyRemoved.Any()) return;

        // Outside unit tests the holder is changed on the dispatcher thread; tests run it inline
        // because they have no dispatcher.
        if (!Globals.InUnitTest)
        {
            await Dispatcher.BeginInvoke(() => SelectionChangedComplete(reallyAdded, reallyRemoved, selectionSource));
        }
        else
        {
            SelectionChangedComplete(reallyAdded, reallyRemoved, selectionSource);
        }
    }

    /// <summary>
    /// Provides alternate ICubbyViewModel corresponding to a construction that may contain this Toy for selection UX purposes
    /// </summary>
    public static ICubbyViewModel GetConstructionIfApplicable(IFacade facade, IExposeToy originalToyVm)
    {
        // Only a MetrologyBuildingToy that is the nominal or actual of a construction yields a
        // result; any other toy returns null.
        var toy = ((IExposeToy<Toy>)originalToyVm).GetToy();
        var bToy = toy as MetrologyBuildingToy;
        var construction = bToy?.GetConstructionForWhichIAmTheNominalOrActual();

        if (construction == null) return null;

        // Maps the construction to the view model of its first holder cubby.
        return facade.ViewModelManager.ViewModelForCubby(construction.GetFirstHolderOfMe());
    }

    /// <summary>
    /// Applies an already filtered change: it edits the holder, refreshes graphics, informs the
    /// criteria panel and the prompt, and fires SelectionChanged, all under _selectionLock.
    /// </summary>
    private void SelectionChangedComplete(List<ICubbyViewModel> addedNodes, List<ICubbyViewModel> removedNodes,
        SelectionSource selectionSource)
    {
        lock (_selectionLock)
        {
            if (addedNodes.Any() || removedNodes.Any())
            {
                // Collection-changed events on the UI thread are muted while the batch is applied
                // and turned back on after the event fires.
                _selection.SelectedItems.ShutOffCollectionChangedEventsOnUiThread = true;
            }

            foreach (var sel in addedNodes)
            {
                // Tree or keyboard selections never select nodes that are not included in the
                // tree.
                if (selectionSource == SelectionSource.NormalLMBOrKeyboardArrow && !sel.IsIncludedInTree)
                    continue;
                Select(sel);
            }

            if (removedNodes.Count > 0)
                DeselectKnownList(removedNodes);

            UpdateGraphicsForNewSelection();

            // The criteria panel is not pushed while a prompt is active or when the change comes
            // from an inspection program output change such as an SPC context switch.
            if (_facade.CriteriaPanelViewModel != null &&
                !_facade.PromptingManager.PromptingActive &&
                selectionSource != SelectionSource.InspectionProgramOutputChange)
            {
                _facade.UserActions.PushToCriteriaPanelUserAction.Execute(null);
            }

            if (_facade.PromptingManager.ActivePrompt?.CurrentStep != null && addedNodes.Any())
            {
                // This is the spot where we gave up on the (previously) pure MVVM approach and injected this one logic step
                // to keep things consistent across the code for object selections made from both the tree and graphics pane
                var allCandidates = new HashSet<object>(addedNodes.Select(n => n.ToyViewModel));
                _facade.PromptingManager.SelectionChanged(allCandidates, null, selectionSource, MakeFromKeyboardState());
            }

            Events.Fire(SelectionEvents.SelectionChanged,
                new FacadeSelectionPayload { Added = addedNodes, Removed = removedNodes });
            _selection.SelectedItems.ShutOffCollectionChangedEventsOnUiThread = false;
        }
    }

    /// <summary>
    /// Returns the default value in unit tests. Otherwise it reads mouse buttons and Control, Shift
    /// and Alt synchronously on the dispatcher and packs them in that order.
    /// </summary>
    public static GraphicalSelectionMethod MakeFromKeyboardState()
    {
        GraphicalSelectionMethod gsm = default;

        if (Globals.InUnitTest)
            return gsm;

        Dispatcher.Invoke(() =>
        {
            var keyboardHelper = IoC.Current.Container.GetInstance<IKeyboardHelper>();
            var left = keyboardHelper.IsLeftMouseButtonPressed();
            var right = keyboardHelper.IsRightMouseButtonPressed();
            var ctrl = keyboardHelper.IsModifierKeyPressed(ModifierKeys.Control);
            var shift = keyboardHelper.IsModifierKeyPressed(ModifierKeys.Shift);
            var alt = keyboardHelper.IsModifierKeyPressed(ModifierKeys.Alt);

            gsm = new(left, right, ctrl, shift, alt);
        });

        return gsm;
    }

    /// <summary>
    /// Removes tree nodes through the normal pipeline, clears components with prompt notification
    /// and graphics refresh, then empties the holder directly so nothing is left afterwards.
    /// </summary>
    public async Task DeselectAll(SelectionSource selectionSource = SelectionSource.NormalLMBOrKeyboardArrow)
    {
        await RemoveFromSelection(SelectedCubbyViewModels, selectionSource);
        ClearComponentSelection();
        _selection.Clear();
    }

    public async Task SelectAll(SelectionSource selectionSource = SelectionSource.NormalLMBOrKeyboardArrow)
    {
        // Selection is rebuilt from nothing, so nodes outside the new scope do not stay selected.
        await DeselectAll();
        List<ICubbyViewModel> nodesToSelect;
        if (_facade.UIContext == null)
        {
            // With no UI context, the top-level children of the data node that are visible in the
            // tree are selected.
            nodesToSelect = _facade.DataNode.GetTopLevelChildrenVisibleInTree();
        }
        else
        {
            // Scope selection to the current context
            nodesToSelect = _facade.ViewModelManager.ViewModelForCubby(_facade.UIContext.GetToy()
                    .GetFirstHolderOfMe())
                .GetTopLevelChildrenVisibleInTree();
        }

        await AddToSelection(nodesToSelect, selectionSource);
    }

    #region Component Selection

    /// <summary>
    /// Returns a new list on each call, so callers can iterate it while the holder changes.
    /// </summary>
    public List<IComponentSelection> CurrentComponentSelection
    {
        get
        {
            return _selection.SelectedComponents.ToList();
        }
    }

    /// <summary>
    /// Only components the holder reports as newly selected are processed. Graphics are still
    /// refreshed for the whole list that was passed in.
    /// </summary>
    public void AddToComponentSelection(List<IComponentSelection> selectedComponents,
        SelectionSource selectionSource,
        GraphicalSelectionMethod selMethod,
        bool notifyPrompting = true)
    {
        var allCandidates = new List<object>();
        var toSelect = _selection.GetNewlySelectedComponents(selectedComponents);
        var selectionStep = _facade.PromptingManager.ActivePrompt?.CurrentStep as SelectionStep;
        foreach (var newlySelComp in toSelect)
        {
            var selectionAllowed = true;

            if (selectionStep != null)
            {
                // A selectable component is transformed and offered to the prompt. When the step
                // allows a single selection only, it is kept out of this manager's own selection
                // and left to the prompt.
                if (selectionStep.IsObjectSelectable(newlySelComp))
                {
                    selectionStep.TransformSelection(newlySelComp);
                    if (!selectionStep.AllowMultipleSelection)
                        selectionAllowed = false;
                    allCandidates.Add(newlySelComp);
                }
                else
                    selectionAllowed = false;
            }

            // Components with no selection step are the "Free Mode Selection" case and always get added
            if (selectionAllowed)
            {
                _selection.Add(newlySelComp);
                // CAD components also carry a Selected flag on their sub-entity, which the
                // graphics read.
                if (newlySelComp is CadComponentSelection c)
                {
                    c.ComponentInfo.SubEntity.Selected = true;
                }
            }
        }

        if (allCandidates.Any()) // Only relevant if prompt has consideration including this transient object
        {
            if (notifyPrompting)
                _facade.PromptingManager.SelectionChanged(allCandidates, null, selectionSource, selMethod);
        }

        UpdateGraphicsForComponents(selectedComponents);
    }

    /// <summary>
    /// Always removes each component and clears the CAD flag. Only components the active step
    /// considers selectable are reported to the prompt as removed.
    /// </summary>
    public void RemoveFromComponentSelection(List<IComponentSelection> selectedComponents,
        SelectionSource selectionSource, GraphicalSelectionMethod selMethod)
    {
        var candidatesWithheldFromPrompt = new List<object>();
        var selectionStep = _facade.PromptingManager.ActivePrompt?.CurrentStep as SelectionStep;
        foreach (var compSel in selectedComponents)
        {
            _selection.Remove(compSel);
            if (compSel is CadComponentSelection c)
            {
                c.ComponentInfo.SubEntity.Selected = false;
            }

            if (selectionStep != null)
            {
                if (selectionStep.IsObjectSelectable(compSel))
                {
                    selectionStep.TransformSelection(compSel);
                    candidatesWithheldFromPrompt.Add(compSel);
                }
            }
        }

        if (candidatesWithheldFromPrompt.Count > 0) // Only relevant if prompt has unaccounted for this transient object
        {
            _facade.PromptingManager.SelectionChanged(null, candidatesWithheldFromPrompt, selectionSource,
                selMethod);
        }

        UpdateGraphicsForComponents(selectedComponents);
    }

    public void ClearComponentSelection(bool updateGraphics = true, bool notifyPrompting = true)
    {
        // The snapshot is taken before clearing so the flags and graphics of the old components
        // can still be reset.
        var oldCurrentComponentSelection = CurrentComponentSelection;
        _selection.ClearComponentSelection();
    
        foreach (var cadComp in oldCurrentComponentSelection.OfType<CadComponentSelection>())
        {
            cadComp.ComponentInfo.SubEntity.Selected = false;
        }

        // Notifies the prompt with both lists null and a selection method with only the left
        // button set.
        if (notifyPrompting)
            _facade.PromptingManager.SelectionChanged(null, null, SelectionSource.NormalLMBOrKeyboardArrow,
                new GraphicalSelectionMethod(true, false, false, false, false));

        if (updateGraphics)
            UpdateGraphicsForComponents(oldCurrentComponentSelection);
    }

    /// <summary>
    /// CAD components are refreshed through their sub-entity wrappers and all others through their
    /// toy's view model. Nothing happens when no graphics pane manager exists.
    /// </summary>
    private void UpdateGraphicsForComponents(List<IComponentSelection> toUpdate)
    {
        // Compile CAD nodes v. non-CAD nodes (meshes, vectors, point clouds, etc.)
        var cadNodes = toUpdate.OfType<CadComponentSelection>().ToList();
        var graphicsPaneMgr = _facade.GraphicsPaneMgr;
        graphicsPaneMgr?.UpdateGraphicsForObjects(
            cadNodes.Select(c => c.ComponentInfo.SubEntity).Cast<CADModelEntityWrapper>(), GraphicsPaneUpdateLevels.UPDATELEVEL_NOT_SPECIFIED, false);
        graphicsPaneMgr?.UpdateGraphicsForObjects(
            toUpdate.Except(cadNodes)
                .Select(c => c.Toy.GetViewModel(_facade)), GraphicsPaneUpdateLevels.UPDATELEVEL_NOT_SPECIFIED, false);
    }

    #endregion

    /// <summary>
    /// Unions the indices of every index-based selection on the given toy and returns an empty set
    /// when there is none.
    /// </summary>
    public HashSet<int> GetSelectedIndices(Toy component)
    {
        var retVal = new HashSet<int>();

        foreach (var s in CurrentComponentSelection.OfType<IndexBasedComponentSelection>()
                     .Where(c => c.Toy == component))
        {
            retVal.UnionWith(s.SelectedIndices);
        }

        return retVal;
    }

    /// <summary>
    /// Returns null when no selection matches. With one match it locks that index set and returns
    /// its internal set with no copy, and the caller must Monitor.Exit lockObjectToRelease on the
    /// same thread. With several matches it returns a fresh union and leaves lockObjectToRelease
    /// null.
    /// </summary>
    public HashSet<int> GetSelectedIndicesByReference(Toy component, out object lockObjectToRelease)
    {
        lockObjectToRelease = null;

        var candidate = CurrentComponentSelection.OfType<IndexBasedComponentSelection>()
            .Where(c => c.Toy == component).ToList();
        if (candidate.Count == 0)
            return null;

        if (candidate.Count == 1)
        {
            lockObjectToRelease = candidate[0].SelectedIndices;
            Monitor.Enter( candidate[0].SelectedIndices);
            return candidate[0].SelectedIndices.GetInternalHashSetUnsafe();
        }
        
        // If there are two sets (due to selecting an item in the list box which ends up releasing a fragment
        // that was previously selected), fall back to creating a new HashSet via GetSelectedIndices
        return GetSelectedIndices(component);
    }

    #region Context

    public ICubbyViewModel Context
    {
        get => _context;
        // Both the old and the new context raise IsContext. If the new context's toy view model is
        // among the selected ones, the whole selection becomes the graphical context, otherwise
        // only that toy view model does. A null value clears every previous context.
        set
        {
            if (value == _context) return;
            var old = _context;
            _context = value;
            old?.RaisePropertyChanged("IsContext");

            List<IToyViewModel> context = null;
            if (_context != null)
            {
                _context.RaisePropertyChanged("IsContext");
                var onlyContext = _context.ToyViewModel;
                var selected = SelectedToyViewModels; 
            
                context = !selected.Contains(onlyContext) ? 
                    new List<IToyViewModel>{ onlyContext}
                    : selected;
            }
            
            UpdateGraphicsForNewContext(context);
        }
    }

    #endregion

    /// <summary>
    /// async void because it is an event handler. The InspectionProgramOutputChange source keeps
    /// the criteria panel from being pushed.
    /// </summary>
    private async void OnSPCContextChanged(object sender, EventArgs e)
    {
        // When switching SPC contexts, clear the selection
        await DeselectAll(SelectionSource.InspectionProgramOutputChange);
    }

    #region Private Methods
    /// <summary>
    /// Compares view models already flagged as graphically selected with the graphic items affected
    /// by the current selection and touches only the difference. For example, old {A,B} and new
    /// {B,C} clear A, set C and leave B alone.
    /// </summary>
    public void UpdateGraphicsForNewSelection()
    {
        var oldSelectedToys = _facade.ViewModelManager.AllToyViewModels.Where(tvm => tvm.IsGraphicallySelected).ToHashSet();
        var newSelectedToys = SelectedToyViewModels.SelectMany(tvm => tvm.GraphicItemsIAffect()).ToHashSet();
        var overlap = newSelectedToys.Intersect(oldSelectedToys).ToHashSet();
        newSelectedToys.ExceptWith(overlap);
        oldSelectedToys.ExceptWith(overlap);
            
        foreach (var tvm in oldSelectedToys.Where(tvm => tvm != null))
            tvm.IsGraphicallySelected = false;
        foreach (var tvm in newSelectedToys.Where(tvm => tvm != null))
            tvm.IsGraphicallySelected = true;

        var graphicsPaneMgr = _facade.GraphicsPaneMgr;
        graphicsPaneMgr.UpdateGraphicsForObjects(newSelectedToys, GraphicsPaneUpdateLevels.UPDATELEVEL_NOT_SPECIFIED, false);
        graphicsPaneMgr.UpdateGraphicsForObjects(oldSelectedToys, GraphicsPaneUpdateLevels.UPDATELEVEL_NOT_SPECIFIED, false);
    }
    
    /// <summary>
    /// Returns without notifying for null or already selected nodes, so IsSelected is raised only
    /// on a real change.
    /// </summary>
    private void Select(ICubbyViewModel node)
    {
        if (node == null || _selection.IsSelected(node)) return;
        _selection.Add(node);

        node.RaisePropertyChanged("IsSelected");
    }

    private void Deselect(ICubbyViewModel node)
    {
        if (node == null || !_selection.IsSelected(node)) return;
        _selection.Remove(node);
        node.RaisePropertyChanged("IsSelected");
    }

    /// <summary>
    /// When the distinct entries match the selected count, the whole holder is cleared in one step.
    /// For example, 3 selected and a list of 3 distinct nodes gives Clear. Every list entry is
    /// notified afterwards, duplicates as often as they appear.
    /// </summary>
    private void DeselectKnownList(List<ICubbyViewModel> list)
    {
        //Seems cleaner to dump the whole set at once and then notify them.
        if (list.Distinct().Count() == _selection.SelectedItems.Count)
        {
            _selection.Clear();
        }
        else
        {
            _selection.Remove(list);
        }

        list.ForEach(vm => vm.RaisePropertyChanged("IsSelected"));
    }

    /// <summary>
    /// Same difference approach as UpdateGraphicsForNewSelection, applied to the IsGraphicalContext
    /// flag. With null input, every previous context is cleared and refreshed.
    /// </summary>
    private void UpdateGraphicsForNewContext(IEnumerable<IToyViewModel> toConsider)
    {
        var graphicsPaneMgr = _facade.GraphicsPaneMgr;
        var prevContexts = _facade.ViewModelManager.AllToyViewModels.Where(tvm => tvm.IsGraphicalContext).ToHashSet();
        if (toConsider != null)
        {
            var newContexts = toConsider.SelectMany(tvm => tvm.GraphicItemsIAffect()).ToHashSet();
            var overlap = newContexts.Intersect(prevContexts).ToHashSet();
            newContexts.ExceptWith(overlap);
            prevContexts.ExceptWith(overlap);
            foreach (var tvm in newContexts.Where(tvm => tvm != null))
                tvm.IsGraphicalContext = true;
            graphicsPaneMgr.UpdateGraphicsForObjects(newContexts, GraphicsPaneUpdateLevels.UPDATELEVEL_NOT_SPECIFIED, false);
        }

        foreach (var tvm in prevContexts.Where(tvm => tvm != null))
            tvm.IsGraphicalContext = false;
        graphicsPaneMgr.UpdateGraphicsForObjects(prevContexts, GraphicsPaneUpdateLevels.UPDATELEVEL_NOT_SPECIFIED, false);
    }
    #endregion

       
    /// <summary>
    /// Mirrors the constructor subscriptions, then disposes the event manager before the base
    /// cleanup.
    /// </summary>
    protected override void OnDispose()
    {
        _facade.ViewModelManager.OnCubbyViewModelRemoved -= ManageThingViewModels_OnCubbyViewModelRemoved;
        _facade.SPCManager.SPCContextChanged -= OnSPCContextChanged;

        Events?.Dispose();
        base.OnDispose();
    }

}

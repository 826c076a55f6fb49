/*
 * Applies a show, hide or remove choice to a set of toy view models by editing the VisibleToys and
 * HiddenToys sets of one drawing graphical view model. Do sends each target through
 * SetVisibilityState, which picks the new state. That state is passed to SetVisibilityOnViewModel,
 * which edits the two sets and logs every toy it adds or removes in four journal sets. Undo and
 * Redo replay those journals in opposite directions and then refresh the graphics filter. If Do
 * changes nothing, the command marks itself not undoable and skips the refresh.
 */
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Models;
using UI.BusinessLogic.ViewModels.Toys.Drawings;
using UI.Interfaces.Data;
using UI.Localization;
#nullable enable

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;

namespace UI.BusinessLogic.Commands;

public class SetDrawingGraphicsVisibilityCommand : CommandBase
{
    public override string Description
    {
        // Any desired state other than Visible is described as Hide; the empty setter ignores
        // assignments.
        get => DesiredVisibilityState != VisibilityState.Visible ? Strings.Hide : Strings.Show;
        set { }
    }

    /// <summary>
    /// Only the lock on the drawing graphical view model is checked here, not the locks on the
    /// individual target toys.
    /// </summary>
    public override Exception? CanExecuteException =>
        _drawingGraphicalBaseToyViewModel.LockedByUser
            ? new CommandFailureException(CommandStrings.CommandPreventedToyLocked)
            : null;

    private IEnumerable<ToyViewModelWrapper> ToyViewModels { get; }
    private VisibilityState DesiredVisibilityState { get; }

    private readonly DrawingGraphicalBaseToyViewModel _drawingGraphicalBaseToyViewModel;
    /// <summary>
    /// These journals hold exactly what Do changed in each set. Because they are hash sets, a toy
    /// touched more than once is logged only once.
    /// </summary>
    private readonly HashSet<Toy> _toysAddedToVis = new ();
    private readonly HashSet<Toy> _toysRemovedFromVis = new ();
    private readonly HashSet<Toy> _toysAddedToHidden = new ();
    private readonly HashSet<Toy> _toysRemovedFromHidden = new ();


    public SetDrawingGraphicsVisibilityCommand(IFacade facade,
                                                DrawingGraphicalBaseToyViewModel drawingGraphicalBaseToyViewModel,
                                                IEnumerable<ToyViewModelWrapper> toyViewModels,
                                                VisibilityState desiredVisibilityState) : base(facade)
    {
        ToyViewModels = toyViewModels;
        DesiredVisibilityState = desiredVisibilityState;
        _drawingGraphicalBaseToyViewModel = drawingGraphicalBaseToyViewModel;
    }

    public override void Do(CancellationToken cancelToken = new())
    {
        if (CanExecuteException != null)
        {
            throw CanExecuteException;
        }

        foreach (var vm in ToyViewModels)
        {
            SetVisibilityState(vm, DesiredVisibilityState);
        }

        // If all four journals are empty, the command makes no undo entry and the graphics filter
        // is not refreshed.
        if (!_toysAddedToHidden.Any() &&
            !_toysAddedToVis.Any() &&
            !_toysRemovedFromHidden.Any() &&
            !_toysRemovedFromVis.Any())
        {
            CanUndo = false;
            return;
        }

        _drawingGraphicalBaseToyViewModel.UpdateGraphicsFilter();
    }

    public override void Undo()
    {
        // Undo takes out what Do added and puts back what Do removed, for each of the two sets.
        _drawingGraphicalBaseToyViewModel.VisibleToys.ExceptWith(_toysAddedToVis);
        _drawingGraphicalBaseToyViewModel.VisibleToys.UnionWith(_toysRemovedFromVis);
        _drawingGraphicalBaseToyViewModel.HiddenToys.ExceptWith(_toysAddedToHidden);
        _drawingGraphicalBaseToyViewModel.HiddenToys.UnionWith(_toysRemovedFromHidden);
        _drawingGraphicalBaseToyViewModel.UpdateGraphicsFilter();
    }

    public override void Redo()
    {
        // Redo repeats Do's net effect from the journals without recomputing any states.
        _drawingGraphicalBaseToyViewModel.VisibleToys.UnionWith(_toysAddedToVis);
        _drawingGraphicalBaseToyViewModel.VisibleToys.ExceptWith(_toysRemovedFromVis);
        _drawingGraphicalBaseToyViewModel.HiddenToys.UnionWith(_toysAddedToHidden);
        _drawingGraphicalBaseToyViewModel.HiddenToys.ExceptWith(_toysRemovedFromHidden);
        _drawingGraphicalBaseToyViewModel.UpdateGraphicsFilter();
    }

    /// <summary>
    /// Assumes the idea of visbility state is simple when in context of a parent/child relationship
    /// top level:
    /// (vis) Visible
    /// (current) Hidden
    /// 
    /// (vis) Hidden
    /// (current) Hidden
    /// 
    /// (vis) Visbile
    /// (current) Visible
    /// 
    /// <remarks>
    /// Once top level state is established, all items that will be affected are then adjusted accordingly
    /// </remarks>
    /// </summary>
    private void SetVisibilityState(ToyViewModelWrapper toyVm, VisibilityState vis, bool topLevel = true)
    {
        // Toys whose visibility is NotApplicable are skipped, so they never appear in the
        // journals.
        if (toyVm.VisibilityState == VisibilityState.NotApplicable) { return; }

        VisibilityState newState; // final determined state to set to

        // set top level state first, descendent states will be determined off of this
        if (topLevel)
        {
            newState = vis;
        }
        else
        {
            // For a descendant, the state starts as its current value, and the method returns
            // without change unless the parent's new state moves it. For example, a parent Hide
            // turns a Visible or Remove child into InheritsHide, and a parent Visible turns an
            // InheritsHide or Remove child into Visible.
            newState = toyVm.VisibilityState;
            switch (vis)
            {
                case VisibilityState.Visible:
                    if (toyVm.VisibilityState == VisibilityState.InheritsHide ||
                        toyVm.VisibilityState == VisibilityState.Remove)
                    {
                        newState = VisibilityState.Visible;
                    }
                    else
                    {
                        return;
                    }
                    break;
                case VisibilityState.InheritsHide:
                    if (toyVm.VisibilityState == VisibilityState.Visible)
                    {
                        newState = VisibilityState.InheritsHide;
                    }
                    else
                    {
                        return;
                    }
                    break;
                case VisibilityState.Hide:
                    if (toyVm.VisibilityState == VisibilityState.Visible ||
                        toyVm.VisibilityState == VisibilityState.Remove)
                    {
                        newState = VisibilityState.InheritsHide;
                    }
                    else
                    {
                        return;
                    }
                    break;
                case VisibilityState.Remove:
                    if (toyVm.VisibilityState == VisibilityState.Visible)
                    {
                        newState = VisibilityState.InheritsHide;
                    }
                    else
                    {
                        return;
                    }
                    break;
            }
        }


        // When a top-level toy is shown but its parent is in InheritsHide, Hide or Remove, the toy
        // becomes InheritsHide instead of Visible. The parent is the toy owning the first holder's
        // parent cubby, and the check is skipped when that parent is the building's DataNode. If
        // the parent has no view model, the method returns and changes nothing.
        if (topLevel && vis == VisibilityState.Visible)
        {
            var parent = toyVm.GetToy().GetFirstHolderOfMe().GetParent().GetToy();
            if (parent != Facade.Building.DataNode)
            {
                var parentVm = Facade.ViewModelManager.ViewModelForToy(parent);
                if (parentVm == null) { return; }
                VisibilityState parentState = _drawingGraphicalBaseToyViewModel.VisibilityStateForToyVm(parentVm, out _);
                if (parentState == VisibilityState.InheritsHide ||
                    parentState == VisibilityState.Hide ||
                    parentState == VisibilityState.Remove)
                {
                    newState = VisibilityState.InheritsHide;
                }
            }
        }

        SetVisibilityOnViewModel(toyVm, newState);
    }

    private void SetVisibilityOnViewModel(ToyViewModelWrapper vmToSet,
                                                                              VisibilityState desiredState)
    {
        // These are the live sets of the graphical view model, so every edit below applies at
        // once; the journals are what make the edits reversible.
        var visibleToys = _drawingGraphicalBaseToyViewModel.VisibleToys;
        var hiddenToys = _drawingGraphicalBaseToyViewModel.HiddenToys;
        var toyToSet = vmToSet.GetToy();


        /// when operating on a top level vm, the order of opperations between vis vs current 
        /// include the following
        /// Undoable descendent children that need to be updated to the new top level visibility state:
        /// 
        /// vis = inherits, current = inherits, no change except in children - ex drop shadow toggle
        /// 
        /// vis = visible, current = visible, no change except in children
        /// 
        /// vis = hide, current = hide, no change except in children
        /// 
        /// vis = visible, current = hide, set self and descendents to respective state
        /// 
        /// vis = hide, current = visible, set self and descendents to respective state

        if (desiredState == VisibilityState.Visible)
        {
            // To show a toy, any explicit hidden entry is removed first.
            if (hiddenToys.Contains(toyToSet))
            {
                hiddenToys.Remove(toyToSet);
                _toysRemovedFromHidden.Add(toyToSet);
            }

            // The toy is added to VisibleToys unless it already reads as Visible with isExplicit
            // set. A toy that is Visible without isExplicit is therefore still added.
            var currentVisState = _drawingGraphicalBaseToyViewModel.VisibilityStateForToyVm(vmToSet, out var isExplicit);
            if (currentVisState != VisibilityState.Visible || !isExplicit)
            {
                _toysAddedToVis.Add(toyToSet);
                visibleToys.Add(toyToSet);
            }
        }
        else
        {
            // For any non-visible state, the toy's cubby view model is found through its first
            // holder, so that its wrapped descendants can be collected.
            var vmTarget = Facade.ViewModelManager.ViewModelForCubby(toyToSet.GetFirstHolderOfMe());
            // This Select is lazy, so the descendant walk is evaluated again by each Contains call
            // in the filter below.
            var descendentToysThatAreWrapped = GetWrappedDescendantToyViewModelsExcludeNonApplicableVis(vmTarget)!.Select(tvm => tvm.GetToy());

            // remove any descendents of toyToSet from visible toys
            var visibilityStatesToReset = _drawingGraphicalBaseToyViewModel.VisibleToys.Where(t => t == toyToSet || descendentToysThatAreWrapped.Contains(t)).ToList();
            // The toy and all its collected descendants lose their explicit visible entries, so a
            // later parent state is no longer overridden by them.
            if (visibilityStatesToReset.Any())
            {
                _toysRemovedFromVis.UnionWith(visibilityStatesToReset);
                visibleToys.ExceptWith(visibilityStatesToReset);
            }

            // Hide adds an explicit hidden entry only when the toy currently reads as Visible or
            // InheritsHide, so a toy that is already hidden is not logged again.
            if (desiredState == VisibilityState.Hide)
            {
                var currentVisState = _drawingGraphicalBaseToyViewModel.VisibilityStateForToyVm(vmToSet, out _);
                if (currentVisState == VisibilityState.Visible || currentVisState == VisibilityState.InheritsHide)
                {
                    _toysAddedToHidden.Add(toyToSet);
                    hiddenToys.Add(toyToSet);
                }
            }

            // InheritsHide drops any explicit hidden entry, so the toy's state is left to its
            // ancestor; a Remove state only clears the visible entries above.
            if (desiredState == VisibilityState.InheritsHide)
            {
                if (hiddenToys.Contains(toyToSet))
                {
                    hiddenToys.Remove(toyToSet);
                    _toysRemovedFromHidden.Add(toyToSet);
                }
            }
        }
    }

    // we dont want to update any toys that manage their own visiblity
    private static IEnumerable<IToyViewModel> GetWrappedDescendantToyViewModelsExcludeNonApplicableVis(
        ICubbyViewModel cvm)
    {
        // A set is used so that a view model reached more than once is returned only once.
        var wrappedDescendentToyViewModels = new HashSet<IToyViewModel>();
        // Reference children are skipped. A callout or drawing toy is skipped together with its
        // whole subtree, because the recursion never goes below it.
        foreach (var child in cvm.Children.Where(c => !c.IsReference))
        {
            var toy = child.ToyViewModel.GetToy();
            if (toy is CalloutToy || toy is DrawingToy) { continue; }

            wrappedDescendentToyViewModels.Add(child.ToyViewModel);
            foreach (var added in GetWrappedDescendantToyViewModelsExcludeNonApplicableVis(child))
            {
                wrappedDescendentToyViewModels.Add(added);
            }
        }

        return wrappedDescendentToyViewModels;
    }
}

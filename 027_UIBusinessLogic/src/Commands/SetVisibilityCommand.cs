/*
 * Shows or hides toys in the view, both as menu actions and as an undoable command. The Show and
 * Hide actions are offered only when some context toy is not monogramme-only and no context cubby
 * lies under the active play list. Each action runs a SetVisibilityCommand on its context toys.
 * The command sets each toy's view-model visibility state and then walks down through the cubbies
 * that hold the toy. On the way it pushes a derived state onto their children and records each
 * toy's first-seen old state for Undo. After Do or Undo it refreshes the callouts that may depend
 * on the changed toys and requests a scene update.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Extensions;
using GARSALIA.GraphicsPanes;
using UI.BusinessLogic.ViewModels;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Commands.Base;
using UI.Localization;
using UI.BusinessLogic.Base;
using System.Threading;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Commands
{
    public abstract class SetVisibilityUserAction : UserAction
    {
        protected static bool CanShowOrHide(IFacade facade, List<IToyViewModel> toyVms, List<ICubbyViewModel> cubVms)
        {
            // Example: one visible toy and no cubby under the active play list gives true; one
            // cubby under the play list gives false whatever the toys are.
            return toyVms.Any(CanSetVisibility) && !cubVms.Any(cvm => cvm.IsDescendentOf(facade.ActivePlayList));
        }

        protected override bool CanExecute()
        {
            return CanShowOrHide(Facade, ContextToyViewModels, ContextCubbyViewModels);
        }

        protected override bool IsSupportedInSpcSampleContext => true;

        protected override bool IsSupportedInInspireViewer => true;

        /// <summary>
        /// Monogramme-only toys are excluded here, and SetVisibilityState also returns early for
        /// them.
        /// </summary>
        public static bool CanSetVisibility(IToyViewModel toyVm)
        {
            return toyVm.VisibilityState != VisibilityState.MonogrammeOnly;
        }
    }

    public class ShowUserAction : SetVisibilityUserAction
    {
        /// <summary>
        /// The last list parameter is not read.
        /// </summary>
        public static void AddUserActionsForContext(IFacade facade, List<IUserAction> actionList, List<ICubbyViewModel> cubVms, List<IToyViewModel> toyVms, List<Toy> _)
        {
            if (CanShowOrHide(facade, toyVms, cubVms))
            {
                actionList.Add(new ShowUserAction { Facade = facade });
            }
        }

        protected override async Task OnExecute()
        {
            // The context toys are put into a hash set, so a toy listed twice is handled once.
            await new SetVisibilityCommand(Facade, ContextToys.ToHashSet(), VisibilityState.Visible).Run();
        }

        public override string MenuTitle => Strings.Show;

        public override int Priority { get { return 210; } }
    }

    public class HideUserAction : SetVisibilityUserAction
    {
        public static void AddUserActionsForContext(IFacade facade, List<IUserAction> actionList, List<ICubbyViewModel> cubVms, List<IToyViewModel> toyVms, List<Toy> _)
        {
            if (CanShowOrHide(facade, toyVms, cubVms))
            {
                actionList.Add(new HideUserAction { Facade = facade });
            }
        }

        protected override async Task OnExecute()
        {
            await new SetVisibilityCommand(Facade, ContextToys.ToHashSet(), VisibilityState.Hidden).Run();
        }

        public override string MenuTitle => Strings.Hide;

        public override int Priority { get { return 211; } }
    }

    public class SetVisibilityCommand : CommandBase
    {
        /// <summary>
        /// No lock check is made: visibility is changed for locked toys as well.
        /// </summary>
        public override Exception CanExecuteException => null;
        public HashSet<Toy> Toys { get; }
        public VisibilityState DesiredVisibilityState { get; }
        /// <summary>
        /// Holds each toy's state from before its first change in the current Do, including
        /// children reached by the recursion. Undo restores from it, and UpdateCallouts uses its
        /// keys.
        /// </summary>
        private readonly Dictionary<Toy, VisibilityState> _previousValues = new Dictionary<Toy, VisibilityState>();

        public SetVisibilityCommand(IFacade facade, HashSet<Toy> toys, VisibilityState desiredVisibilityState) : base(facade)
        {
            Toys = toys;
            DesiredVisibilityState = desiredVisibilityState;
        }

        /// <summary>
        /// Starts with an empty set that derived types fill themselves.
        /// </summary>
        protected SetVisibilityCommand(IFacade facade, VisibilityState desiredVisibilityState) : base(facade)
        {
            DesiredVisibilityState = desiredVisibilityState;
            Toys = new HashSet<Toy>();
        }

        public override void Do(CancellationToken cancelToken = default(CancellationToken))
        {
            // Cleared so that each run of Do records only the states it finds at its own start.
            _previousValues.Clear();
            foreach (var toy in Toys)
            {
                SetVisibilityState(toy, DesiredVisibilityState);
            }
            UpdateCallouts();
        }

        public override void Undo()
        {
            foreach (var prevValueKvp in _previousValues)
            {
                // A toy that no longer has a view model is skipped.
                var vm = Facade.ViewModelManager.ViewModelForToy(prevValueKvp.Key);
                if (vm != null)
                    vm.VisibilityState = prevValueKvp.Value;
            }
            UpdateCallouts();
        }

        public override string Description
        {
            get { return DesiredVisibilityState != VisibilityState.Visible ? Strings.Hide : Strings.Show; }
            set { }
        }

        private void UpdateCallouts()
        {
            HashSet<CalloutToy> calloutsToRefresh = new HashSet<CalloutToy>();

            foreach (Toy t in _previousValues.Keys)
            {
                // Results are collected into one set, so a callout reached from several toys is
                // invalidated only once.
                t.GetCalloutsThatMightDependOnMe(calloutsToRefresh);
            }
            // Clears each collected callout's anchor cache so that it is recomputed against the
            // new visibility.
            calloutsToRefresh.Select(co => (CalloutToyViewModelBase)Facade.ViewModelManager.ViewModelForToy(co)).ForEach(coVm => coVm.InvalidateAnchorCache());
            Facade.GraphicsPaneMgr.RequestSceneUpdate();
        }

        /// <summary>
        /// Sets one toy's state and then recurses into the children of the cubbies that hold it.
        /// topLevel marks the toy that was chosen directly, which takes vis as it is. For
        /// descendants, vis is the parent's new state, and the switch derives the child's state
        /// from it. circularSafety tracks the current recursion path, so a toy reached again
        /// through a cycle does not descend a second time.
        /// </summary>
        private void SetVisibilityState(Toy toy, VisibilityState vis, bool topLevel = true, RecursionSafety circularSafety = null)
        {
            //if toy wasn't wrapped for viewing, don't bother w/ it... if we needed to show it, it would have been wrapped already, since changing an attribute applies after post, display after compute action
            if (toy.GetViewModel(Facade) == null && !ToyViewModelFactory.ShouldWrapToy(toy))
                return;

            // Waits for the wrapping, because ShouldWrapToy can be true while the view model does
            // not exist yet.
            IToyViewModel vm = Facade.ViewModelManager.WaitForToyToBeWrapped(toy);
            if (vm.VisibilityState == VisibilityState.MonogrammeOnly)
                return;

            VisibilityState newValue;
            if (topLevel)
            {
                newValue = vis;
            }
            else
            {
                // For a descendant, the current state is kept unless a case below changes it.
                newValue = vm.VisibilityState;
                switch (vis)
                {
                    // Parent is now visible: only a child hidden by an override becomes visible
                    // again. A child hidden on its own stays hidden, and its subtree is not
                    // visited.
                    case VisibilityState.Visible:
                        if (vm.VisibilityState == VisibilityState.VisibilityOverridden)
                        {
                            newValue = VisibilityState.Visible;
                        }
                        else
                        {
                            return;
                        }
                        break;
                    // Parent is overridden: a visible child is overridden too; any other child is
                    // left alone and its subtree is not visited.
                    case VisibilityState.VisibilityOverridden:
                        if (vm.VisibilityState == VisibilityState.Visible)
                        {
                            newValue = VisibilityState.VisibilityOverridden;
                        }
                        else
                        {
                            return;
                        }
                        break;
                    // Parent is hidden: children that are visible, or hidden for child override,
                    // become overridden. Example: parent Hidden with child Visible gives the child
                    // VisibilityOverridden; a child already Hidden returns with no change.
                    case VisibilityState.Hidden:
                        if (vm.VisibilityState == VisibilityState.Visible ||
                            vm.VisibilityState == VisibilityState.HiddenForChildOverride)
                        {
                            newValue = VisibilityState.VisibilityOverridden;
                        }
                        else
                        {
                            return;
                        }
                        break;
                    // Parent is hidden for child override: only a visible child changes, and it
                    // becomes overridden.
                    case VisibilityState.HiddenForChildOverride:
                        if (vm.VisibilityState == VisibilityState.Visible)
                        {
                            newValue = VisibilityState.VisibilityOverridden;
                        }
                        else
                        {
                            return;
                        }
                        break;
                    // Any other parent state keeps the child's current state and still recurses
                    // below it.
                    default:
                        break;
                }
            }

            // Only the first old state is kept, so a toy reached twice still undoes to the state
            // it had before the command.
            if (!_previousValues.ContainsKey(toy))
                _previousValues[toy] = vm.VisibilityState;

            //an item may be moved under the assembly, for display, but if the assembly is hidden, we don't want to show the newly moved item
            if (topLevel)
            {
                // A toy being shown whose holder is neither the root nor visible gets the
                // overridden state instead. It stays hidden with its holder, and the Visible case
                // above restores it when the holder is shown by this command.
                if (vis == VisibilityState.Visible && toy as RootToy == null)
                {
                    Toy holderToy = toy.GetParent().GetToy();
                    if (holderToy as RootToy == null)
                    {
                        IToyViewModel holderVm = null;
                        if (holderToy.GetViewModel(Facade) != null || ToyViewModelFactory.ShouldWrapToy(holderToy))
                            holderVm = Facade.ViewModelManager.WaitForToyToBeWrapped(holderToy);
                        // A holder with no view model, or one that is monogramme-only, does not
                        // block the show.
                        if (holderVm != null && holderVm.VisibilityState != VisibilityState.MonogrammeOnly &&
                            holderVm.VisibilityState != VisibilityState.Visible)
                        {
                            newValue = VisibilityState.VisibilityOverridden;
                        }
                    }
                }
            }
            vm.VisibilityState = newValue;

            // The first call creates the tracker, and recursive calls share it.
            circularSafety = circularSafety ?? new RecursionSafety();
            // The state is already set before this check, so a toy reached again is updated but
            // its children are not walked again.
            if (circularSafety.HaveBeenHereBefore(toy))
                return;

            circularSafety.Push(toy);

            // Callouts and drawing items take the state, but their children are not walked; the
            // Pop keeps the path stack balanced.
            if (toy as CalloutToy != null)
            {
                circularSafety.Pop();
                return;
            }

            if (toy as DrawingItemBase != null)
            {
                circularSafety.Pop();
                return;
            }

            //a toy may be under multiple assemblies, set such that when an assembly gets set as visible, it's child
            //should be as well
            foreach (var holderCubby in toy.GetCubbiesWhoHoldMe())
            {
                foreach (var cub in (holderCubby.Data).Children)
                {
                    if (CubbyViewModel.ShouldWrapCubby(cub, (cub).GetToy()))
                    {
                        ICubbyViewModel cubVm = Facade.ViewModelManager.WaitForCubbyToBeWrapped(cub);
                        Toy cubToy = cub.GetToy();
                        if (cubToy != null && cubVm != null)
                        {
                            // A reference child whose first context node equals that of its toy's
                            // first holder is skipped, so this cubby does not change its state.
                            if (cubVm.IsReference)
                            {
                                var segmentContext = cub.GetFirstInstanceOfTypeInFirstPathToRoot<ContextNode>();
                                var hierarchyContext = cubToy.GetFirstHolderOfMe().GetFirstInstanceOfTypeInFirstPathToRoot<ContextNode>();
                                if (segmentContext == hierarchyContext)
                                    continue;
                            }

                            // Children receive this toy's new state as vis, so the switch above
                            // derives their state from it.
                            SetVisibilityState(cubToy, newValue, false, circularSafety);
                        }
                    }
                }
            }
            circularSafety.Pop();
        }
    }
}

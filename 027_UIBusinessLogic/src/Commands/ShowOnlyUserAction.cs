using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
    /// <summary>
    /// User action to display ONLY the toys for the selected items.
    /// This will take in toys selected in the data tree, find equivalent cubbies in the active playlist context,
    /// and walk up the data tree to find other toys to show and displays the selected toys.
    /// It will also hide the sibling toys met while walking up the data tree.
    /// </summary>
    public class ShowOnlyUserAction : UserAction
    {
        public static void AddUserActionsForContext(
            IFacade facade,
            List<IUserAction> actionList,
            List<ICubbyViewModel> cubVms,
            List<IToyViewModel> toyVms,
            List<Toy> ____)
        {
            // Unlike the fit action, one item whose visibility can be set is enough to offer it.
            if (toyVms.Any(SetVisibilityUserAction.CanSetVisibility) &&
                !cubVms.Any(cvm => cvm.IsDescendentOf(facade.ActivePlayList)))
            {
                actionList.Add(new ShowOnlyUserAction
                {
                    Facade = facade
                });
            }
        }

        protected override Task OnExecute() =>
            new ShowOnlyCommand(Facade, ContextCubbies.ToHashSet(), false).Run();

        protected override bool IsSupportedInSpcSampleContext => true;

        protected override bool IsSupportedInInspireViewer => true;

        public override int Priority => 220;

        public override string MenuTitle => CommandStrings.Show_Only;
    }

    /// <summary>
    /// User action to display ONLY the toys for the selected items.
    /// This will take in cubbies from the data tree, find equivalent cubbies in the playlist contexts,
    /// and walk up the data tree to find other toys to show and displays the selected toys.
    /// It will also hide the sibling toys met while walking up the data tree.
    /// </summary>
    public class ShowOnlyCommand : CommandBase
    {
        private SetVisibilityCommand _hideCmd;
        private SetVisibilityCommand _showCmd;

        public override Exception CanExecuteException => null;

        public HashSet<Cubby> Cubbies { get; set; }

        public bool ApplyToAllContexts { get; }

        public override string Description { get; set; } = CommandStrings.Show_Only;

        public ShowOnlyCommand(IFacade facade, HashSet<Cubby> cubbies, bool applyToAllContexts) : base(facade)
        {
            Cubbies = cubbies;
            ApplyToAllContexts = applyToAllContexts;
        }

        public override void Do(CancellationToken cancelToken = default)
        {
            // Maps each cubby to its counterpart in the current context first; a missing
            // counterpart stays in the set as null and is skipped below.
            Cubbies = Cubbies.Select(cub => Building.GetEquivalentCubbyForContext(cub)).ToHashSet();

            var childCubbies = new List<Cubby>();
            foreach (var cubby in Cubbies)
            {
                switch (cubby?.Data)
                {
                    case Node node:
                        // Node children are added so showing a node also shows its contents.
                        childCubbies.AddRange(node.GetChildCubbies());
                        break;

                    case CalloutToy calloutToy:
                        // A callout brings its leader child so the shown callout keeps its leader.
                        childCubbies.Add(calloutToy.GetPrescribedChild(PrescribedChild.Leader));
                        break;
                }
            }

            Cubbies.UnionWith(childCubbies);

            var toysToShow = new HashSet<Toy>();
            var toysToHide = new HashSet<Toy>();
            List<ContextNode> contextNodes;
            if (ApplyToAllContexts)
            {
                // The true flag is passed when gathering nodes; across contexts, items are shown
                // or hidden in each matching context.
                contextNodes = Facade.SPCManager.GetSPCNodes(true);
            }
            else
            {
                contextNodes = new List<ContextNode> { Facade.SPCManager.ActiveNode };
            }

            foreach (var context in contextNodes)
            {
                foreach (var cubby in Cubbies)
                {
                    var equivalentCubby = Building.GetEquivalentCubbyForContext(cubby, context);
                    // Cubbies with no counterpart in a context are skipped there.
                    if (equivalentCubby != null)
                    {
                        var currentCubVm = (CubbyViewModel)Facade.ViewModelManager.ViewModelForCubby(equivalentCubby);
                        WalkToDataRootAndDetermineWhoToHideAndWhoToShow(currentCubVm, ref toysToShow, ref toysToHide);
                    }
                }
            }

            // Anything both shown and hidden is shown, because a sibling of one chosen item may be
            // the ancestor of another.
            toysToHide.ExceptWith(toysToShow);

            // Command for hiding toys
            _hideCmd = new SetVisibilityCommand(Facade, toysToHide, VisibilityState.Hidden);
            // Hiding runs before showing, so the final state of shared items is visible.
            DoNestedCommand(_hideCmd, cancelToken);

            // Command for displaying toys
            _showCmd = new SetVisibilityCommand(Facade, toysToShow, VisibilityState.AlphaVisibleSelected);
            DoNestedCommand(_showCmd, cancelToken);
        }

        public override void Undo()
        {
            // Undo runs in reverse order of Do; Redo repeats Do's order.
            _showCmd.Undo();
            _hideCmd.Undo();
        }

        public override void Redo()
        {
            _hideCmd.Redo();
            _showCmd.Redo();
        }

        /// <summary>
        /// Walks up the data tree and determines the toys to show and the toys to hide
        /// </summary>
        /// <param name="currentCubVm">Cubby view model</param>
        /// <param name="toysToShow">Toys to show, the toy of the cubby and of each ancestor below the context node</param>
        /// <param name="toysToHide">Toys to hide, the direct children of each ancestor below the context node</param>
        private static void WalkToDataRootAndDetermineWhoToHideAndWhoToShow(
            CubbyViewModel currentCubVm,
            ref HashSet<Toy> toysToShow,
            ref HashSet<Toy> toysToHide)
        {
            // Stops at the first ancestor whose toy is a ContextNode; a chain with no such
            // ancestor reaches a null parent and throws.
            while (true)
            {
                var parentCubVm = (CubbyViewModel)currentCubVm.TreeNodeParent;
                var parentToy = parentCubVm.GetToy();
                if (parentToy is ContextNode)
                {
                    break;
                }

                var toyToShow = currentCubVm.GetToy();

                toysToShow.Add(toyToShow);
                // Every direct child of each ancestor goes to the hide set, including the path
                // itself, which the later ExceptWith then removes.
                toysToHide.UnionWith(parentToy.GetDirectChildToys());
                currentCubVm = parentCubVm;
            }
        }
    }
}

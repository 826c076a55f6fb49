/*
 * User action behind the Group menu item and Ctrl+G that puts the selected cubbies into a new
 * group and starts renaming it. It creates the group under a parent chosen from the selection
 * source and the inputs. It then waits on a worker task until the group's cubby has a view model
 * and expands the group into view in the tree or the play list. Finally it opens an inline rename
 * on the group. The static parent lookup uses the play list for play-list selections, otherwise
 * the UI context or data root, and switches to the inputs' shared parent when they all have one.
 */
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Commands.UserActions;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Framework.Interfaces;
using GARSALIA.Data.Metrology;
using UI.Interfaces.Prompting;
using UI.Interfaces.UI;
using GARSALIA.Core;

namespace UI.BusinessLogic.Commands.UserActions
{
    public class GroupUserAction : UserAction
    {
        public GroupUserAction(IFacade facade) : base(facade)
        {
        }

        public GroupUserAction(IFacade facade, SelectionSource source) : base(facade)
        {
            _source = source;
        }

        /// <inheritdoc />
        protected override bool CanExecute()
        {
            // Children of other selected cubbies are dropped first. Grouping is allowed only when
            // none of the remaining cubbies is locked or is a computable output that has a
            // computable attached.
            return MoveCopyCubbiesTrackerBase.RemoveChildrenWithParentsInList(ContextCubbies).All(c => !c.GetToy().Locked && !(c.GetToy() is ICanBeComputableOutput { MyComputable: { } }));
        }

        protected override async Task OnExecute()
        {
            var inputCubbies = ContextCubbies;

            // A source given to the constructor wins; otherwise, if any selected view model lies
            // inside the active play list, the source is the play list, else the list view.
            var source = _source ?? (
                ContextCubbyViewModels.Any(cvm => cvm.IsDescendentOf(Facade.ActivePlayList)) 
                    ? SelectionSource.PlayList 
                    : SelectionSource.ListView);
            
            //dont group a locked item
            if (inputCubbies.Any(c => c.GetToy().Locked))
                return;



            var createGroupAtCommonBranch = GetCreateGroupAtCommonBranchCommand(Facade, source, inputCubbies);

            await createGroupAtCommonBranch.Run();

            // A failed group command leaves LastException set, and there is then no new toy to
            // select or rename.
            if (createGroupAtCommonBranch.LastException != null)
                return;

            ICubbyViewModel newGroupCubbyViewModel = null;
            // The wait for the view model runs on a worker task, so this method awaits it instead
            // of blocking.
            await Task.Run(async () =>
            {
                newGroupCubbyViewModel =
                    Facade.ViewModelManager.WaitForCubbyToBeWrapped(createGroupAtCommonBranch.NewToy.GetFirstHolderOfMe());
            });
            
            IEditableName listView = null;

            if (source == SelectionSource.ListView)
            {
                if (Facade.TreeViewModel?.TreeView != null)
                {
                    await Facade.TreeViewModel.ExpandItemIntoView(newGroupCubbyViewModel, true);
                    listView = Facade.TreeViewModel.TreeView.ListView;
                }
            }
            else if (source == SelectionSource.PlayList)
            {
                if (Facade.PlayListViewModel != null)
                {
                    await Facade.PlayListViewModel.ExpandItemIntoView(newGroupCubbyViewModel, true);
                    listView = Facade.PlayListViewModel.PlayListView;
                }
            }

            // When the matching tree or play-list view is not open, no rename is started.
            if (listView is null)
                return;
            
            ((FolderToyViewModel)(newGroupCubbyViewModel.ToyViewModel)).SkipNextRenameUndo = true;
            // The rename targets the new group instead of the current selection, after the folder
            // view model has been flagged to skip the undo of that rename.
            new RenameToyUserAction(listView){OverrideSelection = newGroupCubbyViewModel.YieldList()}.Execute();
        }

        private static CreateGroupCommand GetCreateGroupAtCommonBranchCommand(IFacade facade, SelectionSource source, List<Cubby> inputs = null, int index = -1, string groupName = null)
        {
            var cubby = GetParentCubbyForNewGroup(facade, inputs, source, out var newIndex);
            if(newIndex != null)
                index = newIndex.Value;
            
            return new CreateGroupCommand(facade, cubby, inputs, index, groupName, source);
        }

        public static Cubby GetParentCubbyForNewGroup(IFacade facade, List<Cubby> inputs, SelectionSource source, out int? targetIndex)
        {
            targetIndex = null;
            //in play list just add a group to the end of play list
            Cubby targetParent;
            if (source == SelectionSource.PlayList)
            {
                targetParent = facade.ActivePlayList.Cubby;
            }
            //else its in the list view we want to either add a group in nearest common branch, or at end of list for no selection
            else
            {
                targetParent = facade.UIContext?.GetToy().GetFirstHolderOfMe() ?? facade.DataNode.Cubby; 
            }
            
            //if we have inputs in the same group we need to create the new group from common branch
            if (inputs != null && inputs.Any())
            {
                var common = inputs
                    .First().GetParent();
                
                // The inputs change the target only when all of them share the first input's
                // parent; two cubbies in one group put the new group there at the first input's
                // index, while inputs from different branches keep the default parent and index.
                if (inputs.All(c => c.Parent == common))
                {
                    // A toy parent resolves to its first holding cubby and a cubby parent is used
                    // directly; any other kind keeps the earlier targetParent, but the index is
                    // still taken from the first input.
                    switch (common)
                    {
                        case Toy asToy:
                            targetParent = asToy.GetFirstHolderOfMe();
                            break;
                        case Cubby asCubby:
                            targetParent = asCubby;
                            break;
                    }
                    
                    targetIndex = inputs.First().IndexInParent();
                }
            }

            return targetParent;
        }


        public override string MenuTitle => Strings.Group;
        public override string IconResource { get; } = "GroupIcon";
        public override string InputGestureText => "Ctrl+G";
        public override int Priority => 190;

        private SelectionSource? _source;
    }
}

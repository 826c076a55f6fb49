/*
 * Builds an undoable command that adds a named group node under a parent cubby and optionally
 * moves selected cubbies into it. CanExecuteException blocks locked inputs and selections from the
 * wrong tree, and Do checks it before changing anything. Do creates the node, records it for undo,
 * then runs a nested MoveCommand into it. If the move throws, the new node is removed again. The
 * static helpers let other commands reuse an existing group of the same name or create one through
 * a caller-supplied nested runner.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
    public class CreateGroupCommand : CommandWithToyResult<Node>
    {
        /// <summary>
        /// Which tree the selection came from; CanExecuteException uses it to reject inputs that
        /// belong to the other tree.
        /// </summary>
        private readonly SelectionSource _source;

        /// <summary>
        /// Null or empty Inputs count as valid, since the command then only creates an empty group.
        /// </summary>
        public override Exception? CanExecuteException
        {
            get
            {
                if (Inputs == null || !Inputs.Any())
                    return null;

                if (Inputs.Any(c => c.GetToy().Locked))
                    return new CommandFailureException(CommandStrings.CommandPreventedToyLocked);


                // With the building tree as source, any input under the active playlist is
                // rejected; with the playlist tree as source, any input under the data node is
                // rejected.
                if ((_source == SelectionSource.MetrologyBuildingTree && Inputs.Any(t => t.GetViewModel(Facade).IsDescendentOf(Facade.ActivePlayList)))
                    || (_source == SelectionSource.PlaylistTree && Inputs.Any(t => t.GetViewModel(Facade).IsDescendentOf(Facade.DataNode))))
                {
                    return new CommandFailureException(CommandStrings.CommandPreventedMixedSelectionPlayListTree);
                }

                return null;
            }
        }

        public CreateGroupCommand(IFacade facade, GARSALIA.Data.Framework.Thing parent, List<Cubby>? inputs = null, int index = -1, string? groupName = null, SelectionSource source = SelectionSource.MetrologyBuildingTree) : base(facade)
        {
            GroupName = groupName ?? CommandStrings.New_Folder;
            // A Cubby parent is used directly; any other Thing is mapped to the first cubby
            // holding its toy.
            ParentCubby = parent as Cubby ?? parent?.GetToy().GetFirstHolderOfMe();

            // Default to the data node when no parent was given.
            if (ParentCubby == null)
                ParentCubby = facade.Building.DataNode.GetToy().GetFirstHolderOfMe();

            Inputs = inputs;
            Index = index;
            _source = source;
        }

        public Cubby ParentCubby { get; }
        public string GroupName { get; set; }
        public List<Cubby>? Inputs { get; }
        public int Index { get; }


        public override void Do(CancellationToken cancelToken = default)
        {
            if (CanExecuteException != null)
                throw CanExecuteException;

            var groupCubby = Building.AddNode(ParentCubby, GroupName, Index);
            AddToUndo(groupCubby, cancelToken);

            // The move runs only when there are inputs, and it targets the group's Data, not the
            // cubby itself.
            if (Inputs?.Any() == true)
            {
                try
                {
                    DoNestedCommand(
                        new MoveCommand(Facade, Inputs, groupCubby.Data, false),
                        cancelToken);
                }
                catch // move command failed!
                {
                    // remove newly created CreateGroup cubby to keep the tree tidy.
                    Building.RemoveCubby(groupCubby);
                    // Rethrowing after the removal lets the caller see the move's original
                    // failure.
                    throw;
                }
            }

            RequestDirtSweep();
        }

        public override string Description
        {
            get => Strings.Group;
            set { }
        }


        /// <summary>
        /// Only direct children of type Node are searched, and the first exact, case-sensitive name
        /// match wins; groupNode is null when the method returns false.
        /// </summary>
        public static bool DoesGroupNodeAlreadyExist(Cubby parentCubby, string groupNodeName, out Node? groupNode)
        {
            groupNode = parentCubby.Data.GetDirectChildToys().OfType<Node>().FirstOrDefault(n => n.Name == groupNodeName);
            return groupNode != null;
        }


        /// <summary>
        /// Returns the existing group when one matches; otherwise it runs a CreateGroupCommand
        /// through doNestedCmd, so the creation lands in the caller's undo history, then expands
        /// the new cubby's view model.
        /// </summary>
        public static Node? GetOrCreateGroupNode(IFacade facade, Cubby parentCubby, string groupNodeName, Func<ICommandBase, CancellationToken, ICommandBase> doNestedCmd)
        {
            if (DoesGroupNodeAlreadyExist(parentCubby, groupNodeName, out var groupNode))
                return groupNode;

            var cmd = new CreateGroupCommand(facade, parentCubby, groupName: groupNodeName);
            doNestedCmd(cmd, CancellationToken.None);

            //automatically expand the node since we just created it.
            facade.ViewModelManager.WaitForCubbyToBeWrapped(cmd.FirstNewCubbyCreated!).IsExpanded = true;

            return cmd.NewToy;
        }
    }
}

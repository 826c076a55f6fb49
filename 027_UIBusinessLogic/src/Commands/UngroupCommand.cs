/*
 * Ungroups Node cubbies: each node's children move into the node's tree parent at the node's
 * position, and then the emptied nodes are deleted. Every move and the delete are kept as
 * sub-commands. Undo restores the deleted nodes and then undoes the moves in reverse. Redo reruns
 * the moves and then the delete. Locked toys, and toys that are computable outputs with a
 * computable set, block the command.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Framework.Interfaces;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.Localization;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Commands;

public class UngroupCommand : CommandBase
{
    /// <summary>
    /// Static, so a caller can check a selection before any command exists.
    /// </summary>
    public static bool CanExecute(IEnumerable<Toy> toys)
    {
        return InnerCanExecuteException(toys) == null;
    }

    private static Exception InnerCanExecuteException(IEnumerable<Toy> toys)
    {
        var toyList = toys.ToList();

        if (toyList.Any(t => t.Locked))
        {
            return new CommandFailureException(CommandStrings.CommandPreventedToyLocked);
        }

        // The property pattern matches only when MyComputable is non-null.
        if (toyList.Any(t => t is ICanBeComputableOutput { MyComputable: { } }))
        {
            return new Exception();
        }

        return null;
    }

    public override Exception CanExecuteException => InnerCanExecuteException(CubbiesToUngroup.Select(c => c.GetToy()));

    public List<Cubby> CubbiesToUngroup { get; set; }

    public override string Description { get; set; } = Strings.Ungroup;

    public UngroupCommand(IFacade facade, List<Cubby> cubbiesToUngroup) : base(facade)
    {
        CubbiesToUngroup = cubbiesToUngroup;
    }

    List<MoveCommand> _moveCommands;
    DeleteCommand _deleteCommand;

    public override void Do(CancellationToken cancelToken = default(CancellationToken))
    {
        // A null or empty list returns before validation, so it never throws.
        if (CubbiesToUngroup == null || !CubbiesToUngroup.Any()) return;

        if (CanExecuteException != null)
            throw CanExecuteException; // Validate input

        // Cubbies whose toy is not a Node are skipped without error.
        var cubs = CubbiesToUngroup.Where(c => c.GetToy() is Node).ToList();
        if (!cubs.Any())
            return;

        if (cubs.Any())
        {
            _moveCommands = [];

            foreach (var cub in cubs)
            {
                var myTreeNodeParent = cub.FirstTreeNodeParent();
                var myTreeNodeChildren = cub.Data.Children.ToList();
                // Captured before the move, so the children land at the index where the node
                // itself sits.
                var atIndex = myTreeNodeParent?.Data.Children.IndexOf(cub);

                // When there is no parent, atIndex is null and -1 is passed as the insert
                // position.
                var moveCommand = new MoveCommand(Facade, myTreeNodeChildren, myTreeNodeParent?.Data, false, atIndex ?? -1);
                moveCommand.Do(cancelToken);
                _moveCommands.Add(moveCommand);
            }

            // The delete runs after all moves, so the nodes it removes no longer hold the moved
            // children.
            _deleteCommand = new DeleteCommand(Facade, cubs);
            _deleteCommand.Do(cancelToken);
        }

        RequestDirtSweep();
    }

    public override void Undo()
    {
        if (_deleteCommand != null)
        {
            // The nodes are restored first so the moves have their original parents to return the
            // children to.
            _deleteCommand.Undo();
        }


        if (_moveCommands != null && _moveCommands.Any())
        {
            // Reverse changes the list in place; with moves A,B, Undo reorders to B,A and undoes B
            // then A, and the next Redo reverses back to A,B.
            _moveCommands.Reverse();
            foreach (var cmd in _moveCommands)
            {
                cmd.Undo();
            }
        }
    }

    public override void Redo()
    {
        if (_moveCommands != null && _moveCommands.Any())
        {
            _moveCommands.Reverse();
            foreach (var cmd in _moveCommands)
            {
                cmd.Redo();
            }
        }

        if (_deleteCommand != null)
        {
            _deleteCommand.Redo();
        }
    }
}

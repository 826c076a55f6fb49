/*
 * Shared base for move and copy commands. It holds the cubbies, the destination parent toy and the
 * insert index. When asked, it deletes all of the destination's existing children through nested
 * delete commands before the subclass acts. Undo and Redo replay those deletes.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using GARSALIA.Data.Framework;
using CommandBase = UI.BusinessLogic.Base.CommandBase;

namespace UI.BusinessLogic.Commands;

public abstract class MoveOrCopyCommandBase : CommandBase
{
    /// <summary>
    /// Holds at most one command, added only when clearing found children to delete.
    /// </summary>
    private readonly List<UI.Interfaces.Commands.Base.ICommandBase> _destinationDeleteCommands = new();

    protected MoveOrCopyCommandBase(UI.Interfaces.Data.IFacade facade,
        IEnumerable<Cubby> cubbiesToMoveOrCopy, GARSALIA.Data.Framework.Thing newParent, bool clearDestination = false, int index = -1)
        : base(facade)
    {
        // Copied to a list once, so later changes to the source sequence do not affect the
        // command.
        CubbiesToMoveOrCopy = cubbiesToMoveOrCopy.ToList();
        // A null parent defaults to the data node's toy.
        NewParentToy = newParent?.GetToy() ?? Building.DataNode.GetToy();
        // Passed on unchanged to the trackers; the constructors default it to -1.
        DestinationIndex = index;
        ClearDestination = clearDestination;
    }

    public List<Cubby> CubbiesToMoveOrCopy { get; }

    public Toy NewParentToy { get; set; }

    public int DestinationIndex { get; }

    public bool ClearDestination { get; }

    public override void Do(CancellationToken cancelToken = default)
    {
        if (ClearDestination)
        {
            // process destination deletion
            var cubbiesToDelete = NewParentToy.Children.ToList();
            // An empty destination adds no command, so Undo and Redo have nothing to replay.
            if (cubbiesToDelete.Any())
            {
                var deleteCmd = new DeleteCommand(Facade, cubbiesToDelete, DeletionMode.Default);
                DoNestedCommand(deleteCmd, cancelToken);
                _destinationDeleteCommands.Add(deleteCmd);
            }
        }
    }

    public override void Undo()
    {
        // The list is reversed in place, so each Undo or Redo flips its order. The two calls must
        // therefore alternate for Redo to run in the original order.
        _destinationDeleteCommands.Reverse();
        foreach (var cmd in _destinationDeleteCommands)
        {
            cmd.Undo();
        }
    }

    public override void Redo()
    {
        _destinationDeleteCommands.Reverse();
        foreach (var cmd in _destinationDeleteCommands)
        {
            cmd.Redo();
        }
    }

    /// <summary>
    /// A new read-only wrapper over the live list on every read, not a copy.
    /// </summary>
    public IReadOnlyCollection<Cubby> ToMoveOrCopy => new ReadOnlyCollection<Cubby>(CubbiesToMoveOrCopy);
}

/*
 * Moves cubbies under a new parent toy as an undoable command. Along the way it waits for pending
 * sweeps, queued building changes and refreshes, so the move sees a settled building. After the
 * move, the new parent's visibility state is applied again. A compute sweep then runs with this
 * command as its IRemoveFromBuilding, and any toys handed to RemoveToys during that sweep are
 * deleted through a nested delete command. Undo reverses these steps in the opposite order, and
 * Redo redoes the move and runs the sweep and cleanup again.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Framework.Interfaces;
using UI.BusinessLogic.Base;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands;

public class MoveCommand : MoveOrCopyCommandBase, IRemoveFromBuilding
{
    /// <summary>
    /// Replaced by each call to MoveAndFailIfNoSuccess; Undo uses the one from the latest move.
    /// </summary>
    private MoveCubbiesTracker _moveTracker;
    /// <summary>
    /// Stays null when the new parent has no view model, so Undo and Redo skip it.
    /// </summary>
    private ICommandBase _visibilityCmd;

    public override System.Exception CanExecuteException => null;

    /// <summary>
    /// Delete commands for toys removed during the sweep, kept so Undo can reverse them.
    /// </summary>
    private readonly List<ICommandBase> _computeDeleteCommands = new();

    public List<string> OriginalCubbyPaths { get; } = [];

    public override string Description { get; set; } = CommandStrings.MoveCommandDescription;

    /// <summary>
    /// Filled by RemoveToys and emptied once its delete command has run.
    /// </summary>
    private readonly List<Toy> _additionalDeletesAfterSweep = new();

    public MoveCommand(IFacade facade, IEnumerable<Cubby> cubbiesToMove, GARSALIA.Data.Framework.Thing newParent, bool clearDestination = false, int index = -1)
        : base(facade, cubbiesToMove, newParent, clearDestination, index)
    {
    }

    public override void Do(CancellationToken cancelToken = default)
    {
        Facade.DemandSweep();
        base.Do(cancelToken);

        Facade.WaitForBuildingChangeQueueToCatchUp();
        Facade.WaitForRefreshesToComplete();

        // Paths are read before the move, while the cubbies still sit at their original locations.
        OriginalCubbyPaths.AddRange(CubbiesToMoveOrCopy.Select(c => c.Data.GetPath()));
        MoveAndFailIfNoSuccess();

        Facade.WaitForBuildingChangeQueueToCatchUp();

        //If something is going to a visible place it needs to stop being hidden
        var viewModel = Facade.ViewModelManager.ViewModelForToy(NewParentToy);
        // Setting the parent's own visibility state again makes the moved items follow it, so they
        // stop being hidden.
        if (viewModel is not null)
        {
            _visibilityCmd = new SetVisibilityCommand(
                Facade,
                new HashSet<Toy>(new[] { NewParentToy }),
                viewModel.VisibilityState);
            DoNestedCommand(_visibilityCmd, cancelToken);
        }

        Facade.InstManager.OnContainerContentsChanged();
        // Passing this lets the sweep hand back toys to remove through RemoveToys.
        Building.ComputeEngine.DemandSweep(cancelToken, this);

        if (_additionalDeletesAfterSweep.Any())
        {
            var deleteCmd = new DeleteCommand(
                Facade,
                _additionalDeletesAfterSweep.SelectMany(t => t.WhoHoldsMe).ToList(),
                DeletionMode.DeleteAll)
            {
                DeleteSpawnedFromCompute = true
            };
            DoNestedCommand(deleteCmd, cancelToken);

            _computeDeleteCommands.Add(deleteCmd);
            _additionalDeletesAfterSweep.Clear();
        }

        Facade.WaitForBuildingChangeQueueToCatchUp();
    }

    public override void Undo()
    {
        Facade.WaitForBuildingChangeQueueToCatchUp();

        // Reversed in place so the most recent delete is undone first.
        _computeDeleteCommands.Reverse();
        foreach (var cmd in _computeDeleteCommands)
        {
            cmd.Undo();
        }

        // Compute deletions and visibility are undone before the move itself, the reverse of the
        // order in Do.
        _visibilityCmd?.Undo();

        OriginalCubbyPaths.Clear();

        Facade.WaitForRefreshesToComplete();

        _moveTracker.UndoMoveCubbies();

        Facade.WaitForBuildingChangeQueueToCatchUp();

        Facade.InstManager.OnContainerContentsChanged();

        // Runs last so any destination children the base deleted are restored after the moved
        // cubbies have gone back.
        base.Undo();

        Facade.DemandSweep();
        Facade.WaitForBuildingChangeQueueToCatchUp();
    }

    public override void Redo()
    {
        base.Redo();
        Facade.WaitForBuildingChangeQueueToCatchUp();

        Facade.WaitForRefreshesToComplete();

        OriginalCubbyPaths.AddRange(CubbiesToMoveOrCopy.Select(c => c.Data.GetPath()));
        MoveAndFailIfNoSuccess();

        Facade.WaitForBuildingChangeQueueToCatchUp();
        _visibilityCmd?.Redo();

        Facade.InstManager.OnContainerContentsChanged();

        // Cleared because Redo runs a fresh sweep and builds a new cleanup delete, rather than
        // redoing the old ones.
        _computeDeleteCommands.Clear();
        Building.ComputeEngine.DemandSweep(CancellationToken.None, this);

        if (_additionalDeletesAfterSweep.Any())
        {
            var deleteCmd = new DeleteCommand(
                Facade,
                _additionalDeletesAfterSweep.SelectMany(t => t.WhoHoldsMe).ToList(),
                DeletionMode.DeleteAll)
            {
                DeleteSpawnedFromCompute = true
            };
            DoNestedCommand(deleteCmd, CancellationToken.None);

            _computeDeleteCommands.Add(deleteCmd);
            _additionalDeletesAfterSweep.Clear();
        }

        Facade.WaitForBuildingChangeQueueToCatchUp();
    }

    /// <summary>
    /// Always builds a new tracker. Prescribed children are not allowed to move.
    /// </summary>
    private void MoveAndFailIfNoSuccess()
    {
        var options = new MoveCubbiesOptions
        {
            AllowPrescribedChildrenToMove = false
        };

        _moveTracker = new MoveCubbiesTracker(Building, CubbiesToMoveOrCopy, NewParentToy, DestinationIndex, options);
        _moveTracker.MoveCubbies();

        if (!_moveTracker.Success)
        {
            // The failure is recorded in LastResult and LastException, and a sweep is requested
            // before rethrowing.
            LastResult = false;
            LastException = _moveTracker.Exception;
            RequestDirtSweep();
            throw LastException;
        }

        // Blocks until the selection is cleared.
        Facade.SelectionManager.DeselectAll().Wait();
        Facade.InstManager.OnContainerContentsChanged();
    }

    /// <summary>
    /// Called during the sweep. The toys are only deleted once the sweep returns, in Do or Redo.
    /// </summary>
    public void RemoveToys(IEnumerable<Toy> toys)
    {
        _additionalDeletesAfterSweep.AddRange(toys);
    }
}

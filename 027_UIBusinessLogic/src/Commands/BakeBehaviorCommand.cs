/*
 * Switches a construction to a new behavior as an undoable command and adjusts its single input
 * projection plane and default name to match. Do refuses locked constructions. It deletes the
 * projection plane through a nested DeleteCommand when the new behavior can't keep it, and may
 * swap the requested behavior for a plain PointBehavior. It then applies the behavior, posts the
 * change and renames through a nested RenameToyCommand unless the user chose the name. Undo walks
 * these steps back in reverse, using the nested commands kept in fields.
 */
using System;
using System.Linq;
using System.Threading;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands;

/// <summary>
/// Changes a construction's behavior
/// </summary>
public class BakeBehaviorCommand(IFacade facade, Construction construction, ConstructionBehavior oldBehavior, ConstructionBehavior newBehavior)
    : CommandBase(facade)
{
    /// <summary>
    /// The setter discards its value, and the text follows _newBehavior, which Do may replace with
    /// a PointBehavior.
    /// </summary>
    public override string Description { get => string.Format(CommandStrings.Change_Feature_to__0_, _newBehavior.DescriptiveName); set { } }

    public override Exception? CanExecuteException
    {
        get
        {
            if (!_construction.Locked)
                return null;

            return new CommandFailureException(CommandStrings.CommandPreventedToyLocked);
        }
    }

    private readonly Construction _construction = construction;
    private DeleteCommand? _deleteExistingProjectionPlaneCmd;
    private readonly ConstructionBehavior _oldBehavior = oldBehavior;
    /// <summary>
    /// Not readonly because Do swaps it for a plain PointBehavior when the only measured input is a
    /// point.
    /// </summary>
    private ConstructionBehavior _newBehavior = newBehavior;

    /// <summary>
    /// Stays null unless Do renamed the construction, so Undo reverts a rename only if one
    /// happened.
    /// </summary>
    private RenameToyCommand? _renameCommand;

    public override void Do(CancellationToken cancelToken = default)
    {
        if (CanExecuteException != null)
            throw CanExecuteException;

        var projPlanePair = _construction.GetSingleInputPlane();

        // The plane is deleted when the new behavior doesn't implement ISingleInputPlanable, or
        // when it is a PointBehavior with SinglePointMeasurement set. For example, a single-point
        // PointBehavior always takes this branch.
        if(projPlanePair != null && !((_newBehavior is ISingleInputPlanable)  && _newBehavior is not PointBehavior { SinglePointMeasurement:true }))
        {
            // Delete the existing single axis projection plane since it is no longer valid.
            DeleteProjPlane(projPlanePair, cancelToken);
        }
        else if (projPlanePair != null)
        {
            // If the construction is being converted into a point construction and one of the points on the construction
            // is itself a proj plane, then convert the proj plane construction into a point construction too.
            var measuredToys = _construction.GetInputBucket().GetMeasuredToys();

            if (measuredToys.Count == 1 && measuredToys.First() is PointToy)
            {
                DeleteProjPlane(projPlanePair, cancelToken);
                _newBehavior = new PointBehavior();
            }
        }

        // If behavior is unknown don't set it
        if (_newBehavior is not UnknownBehavior)
            _construction.Behavior = _newBehavior;

        PostChangesToToy(_construction, true, true);

        var vm = Facade.ViewModelManager.ViewModelForToy(_construction);

        if (vm != null && !vm.NameChangedByUser)
        {
            // Runs only when a view model exists and its name wasn't set by the user, so user
            // names survive the change; the new name is the descriptive name followed by 1.
            _renameCommand = new RenameToyCommand(Facade, _construction, _newBehavior.DescriptiveName + "1", false, true, true);
            DoNestedCommand(_renameCommand, cancelToken);
        }
    }

    private void DeleteProjPlane(CubbyToyPair projPlanePair, CancellationToken cancelToken)
    {
        _deleteExistingProjectionPlaneCmd = new DeleteCommand(Facade, projPlanePair.cubby.Yield(), DeletionMode.Default);
        DoNestedCommand(_deleteExistingProjectionPlaneCmd, cancelToken);
    }

    public override void Undo()
    {
        // Reverses Do's order: the rename is undone first and the plane comes back last, after the
        // old behavior is restored and posted.
        _renameCommand?.Undo();
        _construction.Behavior = _oldBehavior;
        PostChangesToToy(_construction!, true, true);
        _deleteExistingProjectionPlaneCmd?.Undo();
    }
}

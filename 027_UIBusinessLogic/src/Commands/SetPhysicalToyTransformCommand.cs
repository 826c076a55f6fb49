/*
 * Moves physical toys to a target transform as an undoable command, and a second constructor
 * merges several such commands into one. Do gathers every reason the move cannot happen: no toys,
 * a computed or locked toy, a toy with direct contributors, or deltas that would break rigid
 * bodies in the building. Any failure disables undo, records the exception and throws it.
 * Otherwise it swaps each toy's transform with the stored one, marks the toys dirty in the compute
 * engine and requests a dirt sweep, and Undo and Redo repeat that swap.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands;

public class SetPhysicalToyTransformCommand : CommandBase
{
    private readonly Dictionary<PhysicalToy, NTransform> _otherTransforms;

    /// <summary>
    /// Merges the toys of all given commands but uses the first value of the first command's map
    /// for all of them. For example, commands moving A to T1 and B to T2 become one command moving
    /// A and B to T1. An empty list, or an empty first map, throws, and a toy appearing in two
    /// commands makes ToDictionary throw.
    /// </summary>
    [CoalescingCostructor]
    public SetPhysicalToyTransformCommand(List<SetPhysicalToyTransformCommand> cmds) : this(cmds[0].Facade
        , CombineToys(cmds.Select(cmd => cmd._otherTransforms))
        , cmds[0]._otherTransforms.First().Value)
    {
    }

    private static List<PhysicalToy> CombineToys(IEnumerable<Dictionary<PhysicalToy, NTransform>> dics)
    {
        var retList = new List<PhysicalToy>();
        foreach (var dic in dics)
        {
            // Duplicate toys are kept here, so the ToDictionary call in the main constructor
            // rejects them.
            retList.AddRange(dic.Keys);
        }
        return retList;
    }

    public SetPhysicalToyTransformCommand(IFacade facade, List<PhysicalToy> toysToTransform, NTransform newTransform) :
        base(facade)
    {
        _otherTransforms = toysToTransform.ToDictionary(t => t, _ => newTransform);
    }

    public override Exception CanExecuteException
    {
        get
        {
            // Checks run in order: empty first, then toy by toy with the computed check before the
            // locked check, and the first failure found is returned.
            if (!_otherTransforms.Any())
            {
                return new InvalidOperationException("Nothing to move.");
            }

            foreach (var transformPair in _otherTransforms)
            {
                var physicalToy = transformPair.Key;
                if (physicalToy.IsComputedOutput)
                {
                    return new InvalidOperationException("Computed toys cannot be moved.");
                }

                if (physicalToy.Locked)
                {
                    return new LockedToyMoved();
                }
            }

            return null;
        }
    }

    public override void Do(CancellationToken cancelToken = default)
    {
        // The check result is held instead of being thrown at once, so later checks can override
        // it and undo can be disabled before throwing.
        var movedException = CanExecuteException;

        // A toy with non-null direct contributors replaces any earlier exception with the
        // rigid-body message.
        if (_otherTransforms.Keys.Any(t => t.GetDirectContributors() != null))
        {
            movedException = new CommandFailureException(BuildingStrings.ObjectsHaveNotMovedAsARigidBody);
        }

        if (movedException == null)
        {
            var movedObjDeltaTransforms = new Dictionary<INTransform, NTransform>();
            var movedObjects = _otherTransforms.Keys.ToList();

            foreach (var transformPair in _otherTransforms)
            {
                var physicalToy = transformPair.Key;
                var newTransform = transformPair.Value;
                // Each delta runs from the toy's current scaling transform to its target one, and
                // the building uses these deltas to test rigid bodies.
                var scalingDelta =
                    NScalingTransform.GetDeltaFromAToB(physicalToy.Transform.ToScalingTransform(), newTransform.ToScalingTransform());
                movedObjDeltaTransforms.Add(physicalToy, scalingDelta);
            }

            if (Building.WillMovementBreakRigidBodies(movedObjDeltaTransforms, out var errorMessage))
            {
                movedException = new CommandFailureException(errorMessage);
            }

            // The refresh is requested even when the rigid-body test has just failed, before the
            // throw below.
            Facade.RequestRefresh(movedObjects.Select(Facade.ViewModelManager.ViewModelForToy));
        }

        if (movedException != null)
        {
            CanUndo = false;
            LastException = movedException;
            throw movedException;
        }

        SwapTransforms();
    }

    public override void Undo()
    {
        SwapTransforms();
    }

    public override void Redo()
    {
        SwapTransforms();
    }

    /// <summary>
    /// Unlike the other commands, the description is a plain settable property with no value
    /// assigned in this class.
    /// </summary>
    public override string Description { get; set; }

    private void SwapTransforms()
    {
        var movedObjects = _otherTransforms.Keys.ToList();

        foreach (var movedObject in movedObjects)
        {
            var curTransform = new NTransform(movedObject.Transform);
            // The toy's current transform becomes the value for the next swap, which is how Undo
            // returns it and Redo moves it again.
            var otherTransform = _otherTransforms[movedObject];
            _otherTransforms[movedObject] = curTransform;
            movedObject.Transform = otherTransform;
        }

        Building.ComputeEngine.MarkDirty(movedObjects, false);

        RequestDirtSweep();
    }
}

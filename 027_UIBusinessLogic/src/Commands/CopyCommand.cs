/*
 * Copies a set of cubbies under a new parent toy as one undoable command, built on the shared
 * move-or-copy base, which can first clear the destination. Do runs the base step, then has a
 * CopyCubbiesTracker copy the cubbies and throws the tracker's exception if the copy fails. Undo
 * and Redo wait for pending sweeps and building changes, then call the tracker. The tracker is
 * created in Do, so Undo, Redo and NewCubbies depend on Do having run first.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GARSALIA.Data.Framework;

namespace UI.BusinessLogic.Commands;

public class CopyCommand : MoveOrCopyCommandBase
{
    /// <summary>
    /// Created fresh by each copy attempt and kept for Undo, Redo and NewCubbies.
    /// </summary>
    private CopyCubbiesTracker _copyTracker;

    public override System.Exception CanExecuteException => null;

    /// <summary>
    /// intersectWithCloudSelection is only recorded: a copied cubby holds the same toy, so the copy
    /// is never narrowed to the cloud selection.
    /// </summary>
    public CopyCommand(UI.Interfaces.Data.IFacade facade, IEnumerable<Cubby> cubbiesToCopy, GARSALIA.Data.Framework.Thing newParent,
        bool clearDestination = false, int index = -1, bool intersectWithCloudSelection = false)
        : base(facade, cubbiesToCopy, newParent, clearDestination, index)
    {
        IntersectWithCloudSelection = intersectWithCloudSelection;
    }

    public bool IntersectWithCloudSelection { get; }

    /// <summary>
    /// Each toy is turned into its first holder cubby, so the copy works on those cubbies.
    /// </summary>
    public CopyCommand(UI.Interfaces.Data.IFacade facade, IEnumerable<Toy> toysToCopy, GARSALIA.Data.Framework.Thing newParent,
                bool clearDestination = false, int index = -1)
        : base(facade, toysToCopy.Select(t=>t.GetFirstHolderOfMe()).ToList(), newParent, clearDestination, index)
    {
    }

    public override void Do(CancellationToken cancelToken = default)
    {
        Facade.DemandSweep();
        // The base may first delete the destination's children, so the copy lands in an emptied
        // parent.
        base.Do(cancelToken);

        CopyAndFailIfNoSuccess();
        RequestDirtSweep();
    }

    public override void Undo()
    {
        Facade.DemandSweep(); // let all pending jobs finish
        Facade.WaitForBuildingChangeQueueToCatchUp();

        // Copies are removed before base.Undo restores any destination children the base deleted.
        _copyTracker.UndoCopyCubbies();

        base.Undo();

        Facade.InstManager.OnContainerContentsChanged();

        Facade.DemandSweep();
        Facade.WaitForBuildingChangeQueueToCatchUp();
    }

    public override void Redo()
    {
        base.Redo();
        // The base redoes the destination clearing first, matching the order used in Do.
        _copyTracker.RedoCopyCubbies();
        Facade.DemandSweep();
        Facade.WaitForBuildingChangeQueueToCatchUp();
    }

    private void CopyAndFailIfNoSuccess()
    {
        _copyTracker = new CopyCubbiesTracker(Building, CubbiesToMoveOrCopy, NewParentToy, DestinationIndex);

        _copyTracker.CopyCubbies();

        // On success the contents-changed notice is raised and no sweep is requested here, since
        // Do requests one afterwards.
        if (_copyTracker.Success)
        {
            Facade.InstManager.OnContainerContentsChanged();
            return;
        }

        RequestDirtSweep();
        // A dirt sweep is requested before throwing, so a failed copy still has its state swept.
        throw _copyTracker.Exception;
    }

    public override string Description
    {
        get => UI.Localization.Strings.Copy;
        set { } // do nothing

    }

    /// <summary>
    /// Null until Do has created the tracker.
    /// </summary>
    public HashSet<Cubby> NewCubbies => _copyTracker?.NewCubbies;
}

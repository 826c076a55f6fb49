/*
 * Removes boundary points that fall inside user-drawn selection volumes, as an undoable command.
 * The constructor adds one BeginSelectionOperation to the front of each toy's list of operations.
 * Do checks the licence and each toy through CanExecuteException, then passes the whole map to
 * Cloud.RemoveBoundariesByVolumes. That call returns the points removed from each cloud and
 * reports, per scan pass, the operations it appended. Undo uses those two records to put the
 * points back into each cloud's boundary set and to drop the appended operations, then clears both
 * records.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Cloud_Stuff;
using GARSALIA.Data.Metrology.Physical_Toys;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels.Dialogs;
using UI.Interfaces.Data;
using UI.Interfaces.Dialogs;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
    /// <summary>
    ///     Removing Boundary Points using user based selections.
    /// </summary>
    public class RemoveBoundariesCommand : CommandBase
    {
        /// <summary>
        /// Maps each toy to its ordered selection operations; after construction every list starts
        /// with the same BeginSelectionOperation instance.
        /// </summary>
        private readonly Dictionary<Toy, List<SelectionOperation>> _selectionOperations;

        /// <summary>
        ///     _deletedIndices - contains boundary points that were removed in situations where the selections are on Clouds.
        /// </summary>
        private Dictionary<Cloud, List<NVector3>> _deletedIndices;

        /// <summary>
        ///     _operationsAdded - contains selections used to remove points that were added to active scanpasses of clouds.
        /// </summary>
        private Dictionary<ScanPassToy, List<SelectionOperation>> _operationsAdded;

        public override System.Exception CanExecuteException
        {
            get
            {
                // The licence check comes first, so no toy is inspected while cloud operations are
                // blocked.
                if (ProviderStubHub.Entitlement.IsBlockingCloudOperations)
                {
                    return new CommandFailureException(
                        BuildingStrings.License_does_not_include_cloud_operations);
                }

                // The first toy that fails decides the error: a cloud asks whether its boundaries
                // can be deleted in this building, and any other toy fails only when it is locked.
                foreach (var (toy, _) in _selectionOperations)
                {
                    if (toy is Cloud cloud)
                    {
                        if (!cloud.CanBoundariesBeDeleted(Building, out var loc))
                        {
                            return new CommandFailureException(loc.Translate());
                        }
                    }
                    else if (toy.Locked)
                    {
                        return new CommandFailureException(GARSALIA.Data.Metrology.Strings.CantDeleteObjectLocked.Translate());
                    }
                }

                return null;
            }
        }

        public sealed override string Description { get; set; } = CommandStrings.RemoveBoundaries;

        /// <summary>
        ///     <param name="facade">Facade - inherit functionality</param>
        ///     <param name="selectionOperations">Dictionary of selections mapped to toys</param>
        /// </summary>
        public RemoveBoundariesCommand(IFacade facade,
            Dictionary<Toy, List<SelectionOperation>> selectionOperations) :
            base(facade)
        {
            // Insert 'BeginSelectionOperation' at the *front* of each selection
            var beginSelectionOperation = new BeginSelectionOperation(true);
            // The caller's own lists are changed here, so the caller's dictionary holds the begin
            // operation afterwards too.
            foreach (var kvp in selectionOperations)
            {
                // kvp.Value list is passed by reference!
                kvp.Value.Insert(0, beginSelectionOperation);
            }

            _selectionOperations = selectionOperations;
        }

        public override IProgressDialogBehavior ProgressDialogBehavior =>
            base.ProgressDialogBehavior.ShowsDialogImmediately();

        public override void Do(CancellationToken cancelToken = default)
        {
            // The check runs again at run time and throws, so nothing is removed if the conditions
            // changed after the command was enabled.
            if (CanExecuteException is { } exception)
            {
                throw exception;
            }

            // occurs when previews selections were empty
            if (_selectionOperations.Count == 0)
            {
                // With no selections nothing changes, so there is nothing to undo.
                CanUndo = false;
                return;
            }

            // Both results are stored only here, and Undo depends on them.
            _deletedIndices =
                Cloud.RemoveBoundariesByVolumes(Building, _selectionOperations, out _operationsAdded);
            Facade.RequestSweep(cancelToken);
        }

        /// <summary>
        ///     Undo
        /// </summary>
        public override void Undo()
        {
            if (_deletedIndices is not null)
            {
                foreach (var (cloud, points) in _deletedIndices)
                {
                    // Points, not indices, are kept, so they are turned back into the cloud's
                    // current indices and joined into the live boundary set; a set union ignores
                    // indices that are already present.
                    var indices = cloud.GetIndicesFromPoints(points);
                    cloud.GetAllBoundaryIndicesAsReference().UnionWith(indices);
                    Building.ComputeEngine.MarkDirty(cloud, false);
                }

                // Clearing the record makes a second Undo restore nothing twice.
                _deletedIndices = null;
            }

            if (_operationsAdded is not null)
            {
                foreach (var (pass, operations) in _operationsAdded)
                {
                    // Removes only the last operations.Count operations, so the operations that Do
                    // appended must still be the newest ones on the pass.
                    pass.RemoveSelectionOperations(operations.Count); // remove latest operations!;
                    Building.ComputeEngine.MarkDirty(pass, false);
                }

                _operationsAdded = null;
            }

            // One sweep follows after every cloud and pass has been marked dirty.
            RequestDirtSweep();
        }
    }
}

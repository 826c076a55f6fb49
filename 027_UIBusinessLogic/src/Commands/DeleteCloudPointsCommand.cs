/*
 * Deletes the cloud points that fall inside given selection volumes, and can undo that deletion.
 * The constructor puts a begin operation in front of each toy's selection operations, and
 * CanExecuteException checks the license and each toy. Do clears the component selection and calls
 * Cloud.RemoveCloudPointsByVolumes, which removes the points and reports the clouds to delete
 * whole and the selection operations it added to scan passes. Those clouds are deleted through a
 * nested DeleteCommand. Undo reverses these steps in the opposite order using the state that Do
 * stored.
 */
#nullable enable

namespace UI.BusinessLogic.Commands
{
    using GARSALIA.Core.Octrees;

    using GARSALIA.Data.Framework;
    using GARSALIA.Data.Metrology.Cloud_Stuff;
    using GARSALIA.Data.Metrology.Physical_Toys;

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;

    using UI.Interfaces.Data;
    using UI.BusinessLogic.Base;
    using UI.Interfaces.Dialogs;
    using UI.BusinessLogic.ViewModels.Dialogs;
    using UI.Localization;

    using GARSALIA.Data.Metrology;

    public class DeleteCloudPointsCommand : CommandBase
    {
        /// <summary>
        /// Per toy, the ordered selection operations whose volumes mark the points to remove.
        /// </summary>
        private readonly Dictionary<Toy, List<SelectionOperation>> _selectionOperations;

        // Used for undo
        private List<CloudDeletionInfo>? _deletionInfos;
        /// <summary>
        /// Set only when Do deleted whole clouds; Undo undoes it first and then clears it.
        /// </summary>
        private DeleteCommand? _deleteCommand ;
        /// <summary>
        /// Scan passes that received selection operations during Do, each with the operations
        /// added; Undo removes that many from each scan pass.
        /// </summary>
        private Dictionary<ScanPassToy, List<SelectionOperation>>? _operationsAdded;
        
        public DeleteCloudPointsCommand(IFacade facade, Dictionary<Toy, List<SelectionOperation>> selectionOperations) : base(facade)
        {
            // The same BeginSelectionOperation instance is inserted at the front of every list,
            // and the caller's lists are changed in place.
            var beginOp = new BeginSelectionOperation(false);

            // Prepend the deletion selection to every selectionOps.As a result, everything that was previously selected 
            // will stay selected, and anything within the given selectionOps will get deleted
            foreach (var kv in selectionOperations)
            {
                kv.Value.Insert(0, beginOp);
            }

            _selectionOperations = selectionOperations;
        }

        public override Exception? CanExecuteException
        {
            get
            {
                if (ProviderStubHub.Entitlement.IsBlockingCloudOperations)
                {
                    return new CommandFailureException(BuildingStrings.License_does_not_include_cloud_operations);
                }

                // Returns the first failure found: a cloud whose points can't be deleted yields
                // its translated error, and any other toy that is locked yields the locked
                // message. Clouds skip the lock check, and unlocked toys that are not clouds pass.
                foreach (var (toy, _) in _selectionOperations)
                {
                    if (toy is Cloud cld)
                    {
                        if (cld.CanPointsBeDeleted(Building, out var error)) continue;
                        return new CommandFailureException(error.Translate());
                    }
                    if (toy.Locked)
                        return new CommandFailureException(GARSALIA.Data.Metrology.Strings.CantDeleteObjectLocked.Translate());
                }

                return null;
            }
        }

        public override sealed string? Description { get; set; } = CommandStrings.Remove_Cloud_Points_;

        public override IProgressDialogBehavior ProgressDialogBehavior => base.ProgressDialogBehavior.ShowsDialogImmediately();

        public override void Do(CancellationToken cancelToken = default)
        {
            if (CanExecuteException != null) throw CanExecuteException;
            // With no toys there is nothing to remove, so the command is marked as not undoable.
            if (_selectionOperations.Count == 0)
            {
                CanUndo = false;
                return; // No changes
            }

            // Clear the selection manager since we're about to delete something
            Facade.SelectionManager.ClearComponentSelection();

            _deletionInfos = Cloud.RemoveCloudPointsByVolumes(Building, _selectionOperations, out var cloudsToDelete, out _operationsAdded);
            if (cloudsToDelete != null)
            {
                // Clouds that must go entirely are deleted through their first holders, so a
                // single DeleteCommand removes them all and can undo them together.
                _deleteCommand = new DeleteCommand(Facade, cloudsToDelete.Select(cld => cld.GetFirstHolderOfMe()), DeletionMode.Default);
                DoNestedCommand(_deleteCommand, cancelToken);
            }
            
            Facade.DemandSweep(cancelToken);
        }

        public override void Undo()
        {
            if (_deleteCommand != null)
            {
                _deleteCommand.Undo();
                _deleteCommand = null;
            }
            
            // Clears references to any deleted points
            Facade.SelectionManager.ClearComponentSelection();
            if (_deletionInfos != null)
            {
                foreach (var info in _deletionInfos)
                {
                    Cloud cld = info.Cloud;
                    CloudData oldCloudData = info.CloudData;
                    // A new CloudData is built from the saved points, directions, errors,
                    // boundaries, intensities and qualities, and added back into the cloud.
                    var cd = new CloudData(oldCloudData.Points, oldCloudData.Directions, oldCloudData.Errors, oldCloudData.Boundaries, oldCloudData.Intensities, oldCloudData.Qualities);
                    cld.AddDataInCloud(cd);
                    // Mark the toyCloud dirty after adding, because the calc engine might have processed it in the middle of deleting it
                    Building.ComputeEngine.MarkDirty(cld);
                }
                // Each stored field is cleared after use, so a second Undo restores nothing twice.
                _deletionInfos = null;
            }

            // Remove add Selection Ops, where added
            if (_operationsAdded != null)
            {
                foreach (var (scanPassToy, operations) in _operationsAdded)
                {
                    // Only the count is passed: RemoveSelectionOperations is given the number of
                    // operations that Do added to that scan pass.
                    scanPassToy.RemoveSelectionOperations(operations.Count);
                    Building.ComputeEngine.MarkDirty(scanPassToy); // Mark again dirty, points changed in the scanPassToy;
                }
                _operationsAdded = null;
            }

            RequestDirtSweep();
        }
    }
}

/*
 * Deletes a set of cubbies from the building as an undoable command, and serves as the
 * IRemoveFromBuilding hook for removing toys. Do and Redo share DoDelete, which does four things
 * in order: it builds deletion settings from the mode and flags, asks the building which items may
 * actually go, and records the blocked reasons in a DeletionFilterInfo. It then prepares the
 * affected view models, drops them from the selection, and performs the deletion through the
 * shared DeletionTracker. Undo replays these steps backwards through the same tracker and
 * view-model helper, so Do must have run first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Logging;
using UI.BusinessLogic.Base;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Interfaces.Reports;
using UI.Localization;
using GARSALIA.Data.Framework.Interfaces;

namespace UI.BusinessLogic.Commands
{
    /// <summary>
    /// The tracker and view-model helper are kept in fields between Do and Undo, so one instance
    /// owns one deletion.
    /// </summary>
    public class DeleteCommand : CommandBase, IRemoveFromBuilding
    {
        private static readonly ILogIt logger = LogItFactory.Instance.GetLogger(nameof(DeleteCommand));

        private PrepareViewModelsForDeletion _prepareViewModelsForDeletion;

        public override Exception CanExecuteException => null;

        public bool SwapMeasuredToNonMeasured { get; set; }

        public bool AllowLockedItemsToBeDeleted { get; set; }
        public DeletionMode DeletionMode { get; }

        public List<string> CubbyPathsToDelete { get; } = new List<string>();
        /// <summary>
        /// Holds the requested cubbies, which can include ones the building later refuses to
        /// delete; the removed sets below hold only what actually went.
        /// </summary>
        public HashSet<Cubby> CubbiesToDelete { get; private set; }

        private DeletionTracker _deletionTracker;

        private readonly HashSet<Toy> _removedToys = new HashSet<Toy>();
        private readonly HashSet<Cubby> _removedCubbies = new HashSet<Cubby>();

        /// <summary>
        /// Set on the nested command created by RemoveToys; it skips every sweep and queue wait in
        /// DoDelete and Undo.
        /// </summary>
        public bool DeleteSpawnedFromCompute { get; set; } = false;

        /// <summary>
        /// Cleared when a first run finds nothing to delete, which makes the command non-undoable
        /// and turns Undo into a no-op.
        /// </summary>
        private bool _canUndo = true;

        protected override bool Undoable => _canUndo;

        /// <summary>
        /// Nulls in toDelete are dropped and duplicates collapse in the HashSet, so an input of {a,
        /// null, a} yields one cubby; a null sequence itself throws.
        /// </summary>
        public DeleteCommand(IFacade facade, IEnumerable<Cubby> toDelete, DeletionMode deletionMode = DeletionMode.Default) : base(facade)
        {
            DeletionMode = deletionMode;
            if (toDelete == null)
            {
                throw new ArgumentNullException();
            }

            CubbiesToDelete = new HashSet<Cubby>(toDelete.Where(c => c != null));
        }

        public override void Do(CancellationToken cancelToken = default)
        {
            DoDelete(false, cancelToken);
        }

        public override void Undo()
        {
            // Covers the case where DoDelete bailed out early and no tracker or view-model helper
            // was created.
            if (!_canUndo) return;

            if (!DeleteSpawnedFromCompute)
            {
                this.Facade.DemandSweep();
                this.Facade.WaitForBuildingChangeQueueToCatchUp();
            }

            // Nested commands are undone before the building deletion is reversed, which is the
            // reverse of how they were added after it. The list is then emptied so a later Redo
            // starts with no stale entries.
            new NestedCommandsUndoRedoHelper(_nestedCommands, RequestDirtSweep).Undo();
            _nestedCommands.Clear();
            this.Facade.Building.UndoDeletion(_deletionTracker);
            this.Facade.WaitForBuildingChangeQueueToCatchUp();
            // Restores the view models only after the building has its items back and the change
            // queue has drained.
            _prepareViewModelsForDeletion.Undo();
            this.Facade.InstManager.OnContainerContentsChanged();

            if (!DeleteSpawnedFromCompute)
            {
                this.Facade.InstManager.PrimaryHudModel?.MeasurementController.OnProbeUpdate();

                this.Facade.DemandSweep();
                this.Facade.WaitForBuildingChangeQueueToCatchUp();
            }
        }

        public override void Redo()
        {
            DoDelete(true, CancellationToken.None);
        }

        private void ToastDeletionInfo(DeletionFilterInfo info)
        {
            // Only publishes a warning toast when at least one blocked flag is set; a fully
            // allowed deletion shows nothing.
            if (info.WasAnythingBlocked)
            {
                var msg = new ViewModels.Toasts.ShowToastPayload(CommandStrings.SomeItemsCouldNotBeDeleted,
                    info.ToString(), ToastSeverity.Warning);
                ViewModels.Base.GarsaliaLightVmBase.Aggregator.GetEvent<ShowToastEvent>().Publish(msg);
            }
        }

        private void DoDelete(bool redoing, CancellationToken cancelToken)
        {
            // Lets pending sweeps, building changes, refreshes and graphics work finish, so the
            // filter sees a settled building.
            if (!DeleteSpawnedFromCompute)
            {
                this.Facade.DemandSweep();
                this.Facade.WaitForBuildingChangeQueueToCatchUp();
                this.Facade.WaitForRefreshesToComplete();
                this.Facade.GraphicsPaneMgr.WaitForQueueToCatchUp();
            }

            var deletionSettings = GetDeletionSettingsForMode(DeletionMode);
            // The mode gives the holder rules, and the two properties then override the
            // measured-item handling and the locked-toy handling on top of them.
            deletionSettings.measDeletionMode =
                SwapMeasuredToNonMeasured
                    ? DeletionTrackerMetrologyBuildingSettings.MeasurementDeletionMode.SwitchToNonMeasured
                    : DeletionTrackerMetrologyBuildingSettings.MeasurementDeletionMode.Nothing;
            deletionSettings.forceDeletionOfLockedToys = AllowLockedItemsToBeDeleted;

            _deletionTracker = FilterCubbiesForDelete(deletionSettings, out var info);

            // On redo the earlier run already proved there was work, so the check and its toast
            // are skipped.
            if (!redoing)
            {
                //Anything to do?
                if (!CubbiesToDelete.Any() || !_deletionTracker.IsAnythingToBeDeleted())
                {
                    _canUndo = false;                    
                    ToastDeletionInfo(info);
                    return;
                }    
            }

            // Receives the full requested set, not just the cubbies that passed the filter.
            ViewModels.Base.GarsaliaLightVmBase.Injector.GetInstance<IDrawingManager>()?.CubbiesWillBeDeleted(CubbiesToDelete);

            _removedToys.Clear();
            _removedCubbies.Clear();

            var st = Stopwatch.StartNew();
            // Each tracker entry is sorted by its kind. A deleted toy and the original toy of a
            // swapped entry both count as removed toys, a deleted cubby counts as a removed cubby,
            // and any other kind is skipped.
            foreach (var item in _deletionTracker.deletedItems)
            {
                if(!(item is DeletedToyInfo deletedToy))
                {
                    if (!(item is DeletedCubbyInfo deletedCubby))
                    {
                        if (!(item is SwappedToyInfo swappedToy))
                        {
                            continue;
                        }
                        else
                        {
                            _removedToys.Add(swappedToy.originalToy);
                            continue;
                        }
                    }
                    else
                    {
                        _removedCubbies.Add(deletedCubby.removedCubby);
                        continue;
                    }
                }
                else
                {
                    _removedToys.Add(deletedToy.removedToy);
                    continue;
                }
            }
            logger.Debug($"Took {st.ElapsedMilliseconds} ms to organize the deletion data");

            _removedCubbies.ForEach(c => CubbyPathsToDelete.Add(c.GetPath()));

            // Cubbies or toys with no view model are dropped here, so the view-model helper only
            // gets items that have one.
            var cubbyVms = _removedCubbies.Select(cub => Facade.ViewModelManager.ViewModelForCubby(cub)).Where(vm => vm != null).ToHashSet();
            var toyVms = _removedToys.Select(t => Facade.ViewModelManager.ViewModelForToy(t)).Where(vm => vm != null).ToHashSet();

            _prepareViewModelsForDeletion = new PrepareViewModelsForDeletion(Facade, cubbyVms.Select(vm => vm.Cubby).ToHashSet(), toyVms.Select(vm => vm.GetToy()).ToHashSet())
            {
                BlockSweeps = true
            };
            // The view models are prepared before the building deletion so they are not left
            // pointing at items that are gone. BlockSweeps stops the helper from sweeping in the
            // middle of the command.
            _prepareViewModelsForDeletion.Do(cancelToken);

            var listOfCubbyVmsToBeDeleted = new List<ICubbyViewModel>(cubbyVms);
            // Blocks until the selection update completes, so the selection no longer holds the
            // doomed cubbies when PerformDeletion runs.
            Facade.SelectionManager.RemoveFromSelection(listOfCubbyVmsToBeDeleted, SelectionSource.Program).Wait();

            Facade.Building.PerformDeletion(_deletionTracker);

            this.Facade.InstManager.OnContainerContentsChanged();

            // A redo does not repeat the toast shown on the first run.
            if (!redoing)
            {
                ToastDeletionInfo(info);
            }

            if (!DeleteSpawnedFromCompute)
            {
                Building.ComputeEngine.DemandSweep(cancelToken, this);
                this.Facade.WaitForBuildingChangeQueueToCatchUp();
            }
        }

        /// <summary>
        /// One flag per reason a requested item was kept. ToString lists a localized line for each
        /// set flag, e.g. BlockedMasterInput and BlockedLockedToy give two lines, and Trim removes
        /// the trailing newline.
        /// </summary>
        public class DeletionFilterInfo
        {
            public bool BlockedMasterWorldFrame;
            public bool BlockedMasterOutput;
            public bool BlockedAnnotationContentRegion;
            public bool BlockedMasterInput;
            public bool BlockedComputedFeatureInput;
            public bool BlockedLockedToy;

            public bool WasAnythingBlocked => BlockedMasterWorldFrame || BlockedMasterOutput ||
                                              BlockedAnnotationContentRegion || BlockedMasterInput ||
                                              BlockedComputedFeatureInput || BlockedLockedToy;

            public override string ToString()
            {
                var res = new StringBuilder();

                if (BlockedMasterWorldFrame)
                {
                    res.AppendLine(CommandStrings.The_World_Frame_cannot_be_deleted_);
                }

                if (BlockedMasterInput)
                {
                    res.AppendLine(CommandStrings.Input_buckets_cannot_be_deleted_);
                }

                if (BlockedAnnotationContentRegion)
                {
                    res.AppendLine(CommandStrings.Content_regions_on_reports_cannot_be_deleted);
                }

                if (BlockedMasterOutput)
                {
                    res.AppendLine(CommandStrings.Outputs_cannot_be_deleted);
                }

                if (BlockedComputedFeatureInput)
                {
                    res.AppendLine(CommandStrings.InputsToComputedFeaturesCannotBeDeleted);
                }

                if (BlockedLockedToy)
                {
                    res.AppendLine(CommandStrings.Locked_objects_cannot_be_deleted_);
                }

                return res.ToString().Trim();
            }
        }

        /// <summary>
        /// Maps the building's blocked results onto the flags. ForbiddenDeleteOfIComputableOutput
        /// sets BlockedMasterInput, ComputableComputedOutput sets BlockedMasterOutput, and the
        /// world-frame flag comes from the blocked cubby's toy type rather than its result code.
        /// The tracker itself is returned unchanged.
        /// </summary>
        private DeletionTracker FilterCubbiesForDelete(DeletionTrackerSettings deletionSettings, out DeletionFilterInfo info)
        {
            info = new DeletionFilterInfo();

            var res = Building.PrepareToDelete(deletionSettings, CubbiesToDelete);

            if (res.deletionBlockedResults.Any(t => t.Result == DeleteQueryResultType.ForbiddenDeleteOfIComputableOutput))
            {
                info.BlockedMasterInput = true;
            }

            if (res.deletionBlockedResults.Any(t => t.Result == DeleteQueryResultType.ForbiddenDeleteOfAnnotationInputRegion))
            {
                info.BlockedAnnotationContentRegion = true;
            }

            if (res.deletionBlockedResults.Any(t => t.Result == DeleteQueryResultType.ComputedFeatureInput))
            {
                info.BlockedComputedFeatureInput = true;
            }

            if (res.deletionBlockedResults.Any(t => t.Result == DeleteQueryResultType.ComputableComputedOutput))
            {
                info.BlockedMasterOutput = true;
            }

            if (res.deletionBlockedResults.Any(t => t.Cubby.GetToy() is WorldFrameToy))
            {
                info.BlockedMasterWorldFrame = true;
            }

            if (res.deletionBlockedResults.Any(t => t.Result == DeleteQueryResultType.ForbiddenDeleteOfLockedToy))
            {
                info.BlockedLockedToy = true;
            }

            return res;
        }

        /// <summary>
        /// Only the holder and computable-output rules vary. For example, Default deletes all
        /// holders when the first cubby goes but not when any other does, DeleteAll deletes them in
        /// both cases and also unblocks computable outputs in the input list, and DeleteInstance
        /// deletes them in neither.
        /// </summary>
        public static DeletionTrackerMetrologyBuildingSettings GetDeletionSettingsForMode(DeletionMode mode)
        {
            var res = new DeletionTrackerMetrologyBuildingSettings();
            switch (mode)
            {
                case DeletionMode.DeleteInstance:
                    res.deleteAllHoldersIfFirstCubbyRemoved = false;
                    res.deleteAllHoldersIfAnyCubbyRemoved = false;
                    res.deleteAllHoldersOfIComputableOutput = true;
                    break;
                case DeletionMode.DeleteAll:
                    res.deleteAllHoldersIfFirstCubbyRemoved = true;
                    res.deleteAllHoldersIfAnyCubbyRemoved = true;
                    res.deleteAllHoldersOfIComputableOutput = true;
                    res.blockDeletionOfIComputableOutputsInInputList = false;
                    break;
                default:
                    res.deleteAllHoldersIfFirstCubbyRemoved = true;
                    res.deleteAllHoldersIfAnyCubbyRemoved = false;
                    res.deleteAllHoldersOfIComputableOutput = true;
                    break;
            }

            return res;
        }

        public sealed override string Description { get => Strings.Delete; set {} }
        public override string IconResource => "TrashCanIcon";

        /// <summary>
        /// Deletes every cubby that holds one of the toys, using DeleteAll mode. It runs as a
        /// nested command so the outer command's Undo reverses it, and it is flagged as spawned
        /// from compute so it does no sweeps of its own.
        /// </summary>
        public void RemoveToys(IEnumerable<Toy> toys)
        {
            DoNestedCommand<DeleteCommand>(new DeleteCommand(Facade, toys.SelectMany(t => t.WhoHoldsMe), DeletionMode.DeleteAll)
            {
                DeleteSpawnedFromCompute = true
            }, CancellationToken.None);
        }
    }
}

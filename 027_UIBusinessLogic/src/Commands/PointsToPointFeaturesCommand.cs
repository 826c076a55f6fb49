using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;
using Localizable = UI.Localization.Strings;
using System.Threading;
using UI.Settings.Base;
using UI.Settings;

namespace UI.BusinessLogic.Commands
{
    /// <summary>
    /// Creates a point feature from a point toy.  The point feature can be configured as an Input or a Nominal
    /// with this command.
    /// </summary>
    public class PointsToPointFeaturesCommand : CommandBase
    {
        //needed so that the measurement command hooks up properly
        //after an undo & redo operation
        private ICommandBase _addPlayMeasurementCmd;

        //Measurement command per converted point, keyed by the old point toy
        private readonly Dictionary<PointToy, ICommandBase> _addPlayMeasurementCmds =
            new Dictionary<PointToy, ICommandBase>();

        private readonly MetrologyBuilding.PointConversionMode _conversionMode;
        /// <summary>
        /// Executable only when no selected toy is locked; an empty list passes this check.
        /// </summary>
        public static bool CanExecute(IEnumerable<Cubby> cubs)
        {
            return InnerCanExecuteException(cubs) == null;
        }

        private static Exception InnerCanExecuteException(IEnumerable<Cubby> cubs)
        {
            //fails if any of the items is locked
            return cubs.Select(c => c.GetToy()).Any(t => t.Locked)
                ? new CommandFailureException(CommandStrings.CommandPreventedToyLocked)
                : null;
        }
        
        /// <summary>
        /// Recomputed on every read from the current lock state, so a lock set after construction
        /// still blocks Do.
        /// </summary>
        public override Exception CanExecuteException => InnerCanExecuteException(CubbiesHoldingPointsToBecomeFeatures);

        private List<Cubby> CubbiesHoldingPointsToBecomeFeatures { get; }

        /// <summary>
        /// Makes sure the DeletionTrackers attached to each replacement point are held so that they
        /// can be passed into the undo command during the final processing that occurs in the building.
        /// 
        /// The keys are points toys (after replacement).
        /// </summary>
        private readonly Dictionary<PointToy, DeletionTracker> _replacedPts =
            new Dictionary<PointToy, DeletionTracker>();

        /// <summary>
        /// Makes sure the DeletionTrackers attached to newly-restored point toys are held so that they
        /// can be passed into the redo command during the final processing that occurs in the building.
        /// 
        /// The keys are points toys (after replacement).
        /// </summary>
        private readonly Dictionary<PointToy, DeletionTracker> _replacedPtsUndo =
            new Dictionary<PointToy, DeletionTracker>();

        /// <summary>
        /// Keeps track of the newly created features.  To avoid collisions in the case where user is abusing undo/redo.
        /// </summary>
        private readonly Dictionary<PointToy, Construction> _replacedToys = new Dictionary<PointToy, Construction>();

        //Needed to rebuild the parent objects if the user selects Nominal and attaches callouts, then undoes, then redoes.
        private readonly Dictionary<CalloutToy, CalloutToy> _replacedCalloutParents = 
            new Dictionary<CalloutToy, CalloutToy>();

        public override string Description { get; set; } = CommandStrings.Convert_to_Point_Feature;

        public PointsToPointFeaturesCommand(IFacade facade, IEnumerable<Cubby> cubbiesHoldingPointsToBecomeFeatures, 
            MetrologyBuilding.PointConversionMode conversionMode) : base(facade)
        {
            // The selection is copied at construction so later selection changes do not alter what
            // Do, Undo and Redo act on.
            CubbiesHoldingPointsToBecomeFeatures = cubbiesHoldingPointsToBecomeFeatures.ToList();
            _conversionMode = conversionMode;
        }

        public override void Do(CancellationToken cancelToken = default)
        {
            // Do fails up front when any toy is locked, before any point is replaced.
            if (CanExecuteException != null) throw CanExecuteException;

            foreach (var cub in CubbiesHoldingPointsToBecomeFeatures)
            {
                //Save the point currently in place (toy and cubbythings aren't the same anymore)
                var oldToy = (PointToy) cub.GetToy();
                var newCons = Building.ReplacePointToyWithFeature(oldToy, _conversionMode, out var deletionTracker);
                // Add throws if the same point appears twice in the selection, so duplicate
                // cubbies make Do fail partway.
                _replacedToys.Add(oldToy, newCons);

                // Each created measurement command is also kept per converted point so Undo
                // can undo every one of them.
                _addPlayMeasurementCmd = new AddPlayMeasurementTargetCommand(Facade, newCons);
                _addPlayMeasurementCmds[oldToy] = _addPlayMeasurementCmd;
								_addPlayMeasurementCmd.Do(cancelToken);
                //User can create two points, and callouts holding them at the same time, then convert both points
                //to proper features, from which action there is no undo.   This fixed a crash in this case.
                Facade.WaitForBuildingChangeQueueToCatchUp();

                // Every callout holding the new feature is swapped for a fresh callout with the
                // same name, and the pair is stored so Undo and Redo can swap them back.
                foreach (var whoHoldsMe in newCons.GetWhoHoldsMe())
                    if (whoHoldsMe.GetParent().GetToy() is CalloutToy calloutToy)
                    {
                        var newCallout = new CalloutToy
                        {
                            //Force the name otherwise do and redo will rename them
                            Name = calloutToy.Name
                        };
                       
                        Building.ReplaceToyKeepingExistingHolders(calloutToy, newCallout, ToySwapChildrenAction.ReplaceChildrenInAllHolders, true);
                        _replacedCalloutParents.Add(newCallout, calloutToy);
                    }
                
                // The tracker from the replacement is kept per old point so Redo can perform that
                // same deletion again.
                _replacedPts.Add(oldToy, deletionTracker);
            }

            RequestDirtSweep();
            Facade.WaitForBuildingChangeQueueToCatchUp();

        }

        public override void Undo()
        {
            foreach (var ptToDeletionTracker in _replacedPts)
            {
                _addPlayMeasurementCmds[ptToDeletionTracker.Key].Undo();
                // Undo returns a new tracker that Redo needs in order to restore the feature; it
                // is stored under the same old point key.
                var undoDeletionTracker = Building.UndoReplacePointToyWithFeature(ptToDeletionTracker.Value);
                Facade.WaitForBuildingChangeQueueToCatchUp();

                _replacedPtsUndo[ptToDeletionTracker.Key] = undoDeletionTracker;

                //If nominal, need to rename to original name.
                if (_conversionMode == MetrologyBuilding.PointConversionMode.SetAsNominal)
                {
                    // The feature's current name is given back to the old point, since a nominal
                    // conversion may leave the two names different.
                    var originalname = _replacedToys[ptToDeletionTracker.Key].Name;
                    new RenameToyCommand(Facade, ptToDeletionTracker.Key, originalname, false).Do();
                }
                
            }

            RequestDirtSweep();
            Facade.WaitForBuildingChangeQueueToCatchUp();

            //We also need to reconnect the callouts to the old parents for the undo to work properly.
            if (_replacedCalloutParents.Any())
            {
                // Callouts are swapped back only after all points are restored and the change
                // queue has caught up.
                foreach (var keyValuePair in _replacedCalloutParents)
                {
                    Building.ReplaceToyKeepingExistingHolders(keyValuePair.Key, keyValuePair.Value, ToySwapChildrenAction.ReplaceChildrenInAllHolders, true);
                }

                RequestDirtSweep();
                Facade.WaitForBuildingChangeQueueToCatchUp();
            }
        }

        public override void Redo()
        {
            foreach (var ptToDeletionTracker in _replacedPts)
            {
                var toy = ptToDeletionTracker.Key;
                var deletionTracker = ptToDeletionTracker.Value;

                // Redo relies on Undo having run first; without a stored undo tracker it fails
                // rather than redoing only part of the work.
                if (! _replacedPtsUndo.TryGetValue(toy, out var newDeletionTracker))
                    throw new CommandFailureException(CommandStrings.Command_Failure);

                //Delete the offending point
                Building.PerformDeletion(deletionTracker);
                Facade.WaitForBuildingChangeQueueToCatchUp();

                //Restore the replacement point
                Building.UndoDeletion(newDeletionTracker);
                Facade.WaitForBuildingChangeQueueToCatchUp();

                var newcons = _replacedToys[toy];

                // A fresh measurement command is made per point because the earlier one was
                // undone; the field again keeps only the last one.
                _addPlayMeasurementCmd = new AddPlayMeasurementTargetCommand(Facade, newcons);
                _addPlayMeasurementCmds[toy] = _addPlayMeasurementCmd;
                _addPlayMeasurementCmd.Do();
            }

            RequestDirtSweep();
            Facade.WaitForBuildingChangeQueueToCatchUp();

            //We also need to reconnect the callouts to the conversion parent in this case
            if (_replacedCalloutParents.Any())
            {
                foreach (var keyValuePair in _replacedCalloutParents)
                {
                    // Key and value reverse roles compared with Undo, so the replacement callouts
                    // take the place of the originals again.
                    Building.ReplaceToyKeepingExistingHolders(keyValuePair.Value, keyValuePair.Key, ToySwapChildrenAction.ReplaceChildrenInAllHolders, true);
                }

                RequestDirtSweep();
                Facade.WaitForBuildingChangeQueueToCatchUp();
            }


        }

        
    }
}

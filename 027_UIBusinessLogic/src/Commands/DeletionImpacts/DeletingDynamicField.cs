/*
 * Works out which spreadsheet dynamic cells are bound to instances of toys being deleted, and
 * removes or restores them as one undoable command. The static AnyActiveDynamicFieldsToDelete
 * scans every spreadsheet toy under the building root and builds the command only when at least
 * one spreadsheet has such a cell. Do removes the collected cells from each spreadsheet view
 * model. Undo writes the saved entries back under their original keys. The dictionary captured at
 * creation is the only state Do and Undo share.
 */
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology.Spreadsheet;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UI.Interfaces.Data;
using UI.Interfaces.Spreadsheet;
using UI.BusinessLogic.ViewModels.Toys;
using UI.BusinessLogic.Base;

namespace UI.BusinessLogic.Commands.DeletionImpacts
{
    public class DeletingDynamicField : CommandBase
    {
        #region Fields
        /// <summary>
        /// Keyed by spreadsheet toy, then by cell context; keeps the original field objects so Undo
        /// can put back the exact values removed. Only spreadsheets with at least one matching cell
        /// are present.
        /// </summary>
        private readonly Dictionary<SpreadsheetToy, Dictionary<SpreadsheetCellContext, IDynamicDataFieldWithInstance>> _activeDynamicFieldsToRemove;
        #endregion

        #region Constructors
        /// <summary>
        /// Private, so instances come only from AnyActiveDynamicFieldsToDelete, which passes a
        /// non-empty dictionary.
        /// </summary>
        private DeletingDynamicField(IFacade facade, 
            Dictionary<SpreadsheetToy, Dictionary<SpreadsheetCellContext, IDynamicDataFieldWithInstance>> activeDynamicFieldsToRemove) : base(facade)
        {
            _activeDynamicFieldsToRemove = activeDynamicFieldsToRemove;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Get if any of the toys being deleted are being referenced by the mapped dynamic data fields
        /// </summary>
        public static bool AnyActiveDynamicFieldsToDelete(IFacade facade, 
            HashSet<Toy> toysToDelete, 
            out DeletingDynamicField deletingDynamicFieldImpact)
        {
            //Get list of toy instances that have dynamic fields that correspond to a toy
            var toyVms = new List<SpreadsheetToyViewModel>(
                facade.Building.Root.GetSpecificChildToysAndDrillContainersForCubbyToyPairs<SpreadsheetToy>().Select(i =>
                    (SpreadsheetToyViewModel)facade.ViewModelManager.WaitForToyToBeWrapped(i.toy)));

            //Get the dynamic fields of each toy instance that ever occurs in the list of toys being deleted
            var realAssetHoldingSpreadsheetDict = 
                new Dictionary<SpreadsheetToy, Dictionary<SpreadsheetCellContext, IDynamicDataFieldWithInstance>>();
            foreach (var toyVm in toyVms)
            {
                // A fresh inner dictionary per spreadsheet; it is kept only if something is added
                // to it.
                var activeDynamicFieldInstanceDict = new Dictionary<SpreadsheetCellContext, IDynamicDataFieldWithInstance>();
                foreach (var dynamicCell in toyVm.DynamicCells)
                {
                    var anInstance = dynamicCell.Value.Instance;
                    // Cells with no instance are skipped. For example, a cell bound to an instance
                    // of toy A is collected when A is in toysToDelete.
                    if (anInstance != null &&
                        toysToDelete.Contains(anInstance.GetToy()))
                    {
                        activeDynamicFieldInstanceDict.Add(dynamicCell.Key, dynamicCell.Value);
                    }
                }

                // Empty results are dropped, so spreadsheets untouched by the deletion are never
                // looked up or edited in Do or Undo.
                if (activeDynamicFieldInstanceDict.Any())
                {
                    realAssetHoldingSpreadsheetDict.Add(toyVm.Toy, activeDynamicFieldInstanceDict);
                }
            }

            if (realAssetHoldingSpreadsheetDict.Any())
            {
                deletingDynamicFieldImpact = new DeletingDynamicField(facade, realAssetHoldingSpreadsheetDict);
                return true;
            }
            
            // No spreadsheet references a deleted toy, so callers get false and a null command and
            // have no impact to run.
            deletingDynamicFieldImpact = null;
            return false;
        }
        #endregion

        #region CommandBase Implementations
        /// <inheritdoc />
        public override Exception CanExecuteException { get; }

        /// <inheritdoc />
        public override void Do(CancellationToken cancelToken = default)
        {
            foreach (var keyvalue in _activeDynamicFieldsToRemove)
            {
                var keyType = keyvalue.Key;
                // The view model is looked up again on each run, waiting until the toy is wrapped,
                // rather than being held in a field.
                var spreadsheetToyVm = (SpreadsheetToyViewModel)Facade.ViewModelManager.WaitForToyToBeWrapped(keyType);
                foreach (var dynamicAssetField in keyvalue.Value)
                {
                    // Only the cell key is removed; the field value stays in the dictionary for
                    // Undo.
                    spreadsheetToyVm.DynamicCells.RemoveAndTrack(dynamicAssetField.Key);
                }
            }
        }
        /// <inheritdoc />
        public override void Undo()
        {
            //Undo anything done by command
            foreach (var keyvalue in _activeDynamicFieldsToRemove)
            {
                var keyType = keyvalue.Key;
                var spreadsheetToyVm = (SpreadsheetToyViewModel)Facade.ViewModelManager.WaitForToyToBeWrapped(keyType);
                foreach (var dynamicAssetField in keyvalue.Value)
                {
                    // Indexer assignment adds or replaces, restoring the saved field under the
                    // same cell context.
                    spreadsheetToyVm.DynamicCells[dynamicAssetField.Key] = dynamicAssetField.Value;
                }
            }
        }

        /// <inheritdoc />
        public sealed override string Description { get; set; }
        #endregion
    }
}

/*
 * Returns scan passes to their original data by removing all of their selection operations, and
 * keeps the removed lists so Undo can add them back. Do throws for locked passes, drops passes
 * that have no selection operations, and becomes non-undoable if none are left.
 * RecordAndRemoveVolumes serves both Do and Redo. Every change marks its pass dirty, and a dirt
 * sweep is requested afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology.Cloud_Stuff;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands.Thing
{
    public class RestoreOriginalScanPassDataCommand : CommandBase
    {
        /// <summary>
        /// Holds the removed operations for each pass. The entry is null before removal, and again
        /// after Undo has put the operations back.
        /// </summary>
        private readonly Dictionary<ScanPassToy, List<SelectionOperation>?> _selectionOperations;

        public override string Description { get; set; } = CommandStrings.RestoreOriginalScanPassData;

        public RestoreOriginalScanPassDataCommand(IFacade facade, List<ScanPassToy> passes) : base(facade)
        {
            _selectionOperations = passes.ToDictionary(p => p, _ => (List<SelectionOperation>?) null);
        }

        public override Exception? CanExecuteException => AreToysLockedException(_selectionOperations.Keys);

        public override void Do(CancellationToken cancelToken = default)
        {
            var exception = CanExecuteException;
            if (exception != null)
            {
                throw exception;
            }

            //Remove any pass that don't have selection operations.
            var passesWithoutSelectionOperations = new List<ScanPassToy>();
            // Passes are collected first and removed afterwards because the dictionary is being
            // enumerated here.
            foreach (var kvp in _selectionOperations)
            {
                if (kvp.Key.GetSelectionOperations() == null)
                {
                    passesWithoutSelectionOperations.Add(kvp.Key);
                }
            }

            foreach (var pass in passesWithoutSelectionOperations)
            {
                _selectionOperations.Remove(pass);
            }

            if (_selectionOperations.Count == 0)
            {
                CanUndo = false;
                return;
            }

            RecordAndRemoveVolumes();
        }

        public override void Undo()
        {
            foreach (var kvp in _selectionOperations.ToList())
            {
                // The last removal stored a list for every remaining pass, so this entry is set
                // when it is re-added and then cleared.
                var selectionOperations = _selectionOperations[kvp.Key]!;
                kvp.Key.AddSelectionOperations(selectionOperations);
                _selectionOperations[kvp.Key] = null;
                Building.ComputeEngine.MarkDirty(kvp.Key, false);
            }

            RequestDirtSweep();
        }

        public override void Redo()
        {
            RecordAndRemoveVolumes();
        }

        private void RecordAndRemoveVolumes()
        {
            foreach (var kvp in _selectionOperations.ToList())
            {
                //Removing all volumes and auto sav edges will allow the ScanPass to go back to the original data.
                var originalVolumes = kvp.Key.GetSelectionOperations().ToList();
                // ToList copies the operations before removal, so the stored list survives the
                // removal. Removal goes by count: if three operations are recorded, three are
                // removed.
                kvp.Key.RemoveSelectionOperations(originalVolumes.Count);
                _selectionOperations[kvp.Key] = originalVolumes;

                Building.ComputeEngine.MarkDirty(kvp.Key, false);
            }

            RequestDirtSweep();
        }
    }
}

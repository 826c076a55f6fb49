/*
 * Renames one toy and carries the rename to everything that depends on it, as an undoable command.
 * ChangeName can mirror the new name to the matching toy in each SPC sample context through nested
 * rename commands, then renames through the building. It then walks the view models that respond
 * to renames to collect every toy renamed in cascade, and hands that full list to trigger toys,
 * point-to-point alignment view models and report view models. Do, Undo and Redo all go through
 * ChangeName and then Finish, which keeps the view model's NameChangedByUser flag in step. Do
 * decides whether the command is undoable at all.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Instruments;
using GARSALIA.Geometry;
using UI.BusinessLogic.Base;
using UI.Injection;
using UI.Interfaces.Data;
using UI.BusinessLogic.ViewModels.Toys;
using UI.BusinessLogic.ViewModels.Toys.Alignments;
using UI.Localization;


namespace UI.BusinessLogic.Commands
{
    public class RenameToyCommand : CommandBase
    {
        public override Exception CanExecuteException
        {
            get
            {
                // Locking blocks only user renames; a rename with changedByUser false, as used for
                // SPC mirroring, goes through on a locked toy.
                return (Toy != null && Toy.Locked && ChangedByUser) ? new CommandFailureException(CommandStrings.CommandPreventedToyLocked) : null;
            }
        }

        public RenameToyCommand(IFacade facade, Toy toy, string newName, bool changedByUser = true, bool augment = false, bool syncSpcSamples = true) : base(facade)
        {
            Toy = toy;
            NewName = newName;
            ChangedByUser = changedByUser;
            _augment = augment;
            _syncSPCSamples = syncSpcSamples;
        }

        public string NewName { get; set; }
        public Toy Toy { get; set; }
        public bool ChangedByUser { get; set; }
        public bool ForceSkipUndo { get; set; }

        /// <summary>
        /// Starts true and is settled in Do: false for a no-op, for a rename that left Toy.Name
        /// unchanged, or when ForceSkipUndo is set.
        /// </summary>
        protected override bool Undoable => _canUndo;

        public override void Do(CancellationToken cancelToken = default)
        {
            if (CanExecuteException != null)
                throw CanExecuteException;

            // A null toy, a blank name or an unchanged name turn the command into a no-op with
            // LastResult false.
            if ((Toy == null) || string.IsNullOrWhiteSpace(NewName) || (NewName == Toy.Name))
            {
                LastResult = false;
                _canUndo = false;
            }
            else
            {
                _oldName = Toy.Name;
                ChangeName(NewName, cancelToken);

                // Compares the name actually stored afterwards, so if the building left Toy.Name
                // equal to the old name, nothing is undoable.
                _canUndo = Toy.Name != _oldName;

                Finish(false);

                if (_canUndo)
                {
                    _canUndo = !ForceSkipUndo; //if its already true, we want to force skip it because its a nested command
                }
            }

            // This also runs after the no-op branch. For a Node it clears the folder view model's
            // SkipNextRenameUndo flag, and the cast assumes that view model is a
            // FolderToyViewModel.
            if (ForceSkipUndo && Toy is Node)
            {
                FolderToyViewModel tm = (FolderToyViewModel)Facade.ViewModelManager.ViewModelForToy(Toy);
                tm.SkipNextRenameUndo = false;
            }
        }

        public override void Undo()
        {
            // Goes through the full ChangeName path again, so SPC mirrors get fresh nested rename
            // commands and dependents are notified again with the old name.
            ChangeName(_oldName, CancellationToken.None);
            Finish(true);
        }

        public override void Redo()
        {
            ChangeName(NewName, CancellationToken.None);
            Finish(false);
        }

        /// <summary>
        /// Acts only for user renames whose toy has a view model. Forward passes save the flag and
        /// then set it true; Undo puts the saved value back.
        /// </summary>
        private void Finish(bool isUndoing)
        {
            IToyViewModel tm = Facade.ViewModelManager.ViewModelForToy(Toy);

            if (tm != null && ChangedByUser)
            {
                if (isUndoing)
                    tm.NameChangedByUser = _originalNameChangedByUser;
                else
                {
                    _originalNameChangedByUser = tm.NameChangedByUser;
                    tm.NameChangedByUser = true;
                }
            }

            RequestDirtSweep();
        }


        public override string Description
        {
            get
            {
                return UI.Localization.CommandStrings.Rename;
            }
            set
            {
            }
        }

        private void ChangeName(string newName, CancellationToken cancelToken)
        {
            // Mirroring happens only when syncing is enabled and the toy sits in the context of
            // the SPC control node.
            if(_syncSPCSamples && Facade.Building.ThingIsInContext(Toy, Facade.SPCManager.ControlNode))
            {
                IEnumerable<ContextNode> toSync = Facade.SPCManager.GetSPCNodes(false);

                foreach(ContextNode ctx in toSync)
                {
                    // A sample toy is renamed only if the equivalent cubby exists, holds a toy,
                    // and is that toy's first holder.
                    Cubby target = Facade.Building.GetEquivalentCubbyForContext(Toy.GetFirstHolderOfMe(), ctx);

                    if(target == null)
                        continue;

                    Toy syncToy = target.GetToy();

                    if (syncToy == null)
                        continue;

                    if(syncToy.GetFirstHolderOfMe() != target)
                        continue;

                    // Passes changedByUser false so lock checks do not stop the mirror, and keeps
                    // the same augment mode.
                    DoNestedCommand(new RenameToyCommand(Facade, syncToy, newName, false, _augment), cancelToken);
                }
            }

            List<Toy> totalListOfRenamedToys = new List<Toy>() { Toy };

            if (_augment)
            {
                Building.RenameToyAugmentIfNeeded(Toy, newName);
            }
            else
            {
                Building.RenameToy(Toy, newName);
            }
            // Seeds the walk with the renamed toy already in the total list and an empty scratch
            // list.
            RecursiveChangeName(Toy, totalListOfRenamedToys, new List<Toy>());

            RenameTriggerOutputsIfNeeded(totalListOfRenamedToys);

            //invalidate any reporting folders with toys currently selected to report on
            Facade.InstManager.OnContainerContentsChanged();

            List<IPointReducible> pointReduciblesOfRenamedToys = totalListOfRenamedToys.OfType<IPointReducible>().ToList();
            //get all point-to-point alignment view models, pass it the reduciblesOfRenamedToys. If that alignment is using any of those, force recache users and set its renamed status to false.
            foreach (PointsToPointsAlignmentViewModel vm in Facade.ViewModelManager.AllToyViewModelsOfType<PointsToPointsAlignmentViewModel>())
            {
                vm.OnPointReduciblesChangedName(pointReduciblesOfRenamedToys);
            }

            //force all report toy's to update their strings, rename things they use, etc
            foreach(ReportToyViewModel vm in Facade.ViewModelManager.AllToyViewModelsOfType<ReportToyViewModel>())
            {
                vm.OnReportableItemsRenamed(totalListOfRenamedToys);
            }
        }

        /// <summary>
        /// Handles one level per call. The toy's rename handler fills renamedThisIteration, those
        /// toys are appended to the total, the scratch list is cleared, and each newly appended toy
        /// is visited. For example, if renaming A also renames B and C, the total becomes [A, B, C]
        /// and the method recurses into B and then C, each starting with an empty scratch list.
        /// </summary>
        private void RecursiveChangeName(Toy toyToRename, List<Toy> totalListOfRenamedToys, List<Toy> renamedThisIteration)
        {
            if (Facade.ViewModelManager.WaitForToyToBeWrapped(toyToRename) is IRespondToRename irtr)
                irtr.OnToyRenamed(renamedThisIteration);

            var startCount = totalListOfRenamedToys.Count;

            totalListOfRenamedToys.AddRange(renamedThisIteration);

            var endCount = totalListOfRenamedToys.Count;

            renamedThisIteration.Clear();

            for (int i = startCount; i < endCount; i++)
            {
                Toy t = totalListOfRenamedToys[i];
                RecursiveChangeName(t, totalListOfRenamedToys, renamedThisIteration);
            }
        }

        private void RenameTriggerOutputsIfNeeded(List<Toy> toysThatWereRenamed)
        {
            // Only trigger toys whose view model is among the command reactors are asked to update
            // their output folder.
            IEnumerable<MeasurementTriggerToy> commandReactors = Facade.FacadeContentInfo.GetCommandReactors().OfType<MeasurementTriggerToyViewModel>().Select(vm => (MeasurementTriggerToy)vm.GetToy());

            foreach (MeasurementTriggerToy cr in commandReactors)
                cr.UpdateOutputFolderForRenamedTriggerIfApplicable(toysThatWereRenamed);
        }



        bool _canUndo = true;

        string _oldName;

        readonly bool _augment;
        /// <summary>
        /// Holds the flag saved by the most recent forward Finish, which Undo restores.
        /// </summary>
        bool _originalNameChangedByUser;

        readonly bool _syncSPCSamples;
    }
}

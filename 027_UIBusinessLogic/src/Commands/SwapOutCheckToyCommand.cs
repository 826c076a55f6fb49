/*
 * Replaces GD&T check toys with copies of a new check toy as one undoable step. The outer command
 * builds one single-swap command per original check whose type differs from the new check and runs
 * them as nested commands. Each single swap adds its copy to the original's GDT bucket, sets
 * defaults, reports the swap through NewCheckToySet, then deletes the original. Undo and Redo
 * replay the single swaps through their delete commands rather than re-creating toys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.GDT;
using GARSALIA.GDT;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
    public class SwapOutCheckToyCommand : GDTCommandBase
    {
        public Action<(GDTCheckToy oldToy, GDTCheckToy newToy)> NewCheckToySet { get; set; }

        private List<SwapOutSingleCheckToyCommand> _commands;

        public GDTCheckToy NewCheck { get; }
        /// <summary>
        /// Missing buckets or a missing new check throw from the getter itself; a locked new check
        /// is returned as a failure; otherwise the base checks apply.
        /// </summary>
        public override Exception CanExecuteException =>
            GdtBuckets == null || NewCheck == null
                ? throw new CommandFailureException(CommandStrings.Invalid_Inputs_)
                : NewCheck.Locked
                ? new CommandFailureException(CommandStrings.CommandPreventedToyLocked)
                : base.CanExecuteException;
        public SwapOutCheckToyCommand(IFacade facade, IList<GDTCheckToy> originalChecks, GDTCheckToy newCheck)
            : base(facade, originalChecks)
        {
            NewCheck = newCheck;
        }

        public override void Do(CancellationToken cancelToken = default)
        {
            if (CanExecuteException != null)
                throw CanExecuteException;

            // Originals already of the new check's type are skipped, and each swap gets its own
            // MakeCopy so no toy instance is shared between buckets. Example: with three originals
            // of which one matches the new type, two copies are added.
            _commands = CheckToys.Where(ckToy => !(ckToy.GetType() == NewCheck.GetType())).Select(c => new SwapOutSingleCheckToyCommand(Facade, c, NewCheck.MakeCopy()) { NewCheckToySet = NewCheckToySet }).ToList();

            foreach (var command in _commands)
                DoNestedCommand(command, cancelToken);

            RequestDirtSweep();
        }

        /// <summary>
        /// Undo runs the single swaps in the same order as Do.
        /// </summary>
        public override void Undo()
        {
            foreach (var command in _commands)
                command.Undo();
            RequestDirtSweep();
        }

        public override void Redo()
        {
            foreach (var command in _commands)
                command.Redo();
            RequestDirtSweep();
        }
        public override string Description { get => CommandStrings.Swap_GD_T_Check; set { } }
    }

    /// <summary>
    /// Swaps one original check for one new check toy inside the original's first GDT bucket
    /// holder.
    /// </summary>
    internal class SwapOutSingleCheckToyCommand : CommandBase
    {
        private DeleteCommand _deleteOriginalCheck;
        private DeleteCommand _deleteNewCheck;
        private IGDTBucket _gdtBucket;

        public Action<(GDTCheckToy oldToy, GDTCheckToy newToy)> NewCheckToySet { get; set; }

        public GDTCheckToy OriginalCheck { get; }
        public GDTCheckToy NewCheck { get; }

        public override Exception CanExecuteException =>
            OriginalCheck.Locked || NewCheck.Locked
            ? new CommandFailureException(CommandStrings.CommandPreventedToyLocked)
            : null;

        public SwapOutSingleCheckToyCommand(IFacade facade, GDTCheckToy originalCheck, GDTCheckToy newCheck)
            : base(facade)
        {
            OriginalCheck = originalCheck;
            NewCheck = newCheck;
        }

        public override void Do(CancellationToken cancelToken = default)
        {
            if (CanExecuteException != null)
                throw CanExecuteException;

            _gdtBucket = OriginalCheck.GetFirstGDTBucketHolder();
            Facade.Building.AddToy(_gdtBucket.GetGDTBucket(), NewCheck.DescriptiveName, NewCheck);

            if (NewCheck is GDTCheckDimensionToy dimToy)
                dimToy.Tolerance = new GDTDimensionTolLimit();

            // The criteria commands run with the new check's own value, or the saved setting when
            // it has none, so the toy and the settings profile end up matching.
            if (NewCheck is IHaveGDTCrossSectionCriteria)
            {
                var cmd = new SetGDTCrossSectionCriteriaToleranceCommand(Facade, NewCheck.YieldList(), (NewCheck as IHaveGDTCrossSectionCriteria)?.CrossSectionCriteria ?? UI.Settings.Base.OverwriteSettingsProfile<UI.Settings.GDTSettings>.Instance.CrossSectionCriteriaTolerance);
                DoNestedCommand(cmd, cancelToken);
            }

            if (NewCheck is IHaveGDTOpposedPointsCriteria)
            {
                var cmd = new SetGDTOpposedPointsCriteriaToleranceCommand(Facade, NewCheck.YieldList(), (NewCheck as IHaveGDTOpposedPointsCriteria)?.OpposedPointsCriteria ?? UI.Settings.Base.OverwriteSettingsProfile<UI.Settings.GDTSettings>.Instance.OpposedPointsCriteriaTolerance);
                DoNestedCommand(cmd, cancelToken);
            }

            // Checks that support a direction get a GDT datum input bucket, created if it is
            // missing.
            if (NewCheck.SupportsDirection)
                GetOrAddInputBucketSynchronously(NewCheck, GeometryPrescribedChild.GDTDatum, cancelToken: cancelToken);

            if (_gdtBucket is GeometryConstruction geoConstr)
                NewCheck.SetDefaultZoneTypeBasedOnBehavior(geoConstr.Behavior);

            // Listeners learn of the swap before the original is deleted.
            NewCheckToySet?.Invoke((OriginalCheck, NewCheck));
            _deleteOriginalCheck = new DeleteCommand(Facade, OriginalCheck.GetFirstHolderOfMe().Yield());
            DoNestedCommand(_deleteOriginalCheck, cancelToken);
        }

        /// <summary>
        /// The original is restored first, so it is back before the callback reports the reverse
        /// swap. The first Undo creates and runs a delete of the new check; later Undos redo that
        /// same delete.
        /// </summary>
        public override void Undo()
        {
            _deleteOriginalCheck.Undo();
            NewCheckToySet?.Invoke((NewCheck, OriginalCheck));
            if (_deleteNewCheck == null)
            {
                _deleteNewCheck = new DeleteCommand(Facade, NewCheck.GetFirstHolderOfMe().Yield());
                DoNestedCommand(_deleteNewCheck, CancellationToken.None);
            }
            else
                _deleteNewCheck.Redo();
        }

        /// <summary>
        /// Redo expects a prior Undo, because _deleteNewCheck is only created there; it restores
        /// the new check, reports the swap, and deletes the original again.
        /// </summary>
        public override void Redo()
        {
            _deleteNewCheck.Undo();
            NewCheckToySet?.Invoke((OriginalCheck, NewCheck));
            _deleteOriginalCheck.Redo();
        }

        public override string Description { get => CommandStrings.Swap_GD_T_Check; set { } }
    }
}

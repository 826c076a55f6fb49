/*
 * Gives each construction a new nominal set to the building's working frame, with undo and redo
 * handled by the command itself instead of through base undo records. Do keeps only the
 * constructions that actually received a nominal. Undo deletes those nominals with a nested
 * DeleteCommand, and Redo reverses that deletion by undoing the stored delete command. The command
 * counts as undoable only when at least one nominal was created.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
    public class CreateNominalByEnteringManuallyCommand : CommandBase
    {
        /// <summary>
        /// Starts as the input list; after Do it holds only the constructions that got a nominal,
        /// which Undo and Undoable both depend on.
        /// </summary>
        private List<Construction>? _constructions;
        /// <summary>
        /// Kept so Redo can undo the deletion that Undo performed.
        /// </summary>
        private DeleteCommand? _deleteCommand;


        public CreateNominalByEnteringManuallyCommand(IFacade facade, List<Construction> constructions) : base(facade)
        {
            _constructions = constructions;
        }

        public override Exception? CanExecuteException =>
            _constructions!.Any(t => t.Locked)
                ? new CommandFailureException(CommandStrings.CommandPreventedToyLocked)
                : null;

        public override void Do(CancellationToken cancelToken = default)
        {
            if (CanExecuteException != null)
                throw CanExecuteException;

            var createdConstructions = new List<Construction>();
            foreach (var construction in _constructions!)
            {
                var nominal = construction.MakeNewNominal();
                // Constructions that produce no nominal are skipped and left out of the undo set.
                if (nominal == null)
                    continue;

                createdConstructions.Add(construction);

                // The transform is set before SetNominalCommand runs, so the nominal is attached
                // already placed in the working frame.
                nominal.Transform = Building.Converter.WorkingFrame;
                DoNestedCommand(new SetNominalCommand(Facade, construction.Yield(), nominal), cancelToken);
            }

            _constructions = createdConstructions;

            RequestDirtSweep();
        }

        public override void Undo()
        {
            var toyCubbiesToDelete = new List<Cubby>();
            foreach (var construction in _constructions!)
            {
                // A construction whose nominal is already gone is skipped, so the delete command
                // only gets existing cubbies.
                var nominal = construction.GetNominal();
                if (nominal == null)
                    continue;

                var toyCube = nominal.GetFirstHolderOfMe();
                toyCubbiesToDelete.Add(toyCube);
            }

            _deleteCommand = new DeleteCommand(Facade, toyCubbiesToDelete);
            DoNestedCommand(_deleteCommand, CancellationToken.None);

            RequestDirtSweep();
        }

        public override void Redo()
        {
            // Does nothing if Undo has not run, because no delete command exists yet.
            _deleteCommand?.Undo();

            RequestDirtSweep();
        }

        public sealed override string Description
        {
            get => CommandStrings.CreateNominal;
            set { }
        }

        protected override bool Undoable => _constructions!.Any();
    }
}

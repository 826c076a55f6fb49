/*
 * Moves instruments back to the transforms saved in each alignment's snapshot, as one undoable
 * command. Do runs a nested SetInstrumentTransformCommand for every instrument and transform pair
 * and keeps those commands for Undo. It publishes a toast when at least one pair was applied. Undo
 * undoes the kept commands and drops them.
 */
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using System;
using System.Collections.Generic;
using System.Linq;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Commands
{
    public class RestoreAlignmentSnapshotCommand : CommandBase
    {
        public List<Alignment> Alignments { get; private set; }
        private List<SetInstrumentTransformCommand> _instMoveCommands;
        
        public RestoreAlignmentSnapshotCommand(IFacade facade, List<Alignment> alignments ) : base(facade)
        {
            // ToList copies the list, so later changes to the caller's list do not change which
            // alignments are restored.
            Alignments = alignments.ToList();
        }

        public override Exception CanExecuteException => null;

        public override void Do(System.Threading.CancellationToken cancelToken = default)
        {
            if (!Alignments.HasElements()) return;

            bool actuallyMoved = false;

            foreach (var alignment in Alignments)
            {
                var snapshot = alignment.GetSavedSnapshot();
                // Alignments without a saved snapshot are skipped and do not count toward the
                // toast.
                if (!snapshot.HasElements()) continue;

                foreach (var pair in snapshot)
                {
                    var inst = pair.Key;
                    var transform = pair.Value;

                    actuallyMoved = true;
                    var cmd =
                        new SetInstrumentTransformCommand(Facade, inst.Yield(), transform, true);
                    // Runs as a nested command and is kept in _instMoveCommands, which is created
                    // on first use and stays null when nothing moved.
                    DoNestedCommand(cmd, cancelToken);

                    (_instMoveCommands ??= new List<SetInstrumentTransformCommand>())
                        .Add(cmd);
                }
            }

            if (actuallyMoved)
            {
                var toastPayload = new UI.BusinessLogic.ViewModels.Toasts.ShowToastPayload(
                    UI.Localization.CommandStrings.RestoredAlignmentSnapshot);
                UI.BusinessLogic.ViewModels.Base.GarsaliaLightVmBase.Aggregator
                    .GetEvent<ShowToastEvent>().Publish(toastPayload);
            }
        }
        
        public override void Undo()
        {
            if (!_instMoveCommands.HasElements()) return;

            foreach (var cmd in Enumerable.Reverse(_instMoveCommands))
            {
                // Undo runs in the reverse order of Do, so an instrument that appears in more than
                // one snapshot ends at the position it had before its first move.
                cmd.Undo();
            }

            // Cleared so that a second Undo does nothing until Do runs again.
            _instMoveCommands = null;
        }

        /// <summary>
        /// The setter ignores any value, so the description is always the localized restore text.
        /// </summary>
        public override string Description { get => UI.Localization.CommandStrings.RestoreSnapshot; set { } }
    }
}

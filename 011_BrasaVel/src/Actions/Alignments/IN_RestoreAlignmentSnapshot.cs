/*
 * Restores the saved snapshot of one alignment. The Alignment path is parsed into an Alignment and
 * passed as a one-item list to RestoreAlignmentSnapshotCommand.
 */
using System;
using System.ComponentModel;
using System.Linq;
using UI.Interfaces.Data;
using BrasaVel.Actions.Base;
using BrasaVel.Data;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Commands.Instruments;
using UI.BusinessLogic.Scripting;
using UI.BusinessLogic.ViewModels.Toys;
using UI.BusinessLogic.ViewModels.Toys.Alignments;

namespace BrasaVel.Actions.Alignments
{
    [Category("Alignment")]
    [ExposeToScripting(Description = "Restore Saved Alignment Snapshot containing transforms for associated instruments, moving the instruments back to the snapshot locations.")]
    public class IN_RestoreAlignmentSnapshot : ScriptingCommandWithFacade<RestoreAlignmentSnapshotCommand>
    {
        public IN_RestoreAlignmentSnapshot()
        {
            
        }

        public IN_RestoreAlignmentSnapshot(String alignment)
        {
            Alignment = alignment;
        }

        /// <summary>
        /// MappedArgument links this single path to the command's Alignments list argument.
        /// </summary>
        [ListToStringInput("Restore saved snapshot for this alignment.", typeof(Alignment), null, 0, true, MappedArgument = "Alignments")]
        public string Alignment { get; set; }

        protected override RestoreAlignmentSnapshotCommand OnGetCommandFromThis()
        {
            Alignment alignment;
            InputValidator.Parse(() => Alignment, out alignment);

            // Yield wraps the parsed alignment in a sequence, so the command always receives a
            // list of exactly one.
            return new RestoreAlignmentSnapshotCommand(CurrentFacade, GARSALIA.Core.IEnumerableExtensions.Yield(alignment).ToList());
        }
    }
}

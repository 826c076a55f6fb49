/*
 * Saves a snapshot for one alignment. The Alignment path is parsed into an Alignment and handed to
 * SaveAlignmentSnapshotCommand as a one-item list.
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
    [ExposeToScripting(Description = "Save Alignment Snapshot containing transforms for associated instruments.")]
    public class IN_SaveAlignmentSnapshot : ScriptingCommandWithFacade<SaveAlignmentSnapshotCommand>
    {
        public IN_SaveAlignmentSnapshot()
        {

        }

        public IN_SaveAlignmentSnapshot(String alignment)
        {
            Alignment = alignment;
        }

        /// <summary>
        /// MappedArgument links this single path to the command's Alignments list argument.
        /// </summary>
        [ListToStringInput("Save snapshot for this Alignment.", typeof(Alignment), null, 0, true, MappedArgument = "Alignments")]
        public string Alignment { get; set; }

        protected override SaveAlignmentSnapshotCommand OnGetCommandFromThis()
        {
            Alignment alignment;
            InputValidator.Parse(() => Alignment, out alignment);

            // Yield turns the single alignment into a list of exactly one.
            return new SaveAlignmentSnapshotCommand(CurrentFacade, GARSALIA.Core.IEnumerableExtensions.Yield(alignment).ToList());
        }
    }
}

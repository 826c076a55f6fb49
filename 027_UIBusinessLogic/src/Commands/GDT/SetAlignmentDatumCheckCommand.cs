/*
 * Makes a GDT check the datum reference of an alignment by copying the check into the alignment's
 * input bucket through a nested CopyCommand. Do, Undo and Redo each finish by posting changes to
 * the alignment and requesting a dirt sweep. Undo and Redo only replay the copy command that Do
 * created, so Do must run first.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands.GDT
{
    public class SetAlignmentDatumCheckCommand : CommandBase
    {
        private readonly Alignment _alignment;
        private readonly GDTCheckToy _newCheck;
        private CopyCommand _createReferenceCmd;

        public SetAlignmentDatumCheckCommand(IFacade facade, Alignment alignment, GDTCheckToy newCheck) : base(facade)
        {
            _alignment = alignment ?? throw new ArgumentNullException(nameof(alignment));
            _newCheck = newCheck ?? throw new ArgumentNullException(nameof(newCheck));
            // Only alignments whose Behavior is an AlignmentDatum are accepted, so any other
            // behavior fails at construction rather than at Do.
            if (!(_alignment.Behavior is AlignmentDatum)) throw new InvalidOperationException("Alignment must be an AlignmentDatum");
        }

        public override System.Exception CanExecuteException
        {
            // This is recomputed on each read, so locking the alignment after construction still
            // blocks Do.
            get { return _alignment.Locked ? new CommandFailureException(CommandStrings.CommandPreventedToyLocked) : null; }
        }

        public override void Do(CancellationToken cancelToken = default)
        {
            if (CanExecuteException != null) throw CanExecuteException;

            // Each Do creates a new CopyCommand, which replaces any earlier one that Undo and Redo
            // would use.
            _createReferenceCmd = new CopyCommand(Facade, new List<Toy> { _newCheck }, _alignment.GetInputBucket(), true);;
            DoNestedCommand(_createReferenceCmd, cancelToken);

            PostChangesToToy(_alignment, true, true);
            RequestDirtSweep();
        }

        public override void Undo()
        {
            _createReferenceCmd.Undo();
            PostChangesToToy(_alignment, true, true);
            RequestDirtSweep();
        }

        public override void Redo()
        {
            _createReferenceCmd.Redo();
            PostChangesToToy(_alignment, true, true);
            RequestDirtSweep();
        }

        public override string Description
        {
            get { return CommandStrings.Modify_Datum_Alignment_Check; }
            set { }
        }

        public Alignment Alignment => _alignment;

        public GDTCheckToy CheckToy => _newCheck;
    }
}

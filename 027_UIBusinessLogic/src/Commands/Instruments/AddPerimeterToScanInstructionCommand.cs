/*
 * Copies a set of perimeter toys into a scan instruction's perimeter bucket through a nested
 * CopyCommand. The instruction must not be locked. Undo and Redo pass straight to the stored copy
 * command.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Play_Toys;
using UI.BusinessLogic.Base;
using UI.Interfaces.Commands;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands.Instruments
{
    public class AddPerimeterToScanInstructionCommand : CommandBase
    {
        /// <summary>
        /// The scan instruction that receives the copies; if it is locked, the command cannot run.
        /// </summary>
        private readonly ScanInstructionToy _scanPointsInstruction;
        private readonly List<PerimeterToy> _perimeters;
        /// <summary>
        /// Set only in Do, so Undo and Redo need Do to have run first.
        /// </summary>
        private CopyCommand _copyCmd;

        public override Exception CanExecuteException
        {
            get
            {
                if (!_scanPointsInstruction.Locked)
                    return null;

                return new CommandFailureException(CommandStrings.CommandPreventedToyLocked);
            }
        }

        public AddPerimeterToScanInstructionCommand(IFacade facade, ScanInstructionToy scanPointsInstruction, List<PerimeterToy> perimeters) : base(facade)
        {
            _scanPointsInstruction = scanPointsInstruction;
            _perimeters = perimeters;
        }

        public override void Do(CancellationToken cancelToken = default)
        {
            if (CanExecuteException != null)
                throw CanExecuteException;

            // Each perimeter's first holder is copied, not the toy itself. The Select is lazy and
            // is enumerated only when the copy command reads it.
            _copyCmd = new CopyCommand(Facade,
                _perimeters.Select(p => p.GetFirstHolderOfMe()),
                _scanPointsInstruction.GetPerimeterBucket(), false, -1);

            DoNestedCommand(_copyCmd, cancelToken);
        }

        public override void Undo()
        {
            // Undo and Redo go straight to the nested copy command rather than through the base
            // class history.
            _copyCmd.Undo();
        }

        public override void Redo()
        {
            _copyCmd.Redo();
        }
        
        public override string Description
        {
            get => CommandStrings.Add_Perimeter;
            set { }
        }
    }
}

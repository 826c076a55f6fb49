/*
 * Adds one scan instruction toy to a scan instruction set and records its cubby for undo. When
 * perimeter toys were passed in, it then attaches them through a nested
 * AddPerimeterToScanInstructionCommand. The set's lock state gates the command, both through the
 * property and again inside Do.
 */
using System;
using System.Threading;
using GARSALIA.Data.Metrology;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology.Play_Toys;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Commands.Instruments
{
    public class AddScanPointsInstructionCommand : CommandWithToyResult<ScanInstructionToy>
    {
        private readonly ScanInstructionSetToy _scanInstruction;
        /// <summary>
        /// May be null; a null list and an empty list both skip the perimeter step.
        /// </summary>
        private readonly List<PerimeterToy> _perimeterToys;

        public override Exception CanExecuteException
        {
            get {
                if (_scanInstruction.Locked) {
                    return new CommandFailureException(Localization.CommandStrings.CommandPreventedToyLocked);
                }

                return null;
            }
        }

        public AddScanPointsInstructionCommand(
            IFacade facade,
            ScanInstructionSetToy scanInstruction,
            List<PerimeterToy> perimeterToys = null
        ) : base(facade)
        {
            _scanInstruction = scanInstruction;
            _perimeterToys = perimeterToys;
        }

        public override void Do(CancellationToken cancelToken = default)
        {
            if (CanExecuteException != null) {
                throw CanExecuteException;
            }

            // The builder creates the toy and adds it to the building. Its cubby comes back
            // through the out parameter so it can be recorded for undo before the nested command
            // runs.
            var scanInstruction = ScanInstructionToyBuilder.CreateAndAddToBuilding(Building, _scanInstruction, out var createdCub);

            AddToUndo(createdCub, cancelToken, DeletionMode.Default);

            // The comparison with true turns a null list into false.
            if (_perimeterToys?.Any() == true) {
                var addPerimeterToScanInstruction = new AddPerimeterToScanInstructionCommand(Facade, scanInstruction, _perimeterToys);

                DoNestedCommand(addPerimeterToScanInstruction, cancelToken);
            }
        }

        public override string Description {
            get => Localization.Strings.Create_Scan_Instruction;
            set {}
        }
    }
}

/*
 * Creates a scan instruction set under a measure-perimeters play toy and records the new cubby for
 * undo. The set is seeded with the ATS600 and ATS800 scanning parameters from
 * GetScanningParametersHelper. The command refuses to run while the perimeters toy is locked.
 */
using System;
using System.Threading;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology.Play_Toys;
using GARSALIA.Instruments;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using GARSALIA.Core;

namespace UI.BusinessLogic.Commands.Instruments
{
    public class AddScanInstructionCommand : CommandWithToyResult<ScanInstructionSetToy>
    {
        private readonly PlayMeasurePerimetersToy _perimetersToy;

        /// <summary>
        /// Do checks this again at its start, so a toy locked after the UI enabled the command
        /// still blocks it. Each read builds a new exception.
        /// </summary>
        public override Exception CanExecuteException
        {
            get {
                if (_perimetersToy.Locked) {
                    return new CommandFailureException(Localization.CommandStrings.CommandPreventedToyLocked);
                }
                return null;
            }
        }

        public AddScanInstructionCommand(IFacade facade, PlayMeasurePerimetersToy perimetersToy) : base(facade)
        {
            _perimetersToy = perimetersToy;
        }

        public override void Do(CancellationToken cancelToken = default)
        {
            if (CanExecuteException != null) {
                throw CanExecuteException;
            }

            var scanPtsParams = GetScanningParametersHelper.GetScanningParametersATS600();

            ScanInstructionSetToy scanInstruction = new(scanPtsParams, GetScanningParametersHelper.GetScanningParametersATS800());

            // The set is placed in the perimeters toy's instructions bucket, and its display name
            // is the localized label followed by " 1".
            var cubbyForAddedScanInstruction = Building.AddToy(
                _perimetersToy.GetInstructionsBucket(),
                Localization.CommandStrings.Scan_Instruction_Set + " 1",
                scanInstruction
            );

            AddToUndo(cubbyForAddedScanInstruction, cancelToken, DeletionMode.Default);
        }

        public override string Description {
            get => Localization.Strings.Create_Scan_Instruction;
            set {}
        }
    }
}

/*
 * Instrument operation that scans the points held by a ScanInstructionSetToy. PreFlightCheck fails
 * when none of the instrument's acquisition profiles has an action type that can measure
 * perimeters. Drive copies the toy's scan parameters and empties their instruction sets. It then
 * builds fresh instructions from the toy, files each one into the first parameter of the matching
 * kind, and hands the list to ScanPointsDriveHelper. The helper shares this operation's
 * CancellationTokenSource, so cancelling here reaches the running scan. GetResultMessage turns the
 * combined result into display text.
 */
using UI.BusinessLogic.Commands.Instruments;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Commands;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;
using GARSALIA.Core;
using GARSALIA.Data.Metrology.Play_Toys;
using System.Linq;
using GARSALIA.Logging;
using GARSALIA.Instruments;
using System.Threading;
using System.Collections.Generic;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.Settings;
using UI.Interfaces;
using UI.BusinessLogic.Bindables.Instruments;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.Mapping;
using UI.Interfaces.Prompting;
using UI.BusinessLogic.Prompting;
using UI.BusinessLogic.Prompting.Steps;

namespace UI.BusinessLogic.ViewModels.Toys.PlayToys
{
    public class ScanPointsOperation : IInstrumentOperation, IInstrumentOperationMessageStrings, IHavePreFlightCheck, ICancelable
    {
        /// <summary>
        /// A source exists from the start, so cancelling works even if none is assigned. The same
        /// source is handed to the helper.
        /// </summary>
        public CancellationTokenSource CancellationTokenSource { get; set; } = new CancellationTokenSource();

        private readonly ScanInstructionSetToy _instruction;

        public ScanPointsOperation(ScanInstructionSetToy instruction)
        {
            _instruction = instruction;
        }

        public OperationDriveStatus PreFlightCheck(LiveInstrumentViewModel liveInstVm)
        {
            var operationDriverstatus = new OperationDriveStatus();
            if (!CanMeasurePerimeters(liveInstVm))
            {
                // The message is a lambda, so it is formatted when the failure text is read.
                operationDriverstatus.AddFailure(() => string.Format(PropertyStrings._0__cannot_measure_perimeter_, liveInstVm.InstrumentToy.Name));
            }
            return operationDriverstatus;
        }

        private bool CanMeasurePerimeters(LiveInstrumentViewModel liveInstVm)
        {
            // One profile with a qualifying action type is enough.
            return liveInstVm.MyAcqProfiles.Select(profile => profile.InstrumentAction.actionType)
                .Any(InstrumentAction.CanAcTypeMeasurePerimeter);
        }

        public OperationResult Drive(LiveInstrumentViewModel liveInstVm)
        {
            // Each parameter is copied, so that the instructions added below and the transform and
            // scale done by the helper change only these copies.
            List<IActionParameter> scanParameters = GetScanParameters().Select(parameter => parameter.MakeCopy()).ToList();

            var scanInstructions = ScanInstructionsBuilder.CreateScanInstructions(_instruction);
            AddToInstructionSets(scanInstructions, scanParameters);
            return new ScanPointsDriveHelper(scanParameters, liveInstVm) { CancellationTokenSource = CancellationTokenSource }.Drive();
        }

        private List<IActionParameter> GetScanParameters()
        {
            var instructions = _instruction.ScanParameters.MakeCopy();
            // Emptying the copies means only the instructions built from the toy in Drive are
            // scanned.
            ClearAnyScanInstructions(instructions);
            return instructions;
        }
        private static void ClearAnyScanInstructions(List<IActionParameter> instrumentActions)
        {
            instrumentActions.OfType<IScanInstructionSet>().ForEach(param => param.ClearThingsToScan());
        }

        /// <summary>
        /// Puts each instruction that has points into the first line-collection or regions
        /// parameter. Each parameter is found once and then cached in a local. For example, the
        /// instructions [line A, area B, line C] send A and C to the first polyline-collection
        /// parameter and B to the first regions parameter. Instructions without points are skipped.
        /// </summary>
        private void AddToInstructionSets(List<IScanInstruction> scanInstructions, List<IActionParameter> scanParameters)
        {
            IScanInstructionSet instructionSet = null;
            IPolyLinesCollectionParameter? scanLinesParameter = null;
            IScanRegionsParameter? scanRegionsParameter = null;
            foreach (var scanInstruction in scanInstructions)
            {
                if (scanInstruction.hasPtsToScan)
                {
                    // The reset keeps an earlier instruction's set from being reused for this one.
                    instructionSet = null;
                    if (scanInstruction is IScanLinesParameter)
                    {
                        instructionSet = scanLinesParameter ?? (scanLinesParameter = GetScanLinesParameter(scanParameters));
                    }
                    if (scanInstruction is IScanAreaParameter)
                    {
                        // If an instruction is both a line and an area type, this assignment comes
                        // second, so the regions parameter receives it.
                        instructionSet = scanRegionsParameter ?? (scanRegionsParameter = GetScanRegionsParameter(scanParameters));
                    }
                    // Needs a matching parameter in the list; an instruction of neither type, or a
                    // type with no matching parameter, leaves instructionSet null and is not added.
                    instructionSet?.AddScanInstruction(scanInstruction);
                }
            }
        }

        private static IScanRegionsParameter? GetScanRegionsParameter(List<IActionParameter> scanParameters)
        {
            return scanParameters.OfType<IScanRegionsParameter>().FirstOrDefault();
        }

        private static IPolyLinesCollectionParameter? GetScanLinesParameter(List<IActionParameter> scanParameters)
        {
            return scanParameters.OfType<IPolyLinesCollectionParameter>().FirstOrDefault();
        }

        public string GetResultMessage(OperationResult operationResult, string instrumentName)
        {
            // Cancelled is reported with the results label. Any value that is not listed throws
            // ArgumentOutOfRangeException.
            return operationResult switch
            {
                OperationResult.Success => string.Format(CommandStrings.__0__successfully_scanned_perimeters_, instrumentName),
                OperationResult.Failed => string.Format(CommandStrings.__0__failed_to_scan_perimeters_, instrumentName),
                OperationResult.NothingToDo => CommandStrings.Nothing_to_scan_,
                OperationResult.Cancelled => string.Format(CommandStrings.Canceling__0____, ResultsLabel),
                _ => throw new System.ArgumentOutOfRangeException()
            };
        }

        public string ResultsLabel => CommandStrings.Scan_Results;
    }
}

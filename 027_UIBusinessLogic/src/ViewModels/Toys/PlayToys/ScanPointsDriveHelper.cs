/*
 * Drives scans on a live instrument from a list of action parameters. Drive looks at each
 * IScanInstructionSet parameter that has something to scan, and runs one area or perimeter scan
 * for it. It then folds all the results into one. Each scan copies the instrument's
 * probing-profile action of that type and copies the matching parameters into it. It then maps
 * coordinates to machine inches, scales to the instrument's units, and waits for the results. The
 * optional CancellationTokenSource gives its token to each wait.
 */
using System.Collections.Generic;
using System.Linq;
using UI.BusinessLogic.Commands.Instruments;
using GARSALIA.Core;
using GARSALIA.Instruments.Interface;
using GARSALIA.Instruments;
using GARSALIA.Logging;
using System.Threading;

namespace UI.BusinessLogic.ViewModels.Toys.PlayToys
{
    public partial class ScanPointsDriveHelper : ICancelable
    {
        /// <summary>
        /// When this is null, scans run with CancellationToken.None and cannot be cancelled.
        /// </summary>
        public CancellationTokenSource CancellationTokenSource { get; set; }

        private readonly List<IActionParameter> _scanParameters;
        private readonly LiveInstrumentViewModel _liveInstVm;

        public ScanPointsDriveHelper(List<IActionParameter> scanParameters, LiveInstrumentViewModel liveInstVm)
        {
            _scanParameters = scanParameters;
            _liveInstVm = liveInstVm;
        }

        /// <summary>
        /// The result is Success only if every scan succeeded, and NothingToDo only if every scan
        /// had nothing to do; any other mix is Failed. For example, [Success, NothingToDo] gives
        /// Failed. An empty list gives Success, because All is true for an empty sequence.
        /// </summary>
        public OperationResult Drive()
        {
            var instructionResults = ScanTheInstructions();
            if (instructionResults.All(result => result == OperationResult.Success))
            {
                return OperationResult.Success;
            }
            if (instructionResults.All(result => result == OperationResult.NothingToDo))
            {
                return OperationResult.NothingToDo;
            }

            return OperationResult.Failed;
        }

        private List<OperationResult> ScanTheInstructions()
        {
            var results = new List<OperationResult>();
            foreach (var instruction in _scanParameters.OfType<IScanInstructionSet>())
            {
                // A set with nothing to scan adds no result. A set that has points but is of
                // neither class also adds no result.
                if (instruction.HasThingsToScan)
                {
                    if (instruction is ActionParamRegions)
                    {
                        results.Add(Scan(AcType.PartAreaMeasure));
                    }
                    if (instruction is ActionParamPolyLinesCollection)
                    {
                        results.Add(Scan(AcType.PartPerimeterMeasure));
                    }
                }
            }
            return results;
        }

        private InstrumentAction GetCopyOfDesiredScanAction(LiveInstrumentInterface liveInst, AcType acType)
        {
            // The profile's action is copied, so setting parameters and transforming them does not
            // change the stored profile.
            return liveInst.CurrentProbingProfiles.GetActionByType(acType).MakeCopy();
        }

        /// <summary>
        /// Offers every parameter to the action and returns true if at least one was accepted. Scan
        /// treats an action that accepted none as failed.
        /// </summary>
        private bool SetScanParametersEqual(InstrumentAction desiredAction, List<IActionParameter> scanParameters)
        {
            bool scanPerimeters = false;
            foreach (var scanParameter in scanParameters)
            {
                if (desiredAction.SetParameterEqualTo(scanParameter))
                {
                    scanPerimeters = true;
                }
            }
            return scanPerimeters;
        }

        private OperationResult Scan(AcType acType)
        {
            var liveInst = _liveInstVm.LiveInstrument;
            InstrumentAction action = GetCopyOfDesiredScanAction(liveInst, acType);
            if (!SetScanParametersEqual(action, _scanParameters))
            {
                return OperationResult.Failed;
            }
            // Only the copied action's parameters are changed. Transforming comes first, then
            // scaling.
            TransformAndScale(action.parameters);

            var cancelToken = CancellationTokenSource?.Token ?? CancellationToken.None;
            var success = liveInst.MeasureScanPerimetersAndWaitForResults(action, cancelToken);
            if (!success)
            {
                return OperationResult.Failed;
            }

            return OperationResult.Success;
        }

        /// <summary>
        /// This is the reciprocal of the millimetre-to-inch factor, computed once for the whole
        /// type.
        /// </summary>
        private static readonly double _millimetersToInch = 1.0 / UnitOfLength.GetConversionFactor(UnitOfLength.UnitType.Millimeters, UnitOfLength.UnitType.Inches);

        /// <summary>Machine coordinates in inches, as the scan parameters expect.</summary>
        private NVector3 TransformAndScale(NVector3 point) => _millimetersToInch * _liveInstVm.MapMeasToMach(point);

        private void TransformAndScale(List<IActionParameter> scanParameters)
        {
            var liveInst = _liveInstVm.LiveInstrument;
            foreach (var parameter in scanParameters.OfType<ITransformableParameter>())
            {
                // Each point goes first through the instrument view model's measurement-to-machine
                // mapping, and is then multiplied by the unit factor.
                parameter.TransformAndScale(TransformAndScale);
            }
            foreach (var parameter in scanParameters.OfType<IScalableParameter>())
            {
                // Scalable parameters are scaled to the live instrument's own units.
                parameter.Scale(liveInst.InstUnits);
            }
        }
    }
}

/*
 * Runs an automatic measurement of a point group for a set number of passes. PreFlightCheck
 * gathers every reason the run cannot start. Drive then, on each pass, adds a new measurement
 * cycle through a command and hands that cycle and the group's reference points to a
 * MeasurePointsInCycleOperation that shares this operation's cancellation source. It shows that
 * operation's result as a toast and waits the configured delay. GetResultMessage turns each result
 * into the text shown to the user.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using GARSALIA.Geometry;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Commands.Instruments;
using UI.BusinessLogic.Helpers;
using UI.Localization;

namespace UI.BusinessLogic.ViewModels.Toys.PlayToys
{
    public class AutoMeasureOperation : IInstrumentOperation, IInstrumentOperationMessageStrings, IHavePreFlightCheck, ICancelable
    {
        private readonly AutoMeasurePoints _pointGroupMeasurement;
        private readonly int _numberOfPasses;
        private readonly double _delayBetweenPasses;
        /// <summary>
        /// Pass count and delay are copied here, so later edits to the point group don't affect an
        /// operation already built.
        /// </summary>
        public AutoMeasureOperation(AutoMeasurePoints autoMeasPoints)
        {
            _pointGroupMeasurement = autoMeasPoints;
            _numberOfPasses = autoMeasPoints.NumberOfPasses;
            _delayBetweenPasses = autoMeasPoints.DelayBetweenPasses;
        }

        public OperationDriveStatus PreFlightCheck(LiveInstrumentViewModel liveInstVm)
        {
            var status = new OperationDriveStatus();

            var canDrive = liveInstVm.LiveInstrument.CanDriveToPoint;
            var instrumentToyName = liveInstVm.InstrumentToy.Name;
            // Both checks run and each adds its own failure, so one status can carry two failures
            // at once.
            if (!canDrive)
            {
                status.AddFailure(() => string.Format(CommandStrings.__0__cannot_drive_to_points_, instrumentToyName));
            }

            if (!GetReferencePoints().Any())
            {
                status.AddFailure(() => MeasurePointsInCycleOperation.GetNoReferencePointsErrorMessage(_pointGroupMeasurement));
            }
          
            return status;
        }

        public OperationResult Drive(LiveInstrumentViewModel liveInstVm)
        {
            // With zero passes the loop is skipped and Success is returned.
            // CancellationTokenSource must be assigned before this runs, since every pass reads
            // it.
            for (int i = 0; i < _numberOfPasses; i++)
            {
                if (CancellationTokenSource.IsCancellationRequested)
                {
                    break;
                }
                var newCycleCommand = new AddMeasurementCycleCommand(liveInstVm.Facade, _pointGroupMeasurement);
                // Blocks until the cycle exists. A failed command has already reported its own
                // message, so only the exception is thrown here.
                newCycleCommand.Run().Wait();
                if (!newCycleCommand.LastResult)
                {
                    // Message is covered by newCycleCommand
                    throw new FailedToDriveException();
                }
                var pointMeasurementCycle = newCycleCommand.NewToy;
                // Reference points are gathered again on each pass from the current bucket
                // contents.
                var reductionPoints = GetReferencePoints();
                var driveToPointOperation = new MeasurePointsInCycleOperation(pointMeasurementCycle, reductionPoints)
                {
                    CancellationTokenSource = CancellationTokenSource
                };

                InstrumentOperationResultsToaster.ShowToast(driveToPointOperation.Drive(liveInstVm), liveInstVm, driveToPointOperation);
                // The delay is given in seconds and converted to whole milliseconds by truncation:
                // 1.5 s waits 1500 ms, and 0.0009 s waits 0 ms. It also runs after the last pass.
                Task.Delay((int)(_delayBetweenPasses * 1000), CancellationTokenSource.Token).Wait();
            }
            return OperationResult.Success;
        }

        private IEnumerable<NVector3> GetReferencePoints()
        {
            // This is ridiculous and will only work in rare cases of a single output point, but the simple version of taking all descendent point points leads to duplicate high accuracy measuring runs taking place in layered scenarios, without much time and effort now this is what we have
            return _pointGroupMeasurement.GetTouchstoneBucket()
              .GetChildToysOfTypeAndDrillContainers<IPointReducible>().Select(pr => pr.GetReduciblePoint());
        }
        /// <summary>
        /// Each known result maps to a formatted message, and Cancelled uses ResultsLabel; any
        /// other value throws ArgumentOutOfRangeException.
        /// </summary>
        public string GetResultMessage(OperationResult operationResult, string instrumentName)
        {
            string result;
            switch (operationResult)
            {
                case OperationResult.Success:
                    result = string.Format(CommandStrings.__0__successfully_measured_, _pointGroupMeasurement.Name);
                    break;
                case OperationResult.Failed:
                    result = string.Format(CommandStrings.__0__failed_for__1__, Strings.Automeasure, instrumentName);
                    break;
                case OperationResult.NothingToDo:
                    result = CommandStrings.Nothing_to_Measure;
                    break;
                case OperationResult.Cancelled:
                    result = string.Format(CommandStrings.Canceling__0____, ResultsLabel);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            return result;
        }

        public string ResultsLabel => CommandStrings.Automeasure_Results;

        public CancellationTokenSource CancellationTokenSource { get; set; }
    }
}

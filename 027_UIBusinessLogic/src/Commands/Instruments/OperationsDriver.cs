/*
 * Drives a list of operations on one instrument and reduces their results to a single
 * OperationResult. CanDrive must succeed first: it runs a fresh DriverPreFlightCheck and saves the
 * live instrument view model. Without that, Drive returns Failed. Drive runs the runnable
 * operations in order. It links each cancelable operation to the caller's token and waits for
 * instrument callbacks after each one. It toasts each result and then merges them. The final
 * result is saved in LastDriveResult, which ResultsInspector reads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UI.BusinessLogic.ViewModels;
using UI.BusinessLogic.ViewModels.Toys.PlayToys;
using UI.Interfaces.Data;
using GARSALIA.Data.Metrology.Play_Toys;
using GARSALIA.Data.Metrology;
using JetBrains.Annotations;

namespace UI.BusinessLogic.Commands.Instruments
{
    /// <summary>
    /// Marks a run that cannot produce a result. DriveOperation maps it to Failed, and when
    /// MergeResults throws it, Drive's general catch does the same.
    /// </summary>
    public class FailedToDriveException : Exception
    {
        public FailedToDriveException()
        {
        }
    }

    public class OperationsDriver : IOperationsDriver
    {
        /// <summary>
        /// Two drivers count as equal when they have the same runtime type and equal instruments. A
        /// null instrument hashes to 0, so sets and dictionaries treat drivers for the same
        /// instrument as one key.
        /// </summary>
        public static IEqualityComparer<OperationsDriver> EqualityOnInstrument { get; } = new InstrumentEqualityComparer();

        private LiveInstrumentViewModel _liveInstrumentVm;

        private sealed class InstrumentEqualityComparer : IEqualityComparer<OperationsDriver>
        {
            public bool Equals(OperationsDriver x, OperationsDriver y)
            {
                if (ReferenceEquals(x, y))
                {
                    return true;
                }

                if (x == null)
                {
                    return false;
                }

                if (y == null)
                {
                    return false;
                }

                if (x.GetType() != y.GetType())
                {
                    return false;
                }

                return Equals(x.Instrument, y.Instrument);
            }

            public int GetHashCode(OperationsDriver obj)
            {
                return obj.Instrument?.GetHashCode() ?? 0;
            }
        }

        public OperationsDriver(Instrument instrument, IInstrumentOperation instrumentOperation)
        {
            Instrument = instrument;
            // Starts with a single operation. The list is returned by reference, so operations
            // appended before CanDrive are checked and driven as well.
            Operations = new List<IInstrumentOperation>{instrumentOperation};
        }

        [CanBeNull]
        private DriverPreFlightCheck PreFlightCheck { get; set; }

        public List<IInstrumentOperation> Operations { get; }
        public Instrument Instrument { get; }
        public OperationResult LastDriveResult { get; private set; }
        
        public bool CanDrive(IFacade facade)
        {
            // Each call replaces the previous pre-flight check, so Runnable always reflects the
            // latest check.
            PreFlightCheck = new DriverPreFlightCheck(Instrument, Operations);
            var canDrive = PreFlightCheck.RunChecks(facade);
          
            if (canDrive)
            {
                _liveInstrumentVm = PreFlightCheck.InstrumentConnectionStatus.LiveInstrumentVm;
            }

            return canDrive;
        }

        public OperationResult Drive(CancellationToken cancelToken)
        {
            // Drive without a successful CanDrive is reported as Failed, and LastDriveResult is
            // set to match.
            if (_liveInstrumentVm == null || PreFlightCheck == null)
            {
                return Failed();
            }

            try
            {
                var driveResult = Drive_Internal(cancelToken);
                return SetResult(driveResult);
            }
            catch (OperationCanceledException)
            {
                return Cancelled();
            }
            catch
            {
                return Failed();
            }
        }

        private OperationResult Failed()
        {
            return SetResult(OperationResult.Failed);
        }

        private OperationResult Cancelled()
        {
            return SetResult(OperationResult.Cancelled);
        }

        private OperationResult SetResult(OperationResult scanResult)
        {
            LastDriveResult = scanResult;
            return scanResult;
        }

        private OperationResult Drive_Internal(CancellationToken cancelToken)
        {
            var results = new List<OperationResult>();

            // Warn about any inoperable actions
            PreFlightCheck.ToastAnyWarnings();

            // Operations run in list order. One that fails does not stop the ones after it; only
            // cancellation does.
            foreach (IInstrumentOperation operation in Operations)
            {
                if (NotRunnable(operation))
                {
                    // No can do
                    continue;
                }

                // The cancellation check comes only after the skip check, so skipped operations
                // never raise cancellation.
                cancelToken.ThrowIfCancellationRequested();

                if (operation is ICancelable instrumentOperation)
                {
                    // The linked source lets the operation observe the caller's token while it
                    // runs.
                    instrumentOperation.CancellationTokenSource = CancellationTokenSource.CreateLinkedTokenSource(cancelToken);
                }

                var operationResult = DriveOperation(operation);
                results.Add(operationResult);
                UI.BusinessLogic.ViewModels.Toys.PlayToys.InstrumentOperationResultsToaster.ShowToast(operationResult, _liveInstrumentVm, operation);
            }

            return MergeResults(results);
        }

        private bool NotRunnable(IInstrumentOperation instruction)
        {
            return !PreFlightCheck.Runnable.Contains(instruction);
        }

        private OperationResult DriveOperation(IInstrumentOperation operation)
        {
            try
            {
                // Cancellation and FailedToDriveException become results for this operation alone.
                // Other exceptions leave the loop and turn the whole drive into Failed.
                return operation.Drive(_liveInstrumentVm);
            }
            catch (OperationCanceledException)
            {
                return OperationResult.Cancelled;
            }
            catch (FailedToDriveException)
            {
                return OperationResult.Failed;
            }
            finally
            {
                // The finally block waits on the live view model for instrument changes even after
                // a failure, so the next operation starts only once that wait returns.
                WaitForAnyInstrumentCallbacks();
            }
        }

        private void WaitForAnyInstrumentCallbacks()
        {
            _liveInstrumentVm.WaitForInstrumentChanges();
        }

        /// <summary>
        /// Merges multiple results in to an overall single result.
        /// </summary>
        public static OperationResult MergeResults(List<OperationResult> results)
        {
            // Precedence is: no results, then any Cancelled, then any Success, then all equal. For
            // example [Failed, Success] gives Success, and [NothingToDo, NothingToDo] gives
            // NothingToDo. [Failed, NothingToDo] throws FailedToDriveException.
            if (!results.Any())
                return OperationResult.NothingToDo;

            if (results.Any(result => result == OperationResult.Cancelled))
            {
                return OperationResult.Cancelled;
            }

            if (results.Any(result => result == OperationResult.Success))
            {
                return OperationResult.Success;
            }

            if (AllResultsAreSameOrFailed(results, out var operationResult))
            {
                return operationResult;
            }

            return OperationResult.Failed;
        }

        private static bool AllResultsAreSameOrFailed(List<OperationResult> results, out OperationResult operationResult)
        {
            var allResults = results.Select(result => (int) result).ToList();
            // Indexing the first element is safe only because MergeResults has already returned on
            // an empty list.
            var firstResult = allResults[0];

            if (allResults.Skip(1).All(intVal => intVal == firstResult))
            {
                operationResult = (OperationResult) firstResult;
                return true;
            }

            throw new FailedToDriveException();
        }
        
        /// <summary>
        /// Needs CanDrive to have run first, because PreFlightCheck is null until then.
        /// </summary>
        public string GetFailureMessages()
        {
            return PreFlightCheck.GetFailureMessages();
        }
    }
}

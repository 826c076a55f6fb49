/*
 * Measures a cycle's target points with a live instrument, one point at a time. Drive first
 * deletes earlier results that match the targets, makes the cycle the instrument's measurement
 * target and prepares the instrument; each of these steps throws FailedToDriveException on
 * failure. It then drives to each point and measures it with a TakeMeasurementOperation, and
 * merges the per-point results through OperationsDriver.MergeResults. PreFlightCheck reports a
 * failure when there are no targets, and the message strings describe the outcome for the toast.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Instruments;
using GARSALIA.Instruments.Interface;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Commands.Instruments;
using UI.BusinessLogic.Helpers;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.ViewModels.Toys.PlayToys;

public class MeasurePointsInCycleOperation : IInstrumentOperation, IInstrumentOperationMessageStrings, ICancelable, IHavePreFlightCheck
{
    private readonly PointGroupMeasurementCycle _cycle;
    private readonly List<NVector3> _targets;
    private readonly PointGroupMeasurement _parentPointGroupMeasurement;

    public MeasurePointsInCycleOperation(PointGroupMeasurementCycle cycle, IEnumerable<NVector3> targets)
    {
        _cycle = cycle;
        // The parent PointGroupMeasurement is used only to name it in the no-targets message.
        _parentPointGroupMeasurement = cycle.GetFirstInstanceOfTypeInFirstPathToRoot<PointGroupMeasurement>();
        // Materialized once so DeletePreviousResults, Drive and PreFlightCheck all see the same
        // points.
        _targets = targets.ToList();
    }

    public OperationResult Drive(LiveInstrumentViewModel liveInstVm)
    {
        var facade = liveInstVm.Facade;
        var inst = liveInstVm.InstrumentToy;

        DeletePreviousResults(facade);
        SetCycleAsMeasurementTarget(facade, inst);

        PrepareInstrumentForDrive(liveInstVm);

        var driveResults = new List<OperationResult>();

        var takeMeasurementOp = new TakeMeasurementOperation();
        foreach (var pt in _targets)
        {
            // Checked before each point, so a cancel takes effect before the next drive starts. It
            // throws instead of returning Cancelled. The property is read without a null check, so
            // it has to be set before Drive runs.
            if (CancellationTokenSource.IsCancellationRequested)
                throw new OperationCanceledException();

            var driveOp = new DriveToPointOperation(pt);
            var opRes = driveOp.Drive(liveInstVm);

            // When the drive fails, the measurement is skipped and opRes keeps the drive's result.
            if (opRes == OperationResult.Success)
                opRes = takeMeasurementOp.Drive(liveInstVm);

            if (opRes != OperationResult.Success)
            {
                // to continue where we left off after incorrectly aiming
                liveInstVm.MeasurementController.NextMeasurementName =
                    liveInstVm.MeasurementController.NextMeasurementName.IncrementName(1);
            }

            // One entry per target, in target order, including failed ones.
            driveResults.Add(opRes);
        }

        return OperationsDriver.MergeResults(driveResults);
    }

    private static void PrepareInstrumentForDrive(LiveInstrumentViewModel liveInstVm)
    {
        if (!liveInstVm.LiveInstrument.PrepareInstrumentForDrivenMeasurement())
            throw new FailedToDriveException();
    }

    /// <summary>
    /// Command failures show up only through LastException, which is turned into
    /// FailedToDriveException after the command has finished.
    /// </summary>
    private void ThrowAnyCommandExceptions(ICommandBase cmd)
    {
        if (cmd.LastException != null)
            throw new FailedToDriveException();
    }

    private void DeletePreviousResults(IFacade facade)
    {
        var entitiesToDelete = new List<Toy>();
        foreach (var pt in _targets)
        {
            // Each target contributes the entities of the first result item whose nominal point
            // matches it within tolerance. When CycleResultItems is null, nothing is collected and
            // the delete runs on an empty set.
            var resultItem = _cycle
                .CycleResultItems?
                .FirstOrDefault(r => r.Nominal.GetReduciblePoint().IsEqualWithinTolerance(pt));
            if (resultItem != null)
                entitiesToDelete.AddRange(resultItem.EntitiesToDelete);
        }

        var deleteCommand = new DeleteCommand(facade, entitiesToDelete.Select(t=>t.GetFirstHolderOfMe()), DeletionMode.Default);

        // Wait blocks until the deletion finishes, so the cycle is set as target only afterwards.
        deleteCommand.Run().Wait();
        ThrowAnyCommandExceptions(deleteCommand);
    }

    private void SetCycleAsMeasurementTarget(IFacade facade, Instrument instrument)
    {
        var setCmd = new SetMeasurementTargetCommand(facade, instrument, _cycle);

        setCmd.Run().Wait();

        ThrowAnyCommandExceptions(setCmd);
    }

    public string GetResultMessage(OperationResult operationResult, string instrumentName)
    {
        var cycleName = _cycle.Name;
        string msg;
        switch (operationResult)
        {
            case OperationResult.Success:
                msg = string.Format(CommandStrings.__0__successfully_measured__1__, instrumentName, cycleName);
                break;
            case OperationResult.Failed:
                msg = string.Format(CommandStrings.__0__failed_to_measure__1_, instrumentName, cycleName);
                break;
            case OperationResult.Cancelled:
                msg = string.Format(CommandStrings.Canceling__0____, ResultsLabel);
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }

        return msg;
    }

    public string ResultsLabel => CommandStrings.Measure_Points_in_Cycle;

    public System.Threading.CancellationTokenSource CancellationTokenSource { get; set; }

    public OperationDriveStatus PreFlightCheck(LiveInstrumentViewModel liveInstVm)
    {
        var operationDriveStatus = new OperationDriveStatus();

        if (_targets.Any() == false)
            operationDriveStatus.AddFailure(() => GetNoReferencePointsErrorMessage(_parentPointGroupMeasurement));

        return operationDriveStatus;
    }

    public static string GetNoReferencePointsErrorMessage(PointGroupMeasurement parentPointGroupMeasurement) =>
        string.Format(CommandStrings.__0__has_no_reference_points_, parentPointGroupMeasurement.Name);
}

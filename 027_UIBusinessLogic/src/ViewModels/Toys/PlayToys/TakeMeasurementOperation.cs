/*
 * Takes a single measurement and maps TakeMeasurement's boolean outcome to Success or Failed.
 * MeasurePointsInCycleOperation uses it after driving to each point.
 */
using System;
using UI.BusinessLogic.Commands.Instruments;
using UI.Localization;

namespace UI.BusinessLogic.ViewModels.Toys.PlayToys;

public class TakeMeasurementOperation: IInstrumentOperation, IInstrumentOperationMessageStrings
{
    public OperationResult Drive(LiveInstrumentViewModel liveInstVm)
    {
        if (liveInstVm.LiveInstrument.TakeMeasurement() == false)
            return OperationResult.Failed;

        return OperationResult.Success;
    }

    /// <summary>
    /// Only Success, Failed and Cancelled have messages. NothingToDo and any other value throw
    /// ArgumentOutOfRangeException.
    /// </summary>
    public string GetResultMessage(OperationResult operationResult, string instrumentName)
    {
        string msg;
        switch (operationResult)
        {
            case OperationResult.Success:
                msg = string.Format(CommandStrings.__0__successfully_measured_point_, instrumentName);
                break;
            case OperationResult.Failed:
                msg = string.Format(CommandStrings.__0__failed_to_measure_point_, instrumentName);
                break;
            case OperationResult.Cancelled:
                msg = string.Format(CommandStrings.Canceling__0____, ResultsLabel);
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }

        return msg;
    }

    /// <summary>
    /// The label comes from PropertyStrings and is also used in the Cancelled message.
    /// </summary>
    public string ResultsLabel => PropertyStrings.Drive_to_Point;
}

/*
 * Turns the outcome of an instrument operation into a toast notification. The operation supplies
 * the localized title and message, and the result picks a severity and an icon resource key. The
 * payload is then published as a ShowToastEvent through the Prism event aggregator taken from the
 * IoC container.
 */
using System;
using Prism.Events;
using UI.BusinessLogic.Commands.Instruments;
using UI.BusinessLogic.ViewModels.Toasts;
using UI.Injection;
using UI.Interfaces;

namespace UI.BusinessLogic.ViewModels.Toys.PlayToys;

public static class InstrumentOperationResultsToaster
{
    /// <summary>
    /// The message is given the toy's name so the text names the instrument. Nothing is displayed
    /// here; subscribers to ShowToastEvent do the showing.
    /// </summary>
    public static void ShowToast(OperationResult result, LiveInstrumentViewModel instVm, IInstrumentOperationMessageStrings operationMessage)
    {
        var message = operationMessage.GetResultMessage(result, instVm.InstrumentToy.Name);
        var title = operationMessage.ResultsLabel;
        var severity = GetSeverity(result);
        var icon = GetInfoIcon(result);
        var payload = new ShowToastPayload(title, message, severity) { ToastIcon = icon };

        IoC.Current.Container.GetInstance<IEventAggregator>().GetEvent<ShowToastEvent>().Publish(payload);
    }

    /// <summary>
    /// NothingToDo is reported with Error severity, the same as Failed. A result outside the four
    /// listed cases throws ArgumentOutOfRangeException.
    /// </summary>
    private static ToastSeverity GetSeverity(OperationResult result)
    {
        switch (result)
        {
            case OperationResult.Success:
                return ToastSeverity.Success;
            case OperationResult.Failed:
                return ToastSeverity.Error;
            case OperationResult.NothingToDo:
                return ToastSeverity.Error;
            case OperationResult.Cancelled:
                return ToastSeverity.Warning;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// Returns a resource key name, not an image. NothingToDo and Cancelled share the exclamation
    /// icon.
    /// </summary>
    private static string GetInfoIcon(OperationResult result)
    {
        switch (result)
        {
            case OperationResult.Success:
                return "InfoIcon";
            case OperationResult.Failed:
                return "FailIcon";
            case OperationResult.NothingToDo:
                return "ExclamationIcon";
            case OperationResult.Cancelled:
                return "ExclamationIcon";
            default:
                throw new ArgumentOutOfRangeException();
        }
    }
}

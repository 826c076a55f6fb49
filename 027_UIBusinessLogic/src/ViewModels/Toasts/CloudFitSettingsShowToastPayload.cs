/*
 * Info toast for a cloud fit. It combines the caller's title and message with the Max and RMS of
 * the fit results, converted for display.
 */
using GARSALIA.Fitting;
using System;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.ViewModels.Toasts
{
    public class CloudFitSettingsShowToastPayload : ShowToastPayload
    {
        public CloudFitSettingsShowToastPayload(IFacade facade, FitResults fitResults, string toastTitle, string toastMessage)
        {
            Severity = ToastSeverity.Info;
            ToastID = fitResults;
            ToastIcon = "CloudIcon";
            ToastDuration = TimeSpan.FromSeconds(3);

            // Without results the facade is not touched and a null message becomes empty. With
            // results, the Max/RMS line follows the message on a new line.
            if (fitResults == null)
            {
                ToastMessage = toastMessage ?? "";
            }
            else
            {
                var converter = facade.Building.Converter;
                var max = converter.ToDisplay(fitResults.Max).DisplayValue;
                var rms = converter.ToDisplay(fitResults.Rms).DisplayValue;
                ToastMessage = $"{toastMessage}{Environment.NewLine}{Strings.Max}: {max}, {PropertyStrings.RMS}: {rms}";
            }

            ToastTitle = toastTitle;
            ToastFontSize = 18;
        }
    }
}

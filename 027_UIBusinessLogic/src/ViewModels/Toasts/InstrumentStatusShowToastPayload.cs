/*
 * Toast for an instrument status, keyed by the instrument view model. The status type picks the
 * toast's icon and color, and is exposed as a numeric id and as translated text.
 */
using GARSALIA.Instruments;
using UI.BusinessLogic.Helpers;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Localization;

// ReSharper disable once CheckNamespace
namespace UI.BusinessLogic.ViewModels.Toasts
{
    public class InstrumentStatusShowToastPayload : ShowToastPayload, IRemoveableStatusToast
    {
        /// <summary>
        /// This is the enum's underlying integer value.
        /// </summary>
        public int StatusTypeId => (int)StatusType;

        public string? StatusTypeMessage =>
            EnumHelper.GetLocalizationKey(StatusType).Translate();

        public hudStatusType StatusType { get; }

        public InstrumentStatusShowToastPayload(IInstrumentToyViewModel inst, string title, string message, hudStatusType type, ToastSeverity severity)
        {
            ToastID = inst;
            StatusType = type;
            // Zero replaces the base four-second default.
            ToastDuration = TimeSpan.Zero;
            ToastMessage = message;
            ToastTitle = title;
            Severity = severity;

            ToastColor = "InformationalToastIconBrush";
            ToastIcon = "InfoIcon";

            // Conformance failures get the exclamation icon and errors get the fail icon, both
            // with the light error brush. Every other type keeps the info icon and color set
            // above.
            switch (type)
            {
                case hudStatusType.eStatusTypeISO_IEC_GUIDE_98_conformance_failure:
                    ToastIcon = "ExclamationIcon";
                    ToastColor = "LightErrorBrush";
                    break;
                case hudStatusType.eStatusTypeError:
                    ToastIcon = "FailIcon";
                    ToastColor = "LightErrorBrush";
                    break;
            }
        }
    }
}

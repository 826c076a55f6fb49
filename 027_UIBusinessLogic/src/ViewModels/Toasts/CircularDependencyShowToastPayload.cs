/*
 * Warning toast shown for four seconds, with a fixed circular-dependency title and the caller's
 * notice as its message.
 */
using UI.Interfaces;
using UI.Localization;

namespace UI.BusinessLogic.ViewModels.Toasts
{
    public class CircularDependencyShowToastPayload : ShowToastPayload
    {
        public CircularDependencyShowToastPayload(string notice)
        {
            ToastDuration = TimeSpan.FromSeconds(4);
            ToastMessage = notice;
            ToastTitle = PropertyStrings.Circular_Dependency_Blocked_;
            Severity = ToastSeverity.Warning;
        }
    }
}

// ReSharper disable once CheckNamespace

using System;
using UI.Interfaces;

namespace UI.BusinessLogic.ViewModels.Toasts
{
    public class TopShowToastPayload : ShowToastPayload
    {
        /// <summary>
        /// Shows the message at the top in 25-point text; title and severity stay at their unset
        /// defaults.
        /// </summary>
        public TopShowToastPayload(string message)
        {
            ToastDuration = TimeSpan.FromSeconds(4.0);
            ToastMessage = message;
            ToastFontSize = 25;
            Location = ToastLocation.Top;
        }
    }
}

/*
 * Base toast payload: a view model carrying the text, severity, look, duration, location and
 * identity of a toast. Its defaults are overwritten by subclasses in their constructors. The
 * static helpers build a save-result toast and publish it as a ShowToastEvent through the Prism
 * event aggregator resolved from the IoC container.
 */
using Prism.Events;
using System;
using System.IO;
using System.Timers;
using Timer = System.Timers.Timer;
using UI.BusinessLogic.ViewModels.Base;
using UI.Injection;
using UI.Interfaces;
using UI.Localization;

namespace UI.BusinessLogic.ViewModels.Toasts
{
    public class ShowToastPayload : GarsaliaLightVmBase, IToast
    {
        public string? ToastColor { get; set; } = "PrimaryForegroundBrush";

        public double ToastHeight { get; set; } = 34;

        public double ToastFontSize { get; set; } = 12;

        // ReSharper disable once InconsistentNaming
        public string ToastIcon { get; set; } = "ExclamationIcon";

        public double ToastIconHeight { get; set; } = 14;

        public TimeSpan ToastDuration { get; set; } = TimeSpan.FromSeconds(4);

        public ShowToastPayload() { }
        /// <summary>
        /// Leaves the title null and chains to the title-and-message constructor.
        /// </summary>
        public ShowToastPayload(string message, ToastSeverity severity = ToastSeverity.Notification) : this(null, message, severity) { }
        public ShowToastPayload(string? title, string message, ToastSeverity severity = ToastSeverity.Notification)
        {
            ToastTitle = title;
            ToastMessage = message;
            Severity = severity;
        }

        public ToastSeverity Severity { get; set; }

        public string? ToastMessage { get; set; }

        public string? ToastTitle { get; set; }

        public object? ToastID { get; set; }

        public Timer? StartTimer { get; set; }

        public Timer? StopTimer { get; set; }

        public bool Done { get; set; }

        public bool ShouldRefresh { get; set; }

        public ToastLocation Location { get; set; }

        public static void ToastSuccessfulSave(string filepath)
        {
            // Only the file name is shown: for "reports/part.dat" the message receives "part.dat".
            var toast = new ShowToastPayload(PropertyStrings.SaveSuccessful, 
                string.Format(PropertyStrings.FileSavedSuccessfully, Path.GetFileName(filepath)), ToastSeverity.Info)
            {
                ToastIcon = "InfoIcon"
            };

            // When the container yields no aggregator, the null-conditional call skips publishing
            // and the toast is dropped.
            var eventAggregator = IoC.Current.Container.GetInstance<IEventAggregator>();
            eventAggregator?.GetEvent<ShowToastEvent>().Publish(toast);
        }

        public static void ToastUnsuccessfulSave(string filepath)
        {
            // Same pattern as a successful save, but with Warning severity and the fail icon.
            var toast = new ShowToastPayload(CommandStrings.TheFileCouldNotBeSaved,
                string.Format(CommandStrings.TheFileCouldNotBeSaved, Path.GetFileName(filepath)), ToastSeverity.Warning)
            {
                ToastIcon = "FailIcon"
            };

            var eventAggregator = IoC.Current.Container.GetInstance<IEventAggregator>();
            eventAggregator?.GetEvent<ShowToastEvent>().Publish(toast);
        }
    }
}

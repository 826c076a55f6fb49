/*
 * Lets the user pick a .dfq target through the injected save-file service, then exports toy view
 * models to that file and reports failures as an error toast. ShowAndExport calls Show first and
 * stops if the dialog was cancelled; otherwise it runs Exporter.Export. A thrown exception and any
 * non-success status both end in ShowUnableToExportToast, which publishes the toast on the event
 * aggregator.
 */
using Prism.Events;
using System.Collections.Generic;
using System.Windows.Controls;
using UI.Interfaces.Data;
using UI.Interfaces.Settings;
using UI.Injection;
using UI.Injection.Services.Interfaces;
using UI.Localization;
using GARSALIA.Data.Metrology.Tolerance;
using UI.Interfaces;
using UI.BusinessLogic.ViewModels.Toasts;

namespace UI.BusinessLogic.Models.QDAS
{
    public static class ExportDialog
    {
        /// <summary>
        /// Shows a dialog to export a selection of Toys as a DFQ
        /// </summary>
        public static void ShowAndExport(IFacade facade, IEnumerable<IToyViewModel> toyVms, IDefaultTolerances defaultTolerances, out string fileName, bool openFolder = true)
        {
            var dialog = Show(null, true);
            // fileName is assigned before the cancel check, so a cancelled dialog hands the caller
            // null, because Show clears FileName in that case.
            fileName = dialog.FileName;

            if (!dialog.PreviousShowDialogResult)
                return;

            ExportStatus res;
            try
            {
                 res = Exporter.Export(facade, toyVms, dialog.FileName, true, facade.Settings, defaultTolerances, openFolder: openFolder);
            }
            catch
            {
                // Any exception becomes ExportStatus.ExceptionThrown, so it is reported through
                // the same toast path instead of propagating to the caller.
                res = ExportStatus.ExceptionThrown;
            }

            if (res != ExportStatus.Success)
                ShowUnableToExportToast(res);
        }

        private static void ShowUnableToExportToast(ExportStatus exportStatus)
        {
            ShowToastPayload toastPayload = new(
                            PropertyStrings.Unable_to_Export_QDAS,
                            exportStatus.GetExportErrorMessage()!,
                            UI.Interfaces.ToastSeverity.Error);

            // The toast goes out on the container's IEventAggregator as a ShowToastEvent, so
            // whichever subscriber handles that event displays it.
            IoC.Current.Container.GetInstance<IEventAggregator>().GetEvent<ShowToastEvent>().Publish(toastPayload);
        }

        public static ISaveFileService Show(string currentFilePath = null, bool overwritePrompt = false)
        {
            var browserService = IoC.Current.Container.GetInstance<ISaveFileService>();
            browserService.DefaultExt = "dfq";
            browserService.Filter = "DFQ (*.dfq)|*.dfq";
            browserService.AddExtension = true;
            browserService.OverwritePrompt = true;
            browserService.PromptTitle = Strings.Export_to_QDAS;
            if(!string.IsNullOrWhiteSpace(currentFilePath))
                browserService.FileName = currentFilePath;

            // This assignment replaces the true set above, so the caller's overwritePrompt
            // argument decides whether overwriting asks for confirmation.
            browserService.OverwritePrompt = overwritePrompt;

            // A null ShowDialog result counts as a cancel, just like false. FileName is then
            // cleared, so callers get a null name rather than a stale path.
            if (!(browserService.ShowDialog() ?? false))
            {
                browserService.FileName = null;
                return browserService;
            }
            return browserService;
        }

    }
}

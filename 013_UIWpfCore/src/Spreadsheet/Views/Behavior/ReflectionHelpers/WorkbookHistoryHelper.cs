/*
 * Turns workbook undo history off for a scope and back on when that scope ends. DisableHistory
 * hands back a disposable object whose constructor clears the history's private isEnabled field
 * and whose Dispose sets it to true. The field is written through a ref, so no property setter
 * runs, and a failed write is only logged.
 */
using System;
using System.Data;
using Telerik.Windows.Documents.Spreadsheet.History;
using UI.BusinessLogic.Helpers.FasterReflection;
using GARSALIA.Logging;

namespace UI.WpfCore.Spreadsheet.Views.Behavior.ReflectionHelpers
{
    public static class WorkbookHistoryHelper
    {
        private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("WorkbookHistoryHelper");

        private static void SetHistoryEnabledWithoutSideEffects(WorkbookHistory history, bool enabled)
        {
            try
            {
                // Writes the private field directly through a ref returned by the accessor; any
                // failure is caught, logged at debug level, and leaves the state as it was.
                ref var isEnabled = ref FieldAccessorProvider.FA.GetFieldRef<WorkbookHistory, bool>(history, "isEnabled");
                isEnabled = enabled;
            }
            catch (Exception ex)
            {
                logger.Debug("Error setting history enabled state: " + ex.Message);
            }

        }

        /// <summary>
        /// Disables History and Returns an IDisposable Object.
        /// Dispose of the object to Re-Enable History
        /// </summary>
        /// <param name="history"></param>
        /// <returns></returns>
        public static IDisposable DisableHistory(WorkbookHistory history)
        {
            if (history == null)
            {
                throw new NoNullAllowedException();
            }

            // Dispose always sets the field to true, even if history was already off before this
            // call.
            return new HistoryEnabler(history);
        }

        /// <summary>
        /// Holds the history it was given; history is off from construction until Dispose.
        /// </summary>
        private class HistoryEnabler : IDisposable
        {
            private readonly WorkbookHistory _history;

            public HistoryEnabler(WorkbookHistory history)
            {
                _history = history;
                DisableHistory();
            }

            private void DisableHistory()
            {
                SetHistoryEnabledWithoutSideEffects(_history, false);
            }

            private void EnableHistory()
            {
                SetHistoryEnabledWithoutSideEffects(_history, true);
            }

            public void Dispose()
            {
                EnableHistory();
            }
        }

    }
}

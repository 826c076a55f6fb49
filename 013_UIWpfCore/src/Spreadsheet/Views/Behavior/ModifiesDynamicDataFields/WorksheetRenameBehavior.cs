/*
 * Reports worksheet renames in the spreadsheet's current workbook to the view model's
 * DynamicCellsUiCollectionManager as old and new names. NameChanged only provides the sender, so a
 * dictionary holds each subscribed worksheet's last known name to supply the old name. Worksheets
 * are subscribed when a workbook is attached and as sheets are added, and unsubscribed when
 * removed. On WorkbookChanged or detach, the previous workbook and all its sheets are released.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows;
using Microsoft.Xaml.Behaviors;
using GARSALIA.Core;
using GARSALIA.Logging;
using Telerik.Windows.Controls;
using Telerik.Windows.Documents.Spreadsheet.Model;
using UI.BusinessLogic.ViewModels.Spreadsheet;

namespace UI.WpfCore.Spreadsheet.Views.Behavior.ModifiesDynamicDataFields
{
    public class WorksheetRenameBehavior : Behavior<RadSpreadsheet>
    {
        public static readonly DependencyProperty ViewModelProperty =
            DependencyProperty.Register("ViewModel", typeof(SpreadsheetViewModel), typeof(WorksheetRenameBehavior), new PropertyMetadata(null));

        private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("WorksheetRenameBehavior");

        /// <summary>
        /// Serves as both the set of worksheets with a NameChanged handler and the name each had at
        /// subscription or at its last rename.
        /// </summary>
        private readonly Dictionary<Worksheet, string> _subscribedWorksheets = [];
        /// <summary>
        /// Remembers the hooked workbook so that WorkbookChanged can detach from it after
        /// AssociatedObject.Workbook already points to the new one.
        /// </summary>
        private Workbook _currentWorkbook;

        public SpreadsheetViewModel ViewModel
        {
            get => (SpreadsheetViewModel)GetValue(ViewModelProperty);
            set => SetValue(ViewModelProperty, value);
        }

        private DisposableDebug Log([CallerMemberName] string callerName = "")
        {
            return new DisposableDebug(logger, null, callerName);
        }

        protected override void OnAttached()
        {
            using (Log())
            {
                base.OnAttached();
                AssociatedObject.WorkbookChanged += Spreadsheet_WorkbookChanged;
                // A null workbook is skipped here and attached later by
                // Spreadsheet_WorkbookChanged.
                if (AssociatedObject.Workbook != null)
                {
                    AttachToWorkbook(AssociatedObject.Workbook);
                }
            }
        }

        private void Spreadsheet_WorkbookChanged(object sender, EventArgs e)
        {
            using (Log())
            {
                // The old workbook is released first, so its sheets' handlers and names are gone
                // before the new workbook's sheets are added.
                if (_currentWorkbook != null)
                {
                    DetachFromWorkbook(_currentWorkbook);
                }

                if (AssociatedObject.Workbook != null)
                {
                    AttachToWorkbook(AssociatedObject.Workbook);
                }
            }
        }

        private void AttachToWorkbook(Workbook workbook)
        {
            using (Log())
            {
                _currentWorkbook = workbook;
                workbook.ActiveSheetChanged += Workbook_ActiveSheetChanged;
                // Covers sheets that already exist. Sheets added later arrive through
                // Sheets_Changed.
                foreach (Worksheet worksheet in workbook.Worksheets)
                {
                    SubscribeToWorksheetEvents(worksheet);
                }

                workbook.Sheets.Changed += Sheets_Changed;
            }
        }

        private void DetachFromWorkbook(Workbook workbook)
        {
            using (Log())
            {
                workbook.ActiveSheetChanged -= Workbook_ActiveSheetChanged;
                UnsubscribeFromAllWorksheets();
                workbook.Sheets.Changed -= Sheets_Changed;
                _currentWorkbook = null;
            }
        }

        private void SubscribeToWorksheetEvents(Worksheet worksheet)
        {
            // The ContainsKey guard keeps at most one NameChanged handler per worksheet, even if a
            // sheet is reported more than once.
            if (_subscribedWorksheets.ContainsKey(worksheet))
            {
                return;
            }

            worksheet.NameChanged += Worksheet_NameChanged;
            _subscribedWorksheets.Add(worksheet, worksheet.Name);
            logger.Debug($"Subscribed to events for worksheet: {worksheet.Name}");
        }

        private void UnsubscribeFromWorksheetEvents(Worksheet worksheet)
        {
            if (!_subscribedWorksheets.ContainsKey(worksheet))
            {
                return;
            }

            worksheet.NameChanged -= Worksheet_NameChanged;
            _subscribedWorksheets.Remove(worksheet);
            logger.Debug($"Unsubscribed from events for worksheet: {worksheet.Name}");
        }

        private void UnsubscribeFromAllWorksheets()
        {
            using (Log())
            {
                // Iterates over a copy because UnsubscribeFromWorksheetEvents removes entries.
                // Removing from the dictionary being enumerated would throw
                // InvalidOperationException.
                foreach (KeyValuePair<Worksheet, string> worksheet in new Dictionary<Worksheet, string>(_subscribedWorksheets))
                {
                    UnsubscribeFromWorksheetEvents(worksheet.Key);
                }

                _subscribedWorksheets.Clear();
            }
        }

        private void Workbook_ActiveSheetChanged(object sender, EventArgs e)
        {
            using (Log())
            {
                logger.Debug($"Active sheet changed to: {AssociatedObject.ActiveWorksheet?.Name}");
            }
        }

        private void Sheets_Changed(object sender, SheetCollectionChangedEventArgs e)
        {
            using (Log())
            {
                // The changed sheet is read from the event args' field named "sheet" through the
                // reflection helper. Any result that is not a Worksheet, including null, ends the
                // handler.
                if (UI.BusinessLogic.Helpers.FasterReflection.FieldAccessorProvider.FA.GetFieldRef<SheetCollectionChangedEventArgs, Sheet>(e, "sheet") is not Worksheet worksheet)
                {
                    return;
                }

                // Only Add and Remove are handled; other change types leave subscriptions as they
                // are.
                if (e.ChangeType == SheetCollectionChangeType.Add)
                {
                    logger.Debug($"Sheet added: {worksheet.Name}");
                    SubscribeToWorksheetEvents(worksheet);
                }
                else if (e.ChangeType == SheetCollectionChangeType.Remove)
                {
                    logger.Debug($"Sheet removed: {worksheet.Name}");
                    UnsubscribeFromWorksheetEvents(worksheet);
                }
            }
        }

        private void Worksheet_NameChanged(object sender, EventArgs e)
        {
            if (sender is Worksheet worksheet)
            {
                using (Log())
                {
                    // The sender always has an entry, since the handler is only added together
                    // with it. The stored name is updated before forwarding, so renames A to B
                    // then B to C are reported as A→B and then B→C.
                    string oldName = _subscribedWorksheets[worksheet];
                    string newName = worksheet.Name;
                    _subscribedWorksheets[worksheet] = newName;
                    HandleWorksheetRenamed(oldName, newName);
                }
            }
        }

        private void HandleWorksheetRenamed(string oldName, string newName)
        {
            ViewModel.DynamicCellsUiCollectionManager.OnWorksheetRenamed(oldName, newName);
        }

        protected override void OnDetaching()
        {
            using (Log())
            {
                if (AssociatedObject != null)
                {
                    AssociatedObject.WorkbookChanged -= Spreadsheet_WorkbookChanged;
                    if (_currentWorkbook != null)
                    {
                        DetachFromWorkbook(_currentWorkbook);
                    }
                }

                base.OnDetaching();
            }
        }
    }
}

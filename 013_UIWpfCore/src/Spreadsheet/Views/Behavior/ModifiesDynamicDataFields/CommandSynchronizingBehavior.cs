/*
 * Keeps the view model's command synchronizer in step with a RadSpreadsheet so that dynamic data
 * fields follow edits, undo and redo. Two event sources feed it. The workbook's CommandExecuting
 * and CommandExecuted events carry command contexts for text and image changes. The active
 * worksheet editor's UICommandExecuting reports copy, cut, paste, clear, remove, new and open
 * before they run. Subscriptions are refreshed on attach, Loaded and WorkbookChanged, and dropped
 * on Unloaded and detach. Copy and Cut store the source range and its dynamic fields in two
 * instance fields, which a later Paste reads to compute shifted target cells.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;

using Microsoft.Xaml.Behaviors;

using GARSALIA.Core;
using GARSALIA.Logging;

using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Spreadsheet;
using Telerik.Windows.Controls.Spreadsheet.Commands;
using Telerik.Windows.Controls.Spreadsheet.Worksheets;
using Telerik.Windows.Documents.Spreadsheet.Commands;
using Telerik.Windows.Documents.Spreadsheet.Model;

using UI.BusinessLogic.ViewModels.Spreadsheet;
using UI.Interfaces.Spreadsheet;
using UI.WpfCore.Spreadsheet.Views.Behavior.ReflectionHelpers;

namespace UI.WpfCore.Spreadsheet.Views.Behavior.ModifiesDynamicDataFields
{
    /// <summary>
    /// Attach to <see cref="RadSpreadsheet"/>
    /// Listens to <see cref="Workbook.CommandExecuting"/> and <see cref="Workbook.CommandExecuted"/> for commands
    /// which <see cref="CommandContextHelper.ModifiesImage"/> or <see cref="CommandContextHelper.ModifiesCellText"/>,
    /// and to the worksheet editor's UI commands (copy, cut, paste, clear, remove, new and open file),
    /// and forwards them to the view model's command synchronizer.
    /// </summary>
    public class CommandSynchronizingBehavior : Behavior<RadSpreadsheet>
    {
        /// <summary>
        /// Must be bound before any command event fires, because every handler reaches
        /// ViewModel.CommandSynchronizer without a null check.
        /// </summary>
        public static readonly DependencyProperty ViewModelProperty =
            DependencyProperty.Register("ViewModel", typeof(SpreadsheetViewModel), typeof(CommandSynchronizingBehavior), new PropertyMetadata(null));

        private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("CommandSynchronizingBehavior");

        /// <summary>
        /// Selected range of the last Copy or Cut. HasDynamicCellsToPaste subtracts its top-left
        /// index from the paste target's top-left index to get the row and column offsets.
        /// </summary>
        private CellRange _clipboardSourceRange;
        /// <summary>
        /// Dynamic fields found in the last copied or cut range, keyed by cell context. It stays
        /// null until the first Copy or Cut that finds fields, and is empty after a later Copy or
        /// Cut that finds none, so a Paste then maps nothing.
        /// </summary>
        private SortedDictionary<SpreadsheetCellContext, IDynamicDataFieldWithInstance> _copiedDynamicFields;

        public SpreadsheetViewModel ViewModel
        {
            get => (SpreadsheetViewModel)GetValue(ViewModelProperty);
            set => SetValue(ViewModelProperty, value);
        }

        protected override void OnAttached()
        {
            using (Log("OnAttached"))
            {
                base.OnAttached();
                AssociatedObject.AllowDrop = true;
                AssociatedObject.WorkbookChanged += Spreadsheet_WorkbookChanged;
                AssociatedObject.Loaded += AssociatedObject_Loaded;
                AssociatedObject.Unloaded += AssociatedObject_Unloaded;
                // Workbook events do not depend on the visual tree. The editor hookup only happens
                // here if the control is already loaded; otherwise AssociatedObject_Loaded does
                // it.
                AttachToWorkbook();
                if (AssociatedObject.IsLoaded)
                {
                    AttachToEditor();
                }
            }
        }

        protected override void OnDetaching()
        {
            using (Log("OnDetaching"))
            {
                if (AssociatedObject != null)
                {
                    AssociatedObject.WorkbookChanged -= Spreadsheet_WorkbookChanged;
                    AssociatedObject.Loaded -= AssociatedObject_Loaded;
                    AssociatedObject.Unloaded -= AssociatedObject_Unloaded;
                    DetachFromEditor();
                    DetachFromWorkbook();
                }
                base.OnDetaching();
            }
        }

        // The editor only exists while the spreadsheet is in the visual tree, so the UICommandExecuting
        // hookup lives on the Loaded/Unloaded lifecycle, not on WorkbookChanged alone.
        private void AssociatedObject_Loaded(object sender, RoutedEventArgs e)
        {
            using (Log())
            {
                AttachToEditor();
            }
        }

        private void AssociatedObject_Unloaded(object sender, RoutedEventArgs e)
        {
            using (Log())
            {
                DetachFromEditor();
            }
        }

        private void Spreadsheet_WorkbookChanged(object sender, EventArgs e)
        {
            using (Log())
            {
                AttachToWorkbook();
                // A new worksheet editor may have materialized for the new workbook.
                if (AssociatedObject.IsLoaded)
                {
                    AttachToEditor();
                }
            }
        }

        /// <summary>
        /// Subscribes to the workbook's <see cref="Workbook.CommandExecuting"/> and
        /// <see cref="Workbook.CommandExecuted"/>.
        /// Uses the active sheet's workbook, falling back to <see cref="RadSpreadsheet.Workbook"/>,
        /// and guards against duplicate subscriptions.
        /// </summary>
        private void AttachToWorkbook([CallerMemberName] string caller = "")
        {
            // Prefers the active sheet's workbook and falls back to RadSpreadsheet.Workbook.
            // DetachFromWorkbook resolves it the same way so that removal targets the same
            // instance.
            Workbook workbook = AssociatedObject.ActiveWorksheet?.Workbook ?? AssociatedObject.Workbook;
            if (workbook == null)
            {
                logger.Warn(
                    $"AttachToWorkbook (caller={caller}): Workbook is null — " +
                    "cannot subscribe to CommandExecuting/CommandExecuted");
                return;
            }

            // Unsubscribe-then-subscribe guards against a double subscribe.
            workbook.CommandExecuting -= Workbook_CommandExecuting;
            workbook.CommandExecuted -= Workbook_CommandExecuted;
            workbook.CommandExecuting += Workbook_CommandExecuting;
            workbook.CommandExecuted += Workbook_CommandExecuted;
        }

        private void DetachFromWorkbook()
        {
            Workbook workbook = AssociatedObject?.ActiveWorksheet?.Workbook ?? AssociatedObject?.Workbook;
            if (workbook == null)
            {
                return;
            }

            workbook.CommandExecuting -= Workbook_CommandExecuting;
            workbook.CommandExecuted -= Workbook_CommandExecuted;
        }

        /// <summary>
        /// Subscribes to the worksheet editor's <see cref="RadSheetEditorBase.UICommandExecuting"/>,
        /// which fires for UI commands such as Copy, Cut and Paste.
        /// Guards against duplicate subscriptions.
        /// </summary>
        private void AttachToEditor([CallerMemberName] string caller = "")
        {
            // The editor can be null, for example before the control is loaded. In that case the
            // handler is attached on the next Loaded or WorkbookChanged.
            RadWorksheetEditor editor = AssociatedObject.ActiveWorksheetEditor;
            if (editor == null)
            {
                logger.Warn(
                    $"AttachToEditor (caller={caller}): ActiveWorksheetEditor is null — " +
                    "UICommandExecuting subscription deferred until next Loaded/WorkbookChanged");
                return;
            }

            // Unsubscribe-then-subscribe guards against a double subscribe from the Loaded/WorkbookChanged path.
            editor.UICommandExecuting -= ActiveWorksheetEditor_UICommandExecuting;
            editor.UICommandExecuting += ActiveWorksheetEditor_UICommandExecuting;
        }

        private void DetachFromEditor()
        {
            RadWorksheetEditor editor = AssociatedObject?.ActiveWorksheetEditor;
            if (editor == null)
            {
                return;
            }

            editor.UICommandExecuting -= ActiveWorksheetEditor_UICommandExecuting;
        }

        /// <summary>
        /// For commands that modify cell text or images: undo and redo are forwarded to the synchronizer;
        /// a first execution of a text command is linked to a queued operation, or else clears the
        /// dynamic data fields of the affected cells.
        /// </summary>
        private void Workbook_CommandExecuting(object sender, CommandExecutingEventArgs e)
        {
            // Only commands that expose a command context are handled. Text and image checks run
            // independently on that same context.
            if (CommandContextHelper.TryGetCommandContext(e, out object commandContext))
            {
                logger.Debug($"Workbook_CommandExecuting CommandContext: {commandContext}");
                // Cases are tested in order: undo goes to OnUndo, a non-first execution is treated
                // as redo, and a first execution is offered to TryLinkCommandToOperation. If the
                // synchronizer does not link it, the command is treated as overwriting cells, and
                // any dynamic fields in those cells are cleared.
                if (CommandContextHelper.ModifiesCellText(AssociatedObject, commandContext, out ITextCommandContextAdapter textContextAdapter))
                {
                    logger.Debug($"TelerikCommand: {e.CommandName} Modifies Text");
                    DynamicCells dynamicCells = ViewModel.CommandSynchronizer.DynamicCells;
                    if (e.IsInUndo)
                    {
                        logger.Debug("CommandExecuting is Undo");
                        ViewModel.CommandSynchronizer.OnUndo();
                    }
                    else if (!CommandContextHelper.GetIsFirstExecution(commandContext))
                    {
                        logger.Debug("CommandExecuting is Redo");
                        ViewModel.CommandSynchronizer.OnRedo();
                    }
                    else if (!ViewModel.CommandSynchronizer.TryLinkCommandToOperation(commandContext, textContextAdapter))
                    {
                        if (textContextAdapter.HasCellsWithDynamicDataFields(dynamicCells, out SortedDictionary<SpreadsheetCellContext, IDynamicDataFieldWithInstance> fieldsWithInstance))
                        {
                            ViewModel.CommandSynchronizer.OnClearCells(commandContext, fieldsWithInstance);
                        }
                        else
                        {
                            logger.Debug("No operations done.");
                        }
                    }
                }

                // For image commands, this handler only forwards undo and redo. A first execution
                // is linked after it has run, in Workbook_CommandExecuted.
                if (CommandContextHelper.ModifiesImage(e.CommandName, commandContext, out IImageCommandContextAdapter imageContextAdapter))
                {
                    if (e.IsInUndo)
                    {
                        logger.Debug($"ModifiesImage id: {imageContextAdapter.ImageId} CommandExecuting is Undo");
                        ViewModel.CommandSynchronizer.OnUndo();
                    }
                    else if (!CommandContextHelper.GetIsFirstExecution(commandContext))
                    {
                        logger.Debug($"ModifiesImage id: {imageContextAdapter.ImageId} CommandExecuting is Redo");
                        ViewModel.CommandSynchronizer.OnRedo();
                    }
                }
            }
        }

        /// <summary>
        /// Fires for every executed command that is not an undo.
        /// For image commands the command is linked to its operation through TryLinkImageToOperation.
        /// </summary>
        private void Workbook_CommandExecuted(object sender, CommandExecutedEventArgs e)
        {
            // Undo for image commands is already forwarded from Workbook_CommandExecuting, so undo
            // executions return here.
            if (e.IsInUndo)
            {
                return;
            }

            using (Log())
            {
                if (CommandContextHelper.TryGetCommandContext(e, out object commandContext)
                    && CommandContextHelper.ModifiesImage(e.CommandName, commandContext, out IImageCommandContextAdapter imageContextAdapter))
                {
                    logger.Debug($"ModifiesImage id: {imageContextAdapter.ImageId}");
                    if (e.IsInUndo)
                    {
                        logger.Debug($"CommandExecuting is Undo");
                        ViewModel.CommandSynchronizer.OnUndo();
                    }
                    else
                    {
                        // Runs for every non-undo image execution, including redo, after the
                        // command has completed. The result of the link attempt is not used.
                        ViewModel.CommandSynchronizer.TryLinkImageToOperation(commandContext, imageContextAdapter);
                    }
                }
            }
        }

        private void ActiveWorksheetEditor_UICommandExecuting(object sender, UICommandExecutingEventArgs e)
        {
            using (Log())
            {
                logger.Debug($"e.Command = {e.Command.GetType().Name}");
                // Without an editor or selection there is no range to inspect, so the UI command
                // is ignored.
                Selection selection = AssociatedObject.ActiveWorksheetEditor?.Selection;
                if (selection == null)
                {
                    return;
                }

                // UI commands are identified by reference against the editor's own command
                // instances. Because of this, the Copy check can stand apart from the
                // Cut/Paste/... chain: a Copy matches none of the later branches.
                if (ReferenceEquals(e.Command, AssociatedObject.ActiveWorksheetEditor.Commands.Copy))
                {
                    // The previous fields are cleared before the lookup. A copy of a range without
                    // dynamic fields therefore leaves nothing for a later paste.
                    _clipboardSourceRange = selection.ActiveRange.SelectedCellRange;
                    _copiedDynamicFields?.Clear();
                    if (CommandContextHelper.HasTextCellsWithDynamicDataFields(
                        AssociatedObject, _clipboardSourceRange, ViewModel.CommandSynchronizer.DynamicCells, out SortedDictionary<SpreadsheetCellContext, IDynamicDataFieldWithInstance> fields))
                    {
                        _copiedDynamicFields = fields;
                    }
                }

                if (ReferenceEquals(e.Command, AssociatedObject.ActiveWorksheetEditor.Commands.Cut))
                {
                    _clipboardSourceRange = selection.ActiveRange.SelectedCellRange;
                    _copiedDynamicFields?.Clear();
                    if (CommandContextHelper.HasTextCellsWithDynamicDataFields(
                        AssociatedObject, _clipboardSourceRange, ViewModel.CommandSynchronizer.DynamicCells, out SortedDictionary<SpreadsheetCellContext, IDynamicDataFieldWithInstance> fields))
                    {
                        _copiedDynamicFields = fields;
                        // Besides remembering the fields for a later paste, a cut also queues an
                        // operation with the synchronizer for the removed cells.
                        ViewModel.CommandSynchronizer.EnqueueCutCellsOperation(_copiedDynamicFields);
                    }
                }
                else if (ReferenceEquals(e.Command, AssociatedObject.ActiveWorksheetEditor.Commands.Paste))
                {
                    // Only the top-left cell of the paste selection is used; the size of the
                    // target range does not affect the mapping.
                    if (HasDynamicCellsToPaste(selection.ActiveRange.SelectedCellRange, out SortedDictionary<SpreadsheetCellContext, IDynamicDataFieldWithInstance> targetCells))
                    {
                        ViewModel.CommandSynchronizer.EnqueuePasteCellsOperation(targetCells);
                    }
                }
                else if (ReferenceEquals(e.Command, AssociatedObject.ActiveWorksheetEditor.Commands.NewFile)
                         || ReferenceEquals(e.Command, AssociatedObject.ActiveWorksheetEditor.Commands.OpenFile))
                {
                    // Discards the synchronizer's recorded commands before a new or opened file
                    // replaces the workbook content.
                    ViewModel.CommandSynchronizer.ClearRecordedCommands();
                }
                else if (ReferenceEquals(e.Command, AssociatedObject.ActiveWorksheetEditor.Commands.Clear)
                         || ReferenceEquals(e.Command, AssociatedObject.ActiveWorksheetEditor.Commands.RemoveCellsCommand)
                         || ReferenceEquals(e.Command, AssociatedObject.ActiveWorksheetEditor.Commands.RemoveRowsCommand)
                         || ReferenceEquals(e.Command, AssociatedObject.ActiveWorksheetEditor.Commands.RemoveColumnsCommand))
                {
                    // Each range of a multi-range selection is checked and queued separately.
                    // Ranges without dynamic text cells queue nothing.
                    foreach (CellRange cellRange in selection.SelectedRanges)
                    {
                        RemoveDynamicFieldsInRange(cellRange);
                    }
                }
            }
        }

        /// <summary>
        /// Example: copy from B2 (row 1, column 1) with a field at row 2, column 2, then paste at
        /// E5 (row 4, column 4). Both offsets are 3, so the field maps to row 5, column 5. The
        /// sheet and workbook names come from the current active sheet, so a paste on another sheet
        /// maps to that sheet. The method returns true whenever any copied fields exist.
        /// </summary>
        private bool HasDynamicCellsToPaste(CellRange targetRange,
                                            out SortedDictionary<SpreadsheetCellContext, IDynamicDataFieldWithInstance> targetCells)
        {
            // On a false return, targetCells is an empty dictionary, not null.
            targetCells = [];
            if (_copiedDynamicFields == null || _copiedDynamicFields.Any() == false)
            {
                return false;
            }

            int rowOffset = targetRange.FromIndex.RowIndex - _clipboardSourceRange.FromIndex.RowIndex;
            int colOffset = targetRange.FromIndex.ColumnIndex - _clipboardSourceRange.FromIndex.ColumnIndex;
            string sheetName = AssociatedObject.ActiveWorksheet.Name;
            string workbookName = AssociatedObject.Workbook.Name;
            foreach (KeyValuePair<SpreadsheetCellContext, IDynamicDataFieldWithInstance> kvp in _copiedDynamicFields)
            {
                SpreadsheetCellContext targetCell = new(kvp.Key.Row + rowOffset, kvp.Key.Column + colOffset, sheetName, workbookName);
                targetCells[targetCell] = kvp.Value;
            }
            return true;
        }

        /// <summary>
        /// Queues a clear operation for the text cells in the range that hold dynamic fields. If
        /// there are none, it does nothing.
        /// </summary>
        private void RemoveDynamicFieldsInRange(CellRange range)
        {
            using (Log())
            {
                if (CommandContextHelper.HasTextCellsWithDynamicDataFields(AssociatedObject, range, ViewModel.CommandSynchronizer.DynamicCells, out SortedDictionary<SpreadsheetCellContext, IDynamicDataFieldWithInstance> fields))
                {
                    ViewModel.CommandSynchronizer.EnqueueClearCellsOperation(fields);
                }
            }
        }

        /// <summary>
        /// Returns a trace scope named after the calling member; callers dispose it with a using
        /// block to mark the end of the method.
        /// </summary>
        private DisposableTrace Log([CallerMemberName] string callerName = "")
        {
            return new DisposableTrace(logger, null, callerName);
        }
    }
}

/*
 * Pushes the RadSpreadsheet's current selection into a dynamic-cells collection manager. When the
 * worksheet editor reports a selection change, a sheet switch or an executed undo command,
 * SynchronizeCurrentSelection gathers the SpreadsheetCellContext keys of dynamic cells touched by
 * the selected ranges or selected shapes and passes them to UpdateSelection. Editor subscriptions
 * are made lazily: at attach if the control is already loaded, on Loaded, and on WorkbookChanged
 * while loaded, because ActiveWorksheetEditor can still be null earlier. The manager's
 * ActiveWorksheetName is set from the active worksheet each time subscriptions are made or the
 * sheet changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using Microsoft.Xaml.Behaviors;
using GARSALIA.Core;
using GARSALIA.Core.Annotations;
using GARSALIA.Logging;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Spreadsheet;
using Telerik.Windows.Controls.Spreadsheet.Commands;
using Telerik.Windows.Controls.Spreadsheet.Worksheets;
using Telerik.Windows.Documents.Spreadsheet.Model;
using Telerik.Windows.Documents.Spreadsheet.Model.Shapes;
using UI.BusinessLogic.ViewModels.UiCollection;
using UI.BusinessLogic.ViewModels.Spreadsheet.UiCollectionManager;
using UI.Interfaces.Spreadsheet;

namespace UI.WpfCore.Spreadsheet.Views.Behavior.SelectionSync
{

    /// <summary>
    /// Behavior that synchronizes the selection between a RadSpreadsheet control and the
    /// dynamic cells UI collection manager. Keeps the manager's selected items aligned
    /// with the current spreadsheet cell selection.
    /// </summary>
    public class SpreadsheetSelectionSyncBehavior : Behavior<RadSpreadsheet>
    {
        /// <summary>
        /// Static logger shared by all instances; it feeds both the deferred-subscription warning
        /// and the DisposableTrace objects that Log creates.
        /// </summary>
        private static readonly ILogIt logger = LogItFactory.Instance.GetLogger(nameof(SpreadsheetSelectionSyncBehavior));



        /// <summary>
        /// Dependency property holding the dynamic cells collection manager to synchronize with.
        /// </summary>
        public static readonly DependencyProperty CollectionManagerProperty =
            DependencyProperty.Register(
                nameof(CollectionManager),
                typeof(DynamicCellsUiCollectionManager),
                typeof(SpreadsheetSelectionSyncBehavior),
                new PropertyMetadata(null, OnCollectionManagerChanged));

        /// <summary>
        /// Re-entrancy guard, true only while SynchronizeCurrentSelection runs; a nested call made
        /// during that time, for example through a selection event raised by the manager update,
        /// returns at once.
        /// </summary>
        private bool _updatingSelection;

        /// <summary>
        /// Gets or sets the dynamic cells UI collection manager associated with this behavior.
        /// </summary>
        [CanBeNull]
        public DynamicCellsUiCollectionManager CollectionManager
        {
            get => (DynamicCellsUiCollectionManager)GetValue(CollectionManagerProperty);
            set => SetValue(CollectionManagerProperty, value);
        }

        /// <summary>
        /// Only fires when the property value changes. If the spreadsheet has no active worksheet
        /// yet, nothing happens here and the Loaded or WorkbookChanged path sets the sheet name and
        /// syncs later. No events of the manager are subscribed, so the old value needs no cleanup.
        /// </summary>
        private static void OnCollectionManagerChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var behavior = (SpreadsheetSelectionSyncBehavior)d;

            if (behavior.AssociatedObject?.ActiveWorksheet != null && e.NewValue != null)
            {
                ((DynamicCellsUiCollectionManager)e.NewValue).ActiveWorksheetName =
                    behavior.AssociatedObject.ActiveWorksheet.Name;

                behavior.SynchronizeCurrentSelection();
            }
        }

        protected override void OnAttached()
        {
            using var trace = Log();

            base.OnAttached();

            AssociatedObject.WorkbookChanged += Spreadsheet_WorkbookChanged;
            // The editor may not be ready at Attach time
            AssociatedObject.Loaded += AssociatedObject_Loaded;
            AssociatedObject.Unloaded += AssociatedObject_Unloaded;

            // When the behavior is attached to an already loaded control, the Loaded handler has
            // already run, so the editor subscription is made here instead.
            if (AssociatedObject.IsLoaded)
            {
                AttachToWorksheetEditor();
            }
        }

        protected override void OnDetaching()
        {
            using var log = Log();

            if (AssociatedObject != null)
            {
                AssociatedObject.WorkbookChanged -= Spreadsheet_WorkbookChanged;
                AssociatedObject.Loaded -= AssociatedObject_Loaded;
                AssociatedObject.Unloaded -= AssociatedObject_Unloaded;
                DetachFromWorksheetEditor();
            }

            base.OnDetaching();
        }

        private void AssociatedObject_Loaded(object? sender, RoutedEventArgs e)
        {
            using var log = Log();

            AttachToWorksheetEditor();
            // AttachToWorksheetEditor may have returned early on a null editor, so the initial
            // sync runs only when both the editor and a manager exist.
            if (CollectionManager is not null && AssociatedObject.ActiveWorksheetEditor is not null)
            {
                SynchronizeCurrentSelection();
            }
        }

        private void AssociatedObject_Unloaded(object? sender, RoutedEventArgs e)
        {
            using var log = Log();

            DetachFromWorksheetEditor();
        }

        /// <summary>
        /// Called when the spreadsheet control's workbook changes.
        /// Re-attaches to the new active worksheet editor.
        /// </summary>
        private void Spreadsheet_WorkbookChanged(object? sender, EventArgs e)
        {
            using var log = Log();

            // Even if Loaded happened, the editor may only become available after data binding completes.
            if (AssociatedObject.IsLoaded)
            {
                // A new workbook can come with a new active editor; the remove-then-add in
                // AttachToWorksheetEditor keeps repeated calls from Loaded and WorkbookChanged
                // from doubling handlers on the same editor.
                AttachToWorksheetEditor();
                SynchronizeCurrentSelection();
            }
        }

        /// <summary>
        /// Subscribes to events on the active worksheet editor for selection and sheet changes.
        /// </summary>
        private void AttachToWorksheetEditor([CallerMemberName] string caller = "")
        {
            // The caller argument is filled by CallerMemberName and is used only in the warning
            // text.
            var editor = AssociatedObject.ActiveWorksheetEditor;
            if (editor == null)
            {
                logger.Warn($"AttachToWorksheetEditor (caller={caller}): ActiveWorksheetEditor is null — subscription deferred until next Loaded/WorkbookChanged");
                return;
            }

            // Avoid duplicate subscriptions.
            editor.SheetChanged -= Spreadsheet_ActiveWorksheetChanged;
            editor.Selection.SelectionChanged -= WorksheetEditor_SelectionChanged;
            editor.UICommandExecuted -= ActiveWorksheetEditor_UICommandExecuted;

            // Removing a handler that was never added is a no-op, so after these pairs each
            // handler is subscribed exactly once on this editor.
            editor.SheetChanged += Spreadsheet_ActiveWorksheetChanged;
            editor.Selection.SelectionChanged += WorksheetEditor_SelectionChanged;
            editor.UICommandExecuted += ActiveWorksheetEditor_UICommandExecuted;

            // Keeps the manager's sheet name aligned with the editor just subscribed, even when no
            // selection event follows.
            if (CollectionManager is not null && AssociatedObject.ActiveWorksheet is not null)
            {
                CollectionManager.ActiveWorksheetName = AssociatedObject.ActiveWorksheet.Name;
            }

        }

        private void ActiveWorksheetEditor_UICommandExecuted(object? sender, UICommandExecutedEventArgs e)
        {
            var editor = AssociatedObject.ActiveWorksheetEditor;

            if (editor == null)
                return;

            // Only the undo command triggers a re-read of the selection here; every other executed
            // UI command is ignored.
            if (e.Command == editor.Commands.UndoCommand)
            {
                SynchronizeCurrentSelection();
            }
        }

        /// <summary>
        /// Unsubscribes from events on the currently active worksheet editor.
        /// </summary>
        private void DetachFromWorksheetEditor()
        {
            // Works on whichever editor is active at this moment; AssociatedObject may already be
            // null during teardown, hence the null-conditional.
            var editor = AssociatedObject?.ActiveWorksheetEditor;
            if (editor == null)
                return;

            editor.SheetChanged -= Spreadsheet_ActiveWorksheetChanged;
            editor.Selection.SelectionChanged -= WorksheetEditor_SelectionChanged;
            editor.UICommandExecuted -= ActiveWorksheetEditor_UICommandExecuted;
        }

        private void Spreadsheet_ActiveWorksheetChanged(object? sender, EventArgs e)
        {
            // A sheet switch updates the sheet name before syncing, so the selection is reported
            // against the new sheet.
            if (AssociatedObject.ActiveWorksheet is not null && CollectionManager is not null)
            {
                CollectionManager.ActiveWorksheetName = AssociatedObject.ActiveWorksheet.Name;
                SynchronizeCurrentSelection();
            }
        }

        private void WorksheetEditor_SelectionChanged(object? sender, EventArgs e)
        {
            SynchronizeCurrentSelection();
        }

        /// <summary>
        /// Processes the current spreadsheet selection and updates the collection manager accordingly.
        /// </summary>
        private void SynchronizeCurrentSelection()
        {
            // The dependency property is read once into a local so the whole pass uses one manager
            // even if the property changes meanwhile.
            var collectionManager = CollectionManager;

            if (collectionManager == null)
                return;

            if (_updatingSelection)
                return;

            // Set only after both early checks; the return on a null selection inside the try
            // still clears it through the finally block.
            _updatingSelection = true;

            try
            {
                // Guard: the editor or its selection may not be available yet.
                var worksheetSelection = AssociatedObject.ActiveWorksheetEditor?.Selection;
                if (worksheetSelection == null)
                    return;

                // If no selected range or shape contains a dynamic field, this list stays empty
                // and the empty list is still passed to UpdateSelection.
                var selectedCellContexts = new List<SpreadsheetCellContext>();

                // A cell selection is checked range by range against text cells with dynamic data
                // fields; any other selection is checked through the selected shapes against
                // dynamic chart data fields.
                if (worksheetSelection.IsCellSelection)
                {
                    foreach (var range in worksheetSelection.SelectedRanges)
                    {
                        // Select all text cells with a dynamic data field that overlap this range.
                        if (UI.WpfCore.Spreadsheet.Views.Behavior.ReflectionHelpers.CommandContextHelper.HasTextCellsWithDynamicDataFields(AssociatedObject, range, collectionManager.DynamicCells, out var dataInfo))
                        {
                            // Only the dictionary keys, the cell contexts, are kept; the values
                            // returned through dataInfo are not used.
                            selectedCellContexts.AddRange(dataInfo.Keys);
                        }
                    }
                }
                else
                {
                    if (UI.WpfCore.Spreadsheet.Views.Behavior.ReflectionHelpers.CommandContextHelper.HasCellsWithDynamicChartDataFields(AssociatedObject, worksheetSelection.Shapes.SelectedShapes, collectionManager.DynamicCells, out var imageDataInfo))
                    {
                        selectedCellContexts.AddRange(imageDataInfo.Keys);
                    }
                }

                // UpdateSelection is called once, with the contexts collected from every range,
                // rather than once per range.
                collectionManager.UpdateSelection(selectedCellContexts);

            }
            finally
            {
                _updatingSelection = false;
            }
        }

        /// <summary>
        /// Returns a DisposableTrace tied to the calling method's name; callers hold it with using
        /// var, so it is disposed when that method ends.
        /// </summary>
        private DisposableTrace Log([CallerMemberName] string callerName = "")
        {
            return new DisposableTrace(logger, null, callerName);
        }

    }
}

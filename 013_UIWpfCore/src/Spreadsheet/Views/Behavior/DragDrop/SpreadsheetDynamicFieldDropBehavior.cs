/*
 * Previews and performs drops of dynamic data fields onto a Telerik RadSpreadsheet. While a drag
 * hovers, the "DragData" payload is read once and cached as an IDropContextProvider, and the
 * pointer is mapped to the nearest cell. The provider then yields a drop context that depends on
 * whether Ctrl is held, and its cells are painted with a solid preview fill; each cell's fill from
 * before the preview is kept in a dictionary so ClearAllHighlights can put it back. A
 * ModifierKeyTracker polls Ctrl and repaints the preview when Ctrl changes. On drop, the range is
 * unmerged and every field is registered with the view model and written to the sheet in one undo
 * group, and a shared cleanup then restores fills and resets all drag state.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using System;
using System.Collections.Generic;

using Microsoft.Xaml.Behaviors;

using GARSALIA.Logging;

using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Spreadsheet.Worksheets;
using Telerik.Windows.Documents.Spreadsheet.Model;
using Telerik.Windows.DragDrop;

using UI.BusinessLogic.Helpers.FasterReflection;
using UI.BusinessLogic.ViewModels.Spreadsheet;
using UI.BusinessLogic.ViewModels.Spreadsheet.DynamicDataFields.DragDrop.DropContext.Composite;
using UI.Interfaces.Spreadsheet;
using UI.WpfCore.Spreadsheet.Views.Behavior.ReflectionHelpers;

using UI.WpfCore.Spreadsheet.XlsxFormatProvider;

using DragEventArgs = Telerik.Windows.DragDrop.DragEventArgs;

namespace UI.WpfCore.Spreadsheet.Views.Behavior.DragDrop
{
    /// <summary>
    /// Helper class to monitor modifier key states during drag operations
    /// </summary>
    public class ModifierKeyTracker : IDisposable
    {
        /// <summary>
        /// Receives only real changes of the Ctrl state, never repeated equal values.
        /// </summary>
        private readonly Action<bool> _ctrlKeyStateCallback;
        /// <summary>
        /// Seeded in the constructor, so the first tick reports a change only if Ctrl changed after
        /// the tracker was created.
        /// </summary>
        private bool _lastCtrlKeyState;
        /// <summary>
        /// A DispatcherTimer raises Tick on the dispatcher of the thread that created it, so the
        /// callback runs there and can touch the spreadsheet directly.
        /// </summary>
        private readonly DispatcherTimer _timer;
        private bool _isDisposed;

        public ModifierKeyTracker(Action<bool> ctrlKeyStateCallback)
        {
            _ctrlKeyStateCallback = ctrlKeyStateCallback ?? throw new ArgumentNullException(nameof(ctrlKeyStateCallback));
            // Throws at once for a null callback rather than on the first tick.
            _lastCtrlKeyState = IsCtrlKeyDown;

            // Create timer that checks key state frequently during drag operations
            _timer = new DispatcherTimer
            {
                Interval = TimeSpan.FromMilliseconds(50) // Check every 50ms
            };
            _timer.Tick += Timer_Tick;
            _timer.Start();
        }

        /// <summary>
        /// Either Ctrl key counts as pressed.
        /// </summary>
        public bool IsCtrlKeyDown => Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl);

        private void Timer_Tick(object sender, EventArgs e)
        {
            // Once disposed, ticks do nothing and the callback is never invoked.
            if (_isDisposed)
                return;

            bool currentCtrlKeyState = IsCtrlKeyDown;
            // Compares with the last reported state, so holding Ctrl across many 50 ms ticks
            // raises the callback once on press and once on release.
            if (currentCtrlKeyState != _lastCtrlKeyState)
            {
                _lastCtrlKeyState = currentCtrlKeyState;
                _ctrlKeyStateCallback(currentCtrlKeyState);
            }
        }

        /// <summary>
        /// Disposing twice is harmless; the second call returns early.
        /// </summary>
        public void Dispose()
        {
            if (_isDisposed)
                return;

            // Stopping the timer and unhooking Tick lets the tracker stop firing and stop being
            // referenced by the timer.
            _timer.Stop();
            _timer.Tick -= Timer_Tick;
            _isDisposed = true;
        }
    }

    public class SpreadsheetDynamicFieldDropBehavior
        : Behavior<RadSpreadsheet>
    {
        /// <summary>
        /// Found through the parent Grid in OnAttached; stays null when the parent isn't a Grid or
        /// has no element of that name, and every use checks for null.
        /// </summary>
        private Border _ctrlKeyIndicator;
        /// <summary>
        /// Set on the first processed drag-over with a cell under the pointer; CleanupDragOperation
        /// acts only while it is true.
        /// </summary>
        private bool _isDragging;

        /// <summary>
        /// The provider read from the drag payload, reused by later drag-overs and the drop so the
        /// payload is read once per drag; reset in CleanupDragOperation.
        /// </summary>
        private IDropContextProvider _cachedDynamicData;

        /// <summary>
        /// Maps each previewed cell to its fill from before the preview. Only the first fill seen
        /// for a cell is stored, so a cell painted twice still returns to its real fill.
        /// </summary>
        private readonly Dictionary<SpreadsheetCellContext, RangePropertyValue<IFill>> _highlightedCells
           = new Dictionary<SpreadsheetCellContext, RangePropertyValue<IFill>>();

        private const int THROTTLE_MS = 20; // Minimum interval between drag-over updates

        /// <summary>
        /// MinValue makes the very first drag-over never throttled.
        /// </summary>
        private DateTime _lastDragProcessTime = DateTime.MinValue;

        /// <summary>
        /// The last cell a preview was drawn for; drag-overs on the same cell return early, and the
        /// Ctrl callback repaints from here.
        /// </summary>
        private SpreadsheetCellContext _lastCellDraggedOver;

        private ModifierKeyTracker _modifierKeyTracker;

        private Func<Cells, object> _getMergedCellRangesDelegate;

        private Delegate _getIntersectingMergedRanges;

        #region Properties

        public SpreadsheetViewModel ViewModel
        {
            get => (SpreadsheetViewModel)GetValue(ViewModelProperty);
            set => SetValue(ViewModelProperty, value);
        }

        public static readonly DependencyProperty ViewModelProperty =
            DependencyProperty.Register(
                "ViewModel",
                typeof(SpreadsheetViewModel),
                typeof(SpreadsheetDynamicFieldDropBehavior),
                new PropertyMetadata(null));

        public SolidColorBrush HeaderCellPreviewHighlight { get; set; }
        public SolidColorBrush CellPreviewHighlight { get; set; }
        private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("SpreadsheetDynamicFieldDropBehavior");
        #endregion

        protected override void OnAttached()
        {
            base.OnAttached();

            // Without AllowDrop the control raises no drag-over or drop events.
            AssociatedObject.AllowDrop = true;

            // Use preview events which fire before Telerik handles the event
            DragDropManager.AddPreviewDragOverHandler(AssociatedObject, HandlePreviewDragOver);
            // Leaving the control may end the drag without a drop, so the preview is cleared there
            // as well.
            DragDropManager.AddPreviewDragLeaveHandler(AssociatedObject, Spreadsheet_PreviewDragLeave);
            DragDropManager.AddDropHandler(AssociatedObject, Spreadsheet_Drop);

            // Find the indicator in the visual tree
            var grid = AssociatedObject.Parent as Grid;
            _ctrlKeyIndicator = grid?.FindName("CtrlKeyIndicator") as Border;
        }

        protected override void OnDetaching()
        {
            // Ensure cleanup happens
            CleanupDragOperation();

            // Cleanup runs first, while AssociatedObject is still set, because it reads the active
            // worksheet to restore fills.
            DragDropManager.RemovePreviewDragOverHandler(AssociatedObject, HandlePreviewDragOver);
            DragDropManager.RemovePreviewDragLeaveHandler(AssociatedObject, Spreadsheet_PreviewDragLeave);
            DragDropManager.RemoveDropHandler(AssociatedObject, Spreadsheet_Drop);

            base.OnDetaching();
        }

        private void OnCtrlKeyStateChanged(bool isCtrlKeyDown)
        {
            logger.Trace($"Ctrl key state changed to: {isCtrlKeyDown}");
            // Re-highlight the current cell with the new context
            if (_isDragging && _cachedDynamicData != null && _lastCellDraggedOver != null)
            {
                var worksheet = AssociatedObject.ActiveWorksheet;
                // Ctrl can switch the drop to a different layout, so the context is fetched anew
                // and HighlightDropArea clears the old preview before painting the new one.
                var dropContext = this._cachedDynamicData.GetDropContext(isCtrlKeyDown);
                HighlightDropArea(worksheet, _lastCellDraggedOver, dropContext);
                UpdateCtrlKeyIndicator(isCtrlKeyDown);
            }
        }

        private void UpdateCtrlKeyIndicator(bool isCtrlKeyDown)
        {
            if (_ctrlKeyIndicator != null)
            {
                _ctrlKeyIndicator.Visibility = Visibility.Visible;
            }
        }

        #region Drag & Drop Handlers

        private void HandlePreviewDragOver(object sender, DragEventArgs e)
        {
            // Cache the data retrieval at the start of the drag operation
            if (_cachedDynamicData == null)
            {
                // The payload is expected under the "DragData" key; anything that isn't an
                // IDropContextProvider leaves the cache null, so the next drag-over reads the
                // payload again.
                object rawData = ((DataObject)e.Data).GetData("DragData");

                _cachedDynamicData = rawData as IDropContextProvider;

                if (_cachedDynamicData == null)
                    return;
            }

            if (!(sender is RadSpreadsheet spreadsheet))
                return;

            // Get target cell from drop position
            var presenter = spreadsheet.ActiveWorksheetEditor.ActivePresenter;
            Point position = e.GetPosition(presenter);

            // A null index means no cell lies near the pointer, and the drag-over is ignored.
            CellIndex cellIndex = presenter.GetNearestCellIndexFromViewPoint(position);
            if (cellIndex != null)
            {
                // The sheet and workbook names are part of the context, so the same row and column
                // in another workbook counts as a different cell.
                var startContext = new SpreadsheetCellContext(cellIndex.RowIndex, cellIndex.ColumnIndex, AssociatedObject.Name, AssociatedObject.Workbook.Name);

                // Check if this is the same cell we're already hovering over
                if (startContext.Equals(_lastCellDraggedOver))
                    return; // Skip expensive recalculation

                // Start monitoring modifier keys when drag begins
                if (!_isDragging)
                {
                    // Dragging starts on the first new cell, even one whose update is then
                    // throttled, so the Ctrl tracker runs from the first cell hovered.
                    _isDragging = true;
                    StartModifierKeyTracking();
                }

                // A throttled move does not record its cell, so the next drag-over on that cell
                // still highlights it.
                if (IsThrottled)
                {
                    logger.Trace("Throttled..");
                    e.Handled = true;
                    return;
                }

                // Track the cell we're dragging over
                _lastCellDraggedOver = startContext;

                // Recording the time here lets IsThrottled measure from the last drawn preview:
                // drawn at t=0 ms, a new cell at t=15 ms is skipped, and one at t=25 ms is drawn.
                _lastDragProcessTime = DateTime.Now;

                // Get the dimensions of what we're dragging
                bool isCtrlKeyDown = _modifierKeyTracker?.IsCtrlKeyDown ?? false;
                var dropContext = this._cachedDynamicData.GetDropContext(isCtrlKeyDown);

                // Highlight the drop area (with visual feedback only)
                HighlightDropArea(spreadsheet.ActiveWorksheet, startContext, dropContext);

                // Update the indicator based on current modifier state
                UpdateCtrlKeyIndicator(isCtrlKeyDown);
            }
        }

        /// <summary>
        /// True while fewer than THROTTLE_MS (20) milliseconds have passed since the last drawn
        /// preview.
        /// </summary>
        private bool IsThrottled => (DateTime.Now - _lastDragProcessTime).TotalMilliseconds < THROTTLE_MS;

        private void StartModifierKeyTracking()
        {
            // Create and start tracking modifier keys
            if (_modifierKeyTracker != null)
            {
                _modifierKeyTracker.Dispose();
                _modifierKeyTracker = null;
            }

            _modifierKeyTracker = new ModifierKeyTracker(OnCtrlKeyStateChanged);
        }

        /// <summary>
        /// Paints the cells the drop would fill, starting at startContext. Composite contexts
        /// recurse once per part with clearFirst false, so earlier parts stay painted.
        /// </summary>
        private void HighlightDropArea(
            Worksheet worksheet,
            SpreadsheetCellContext startContext,
            IDropContext dropContext,
            bool clearFirst = true)
        {
            // Clear any previous highlights first
            if (clearFirst)
                ClearAllHighlights(worksheet);

            // Preview painting runs with history disabled so it creates no undo entries.
            using (WorkbookHistoryHelper.DisableHistory(AssociatedObject.Workbook.History))
            {
                if (dropContext is CompositeDropContext compositeCtx)
                {
                    foreach (var ctx in compositeCtx.Contexts)
                    {
                        HighlightDropArea(worksheet, startContext, ctx, false);
                        // Each part of a composite starts below the previous one, as the drop stacks them: a 2x3
                        // part at row 5, column 1 puts the next part at row 7, column 1.
                        startContext = new SpreadsheetCellContext(startContext.Row + ctx.Rows, startContext.Column, startContext.WorksheetName, startContext.WorkbookName);
                    }
                    // A composite paints only through its parts; the single-context painting below
                    // is skipped for it.
                    return;
                }

                // Contexts with a header paint their first row with HeaderCellPreviewHighlight and
                // all other rows with CellPreviewHighlight.
                bool isWithHeader = dropContext is IDropContextWithHeader;

                // Convert to direct colors for better performance
                var highlightColor = BrushToColor(CellPreviewHighlight);

                for (int i = 0; i < dropContext.Rows; i++)
                {
                    for (int j = 0; j < dropContext.Columns; j++)
                    {
                        // Determine if this is a header cell
                        Color cellColor = highlightColor;

                        if (isWithHeader && i == 0)
                        {
                            // This is a header cell
                            cellColor = BrushToColor(HeaderCellPreviewHighlight);
                        }

                        var cellContext = new SpreadsheetCellContext(startContext.Row + i, startContext.Column + j, startContext.WorksheetName, startContext.WorkbookName);
                        var cellSelection = worksheet.Cells[cellContext.Row, cellContext.Column];
                        // Read before SetFill, so the value kept is the fill the cell had before
                        // this preview.
                        var originalFill = cellSelection.GetFill();

                        cellSelection.SetFill(new PatternFill(PatternType.Solid, cellColor, cellColor));

                        // A cell already in the dictionary keeps its first fill; overlapping
                        // composite parts would otherwise save the preview color as the original.
                        if (!_highlightedCells.ContainsKey(cellContext))
                        {
                            _highlightedCells.Add(cellContext, originalFill);
                        }
                    }
                }
            }
        }

        // Helper method to convert SolidColorBrush to Color with opacity
        private Color BrushToColor(SolidColorBrush brush)
        {
            // A missing brush gives fully transparent black, so the cell is painted with no
            // visible color.
            if (brush == null)
                return Color.FromArgb(0, 0, 0, 0);

            var color = brush.Color;
            // Opacity from 0 to 1 becomes an alpha from 0 to 255; Convert.ToByte rounds to the
            // nearest even value at a half, so 0.5 × 255 = 127.5 becomes 128.
            byte opacity = Convert.ToByte(brush.Opacity * 255);
            return Color.FromArgb(opacity, color.R, color.G, color.B);
        }

        private void Spreadsheet_PreviewDragLeave(object sender, DragEventArgs e)
        {
            HandlePreviewDragLeave(sender, e);
        }

        private void HandlePreviewDragLeave(object sender, DragEventArgs e)
        {
            // Only handle if it's our intended target
            if (!(sender is RadSpreadsheet spreadsheet))
                return;

            // Drag-leave can also fire while the pointer is still over the sheet, so clearing only
            // happens once it is really outside the presenter's bounds, or when Escape cancelled
            // the drag over it.
            if (IsMouseOverSpreadsheet() && !Keyboard.IsKeyDown(Key.Escape))
            {
                return;
            }

            // If we don't have complete control over the drag/drop lifecycle, use other mechanisms
            // to verify the drag actually left the control
            CleanupDragOperation();
        }

        /// <summary>
        /// Only acts while a drag is marked, so calling it from drag-leave, drop and OnDetaching in
        /// turn restores fills and disposes the tracker once.
        /// </summary>
        private void CleanupDragOperation()
        {
            if (_isDragging)
            {
                _isDragging = false;
                // Restores the pre-preview fills before the tracker and cached state are dropped.
                ClearAllHighlights(AssociatedObject.ActiveWorksheet);

                if (_modifierKeyTracker != null)
                {
                    _modifierKeyTracker.Dispose();
                    _modifierKeyTracker = null;
                }

                // Clearing the cache makes the next drag read its payload anew instead of reusing
                // this drag's provider.
                _cachedDynamicData = null;
                _lastCellDraggedOver = null;

                // Hide indicator
                if (_ctrlKeyIndicator != null)
                {
                    _ctrlKeyIndicator.Visibility = Visibility.Collapsed;
                }
            }
        }

        private bool IsMouseOverSpreadsheet()
        { // Check if mouse is over our spreadsheet
            // Without a UIElement presenter the pointer counts as outside, so drag-leave cleans
            // up.
            if (!(AssociatedObject.ActiveWorksheetEditor.ActivePresenter is UIElement presenter))
            {
                return false;
            }

            Point mousePos = Mouse.GetPosition(presenter);
            // The pointer position and the descendant bounds are both in the presenter's
            // coordinates, so Contains compares like with like.
            Rect bounds = VisualTreeHelper.GetDescendantBounds(presenter);
            return bounds.Contains(mousePos);
        }

        private void Spreadsheet_Drop(object sender, DragEventArgs e)
        {
            try
            {
                var spreadsheet = sender as RadSpreadsheet;
                if (spreadsheet == null) return;

                var worksheet = spreadsheet.ActiveWorksheet;

                // Use cached data if available
                var dynamicData = _cachedDynamicData ?? ((DataObject)e.Data).GetData("DragData") as IDropContextProvider;

                if (dynamicData == null) return;

                // Get the target position
                var presenter = spreadsheet.ActiveWorksheetEditor.ActivePresenter;
                Point position = e.GetPosition(presenter);

                CellIndex cellIndex = presenter.GetNearestCellIndexFromViewPoint(position);
                if (cellIndex != null)
                {
                    var startContext = new SpreadsheetCellContext(cellIndex.RowIndex, cellIndex.ColumnIndex, worksheet.Name, AssociatedObject.Workbook.Name);

                    // Get the modifier key state for drop (default to false)
                    bool isCtrlKeyDown = _modifierKeyTracker?.IsCtrlKeyDown ?? false;
                    var dropContext = dynamicData.GetDropContext(isCtrlKeyDown);


                    // The preview fills are still on the sheet here; the finally block restores
                    // them after the fields are written.
                    ProcessDropContext(dropContext, startContext);
                }
            }
            finally
            {
                // Clean up using the common method
                CleanupDragOperation();
            }
        }
        /// <summary>
        /// Writes each field of the context into the sheet from startContext down and right, all
        /// within one undo group so a single undo reverts the whole drop.
        /// </summary>
        private void ProcessDropContext(IDropContext dropContext, SpreadsheetCellContext startContext)
        {
            var worksheet = AssociatedObject.ActiveWorksheet;
            string worksheetName = startContext.WorksheetName;
            string workbookName = startContext.WorkbookName;

            // Inclusive end: a context of 3 rows and 2 columns dropped at row 5, column 1 covers
            // rows 5 to 7 and columns 1 to 2.
            var endRow = startContext.Row + dropContext.Rows - 1;
            var endCol = startContext.Column + dropContext.Columns - 1;

            var dropRange = new CellRange(startContext.Row, startContext.Column, endRow, endCol);
            AssociatedObject.ActiveWorksheet.Workbook.History.BeginUndoGroup();

            try
            {
                // Merged cells in the target range are unmerged first, so each cell can take its
                // own value.
                worksheet.Cells[dropRange].Unmerge();

                CellValueFormat applicationPrecisionFormat = SpreadsheetService.GetApplicationPrecisionFormat();

                for (int row = 0; row < dropContext.Rows; row++)
                {
                    for (int col = 0; col < dropContext.Columns; col++)
                    {
                        // A position with no field is left as it is.
                        IDynamicDataField context = dropContext.GetFieldForPosition(row, col);
                        if (context != null)
                        {
                            SpreadsheetCellContext targetCellContext = new SpreadsheetCellContext(startContext.Row + row, startContext.Column + col, worksheetName, workbookName);
                            IDynamicDataFieldWithInstance dynamicData = ViewModel.GetDynamicFieldWithInstance(context);

                            // Register this dynamic field in the view model
                            ViewModel.CommandSynchronizer.EnqueueNewDynamicFieldOperation(targetCellContext, dynamicData);
                            SpreadsheetService.SetData(worksheet, dynamicData, targetCellContext, applicationPrecisionFormat);
                        }
                    }
                }
            }
            finally
            {
                // The group is closed even when writing fails, so the history isn't left with an
                // open group.
                AssociatedObject.ActiveWorksheet.Workbook.History.EndUndoGroup();
            }
        }

        #endregion

        #region Helper Methods

        private Delegate GetIntersectingMergedRangesMethod(object internalMergedCellRanges)
        {
            var method = internalMergedCellRanges.GetType().GetMethod("GetIntersectingMergedRanges", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public, null, new Type[] { typeof(CellRange) }, null);
            return FieldAccessorProvider.FA.GetMethodDelegate(method);
        }

        private void UnmergeAnyMergedCellsInRange(Worksheet worksheet, CellRange dropRange)
        {
            try
            {
                if (_getMergedCellRangesDelegate == null)
                {
                    _getMergedCellRangesDelegate = FieldAccessorProvider.FA.CreateTypedFieldAccessDelegate<Cells, object>("mergedCellRanges");
                }

                object internalMergedCellRanges = _getMergedCellRangesDelegate(worksheet.Cells);
                if (internalMergedCellRanges == null)
                {
                    return;
                }

                if (_getIntersectingMergedRanges == null)
                {
                    _getIntersectingMergedRanges = GetIntersectingMergedRangesMethod(internalMergedCellRanges);
                }

                var intersectingMergedCellRange = _getIntersectingMergedRanges.DynamicInvoke(new object[] { internalMergedCellRanges, dropRange }) as System.Collections.Generic.ISet<CellRange>;
                if (intersectingMergedCellRange != null && intersectingMergedCellRange.Count > 0)
                {
                    foreach (var item in intersectingMergedCellRange)
                    {
                        worksheet.Cells[item].Unmerge();
                    }
                }
            }
            catch (Exception)
            {
                worksheet.Cells[dropRange].Unmerge();
            }
        }

        /// <summary>
        /// Writes back every stored fill with history disabled, then empties the dictionary so the
        /// next preview starts from the real fills.
        /// </summary>
        private void ClearAllHighlights(Worksheet worksheet)
        {
            using (WorkbookHistoryHelper.DisableHistory(AssociatedObject.Workbook.History))
            {
                foreach (var kvp in _highlightedCells)
                {
                    var context = kvp.Key;
                    // Only row and column are used, so fills go back on the worksheet passed in,
                    // whatever sheet name the key holds.
                    worksheet.Cells[context.Row, context.Column].SetFill(kvp.Value.Value);
                }
                _highlightedCells.Clear();
            }
        }
        #endregion
    }
}

using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using Microsoft.Xaml.Behaviors;
using Telerik.Windows.Controls;
using Telerik.Windows.Documents.Spreadsheet.Model;
using Telerik.Windows.Documents.Spreadsheet.Model.Shapes;
using UI.BusinessLogic.ViewModels.UiCollection;
using UI.BusinessLogic.ViewModels.Spreadsheet.UiCollectionManager;
using UI.Interfaces.Spreadsheet;
using UI.WpfCore.Spreadsheet.Views.Behavior.SelectionSync.Converter;
using System.Windows.Documents;
using Telerik.Windows.Controls.Spreadsheet.Worksheets;

namespace UI.WpfCore.Spreadsheet.Views.Behavior.SelectionSync
{
    /// <summary>
    /// Synchronizes the list of dynamic cells with spreadsheet selections
    /// </summary>
    public class DynamicCellsListBoxSyncSelectionBehavior : Behavior<ListBox>
    {
        /// <summary>
        /// Guards against re-entry: changing the ListBox selection raises SelectionChanged, and
        /// writing the manager's SelectedItems raises CollectionChanged, both of which would
        /// otherwise loop back into this behavior.
        /// </summary>
        private bool _updatingSelection;

        public static readonly DependencyProperty CollectionManagerProperty =
            DependencyProperty.Register("CollectionManager", 
                typeof(DynamicCellsUiCollectionManager), 
                typeof(DynamicCellsListBoxSyncSelectionBehavior), 
                new PropertyMetadata(null,OnCollectionManagerChanged));

        public DynamicCellsUiCollectionManager CollectionManager
        {
            get => (DynamicCellsUiCollectionManager)GetValue(CollectionManagerProperty);
            set => SetValue(CollectionManagerProperty, value);
        }
        /// <summary>
        /// Moves the collection subscriptions from the old manager to the new one, then copies its
        /// selection into the ListBox. Without the detach, the old manager would keep driving this
        /// ListBox.
        /// </summary>
        private static void OnCollectionManagerChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var behavior = (DynamicCellsListBoxSyncSelectionBehavior)d;

            // Detach old events
            var old = e.OldValue as DynamicCellsUiCollectionManager;
            var newV = e.NewValue as DynamicCellsUiCollectionManager;
            behavior.DetachCollectionManagerEvents(old);

            // Attach new events
            behavior.AttachCollectionManagerEvents(newV);

            // Re-sync selection from the new manager
            if (behavior.AssociatedObject != null && newV != null)
            {
                // The copy maps contexts to their view models and runs with _updatingSelection set,
                // so it is not written back to the workbook or the manager.
                behavior.SynchronizeListBoxSelection(newV.SelectedItems);
            }
        }

        public static readonly DependencyProperty SpreadsheetProperty =
            DependencyProperty.Register(nameof(Spreadsheet),
                typeof(RadSpreadsheet),
                typeof(DynamicCellsListBoxSyncSelectionBehavior),new PropertyMetadata(null)
                );
      

        public RadSpreadsheet Spreadsheet
        {
            get => (RadSpreadsheet)GetValue(SpreadsheetProperty);
            set => SetValue(SpreadsheetProperty, value);
        }

        /// <summary>
        /// Manager events are attached only by the property callback. A manager set before attach
        /// is still subscribed, but its initial selection is not copied into the ListBox.
        /// </summary>
        protected override void OnAttached()
        {
            base.OnAttached();
            
            AssociatedObject.SelectionChanged += ListBox_SelectionChanged;
        }

        /// <summary>
        /// Attaches all the necessary event handlers to the collection manager,
        /// ensuring that changes to its underlying collections are observed for synchronization purposes.
        /// </summary>
        /// <param name="manager">
        /// The collection manager providing dynamic cells and selected items
        /// from the spreadsheet, to which the event handlers are attached.
        /// </param>
        private void AttachCollectionManagerEvents(DynamicCellsUiCollectionManager manager)
        {
            if (manager?.SelectedItems != null)
                manager.SelectedItems.CollectionChanged += SelectedItems_CollectionChanged;

            if (manager?.Items != null)
                manager.Items.CollectionChanged += Items_CollectionChanged;
        }

        /// <summary>
        /// Detaches previously attached event handlers from the provided collection manager,
        /// ensuring that no longer needed event subscriptions are removed to avoid memory leaks.
        /// </summary>
        /// <param name="manager">
        /// The collection manager from which event handlers are to be detached.
        /// This provides access to selected items and dynamic cells managed by the collection.
        /// </param>
        private void DetachCollectionManagerEvents(DynamicCellsUiCollectionManager manager)
        {
            if (manager?.SelectedItems != null)
                manager.SelectedItems.CollectionChanged -= SelectedItems_CollectionChanged;

            if (manager?.Items != null)
                manager.Items.CollectionChanged -= Items_CollectionChanged;
        }

        protected override void OnDetaching()
        {
            AssociatedObject.SelectionChanged -= ListBox_SelectionChanged;
            DetachCollectionManagerEvents(CollectionManager);
            base.OnDetaching();
        }

        private void SelectedItems_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
          
            if (_updatingSelection)
                return;
            // Assumes CollectionManager is non-null; the handler is only subscribed on a non-null
            // manager.
            SynchronizeListBoxSelection(CollectionManager.SelectedItems);
        }

        /// <summary>
        /// Synchronizes the ListBox's selected items to reflect the provided collection of selected spreadsheet cell contexts,
        /// ensuring the state of the ListBox aligns with the underlying data manager.
        /// </summary>
        /// <param name="selectedItems">A collection of <see cref="SpreadsheetCellContext"/> items representing the cells or objects that should be selected in the UI.</param>
        private void SynchronizeListBoxSelection(IEnumerable<SpreadsheetCellContext> selectedItems)
        {
            if (_updatingSelection || AssociatedObject == null)
                return;

            _updatingSelection = true;

            try
            {
                AssociatedObject.SelectedItems.Clear();

                // ToDictionary throws if two view models share one Context. Contexts with no
                // matching view model are skipped below.
                var allItems = CollectionManager.Items
                    .ToDictionary(i => i.Context, i => i);

                foreach (var ctx in selectedItems)
                {
                    if (allItems.TryGetValue(ctx, out var uiItem))
                        AssociatedObject.SelectedItems.Add(uiItem);
                }
            }
            finally
            {
                _updatingSelection = false;
            }
        }
        /// <summary>
        /// When the item list is rebuilt, the selection is reapplied so selected view models stay
        /// highlighted. This only happens while the sheet shows a cell selection, not a shape
        /// selection.
        /// </summary>
        private void Items_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            if (Spreadsheet?.ActiveWorksheetEditor == null)
                return;

            if(!Spreadsheet.ActiveWorksheetEditor.Selection.IsCellSelection)
                return;

            SynchronizeListBoxSelection(CollectionManager.SelectedItems);
        }

        private void ListBox_SelectionChanged(object? sender, SelectionChangedEventArgs e)
        {
            if (_updatingSelection)
                return;

            if (Spreadsheet?.ActiveWorksheetEditor == null)
                return;

            _updatingSelection = true;

            try
            {
                var editor = Spreadsheet.ActiveWorksheetEditor;

                // Derive selected context objects from the ListBox itself
                var selectedUiItems = AssociatedObject.SelectedItems
                    .Cast<DynamicCellViewModel>()
                    .ToList();

                // The ListBox is the source here. For example, selecting two entries yields two
                // contexts, and those replace the manager's selection further down.
                var selectedContexts = selectedUiItems.Select(d => d.Context).ToList();

                // An empty ListBox selection leaves the workbook and the manager unchanged.
                // Deselecting everything in the list therefore does not clear the sheet selection.
                if (!selectedContexts.Any())
                    return;

                List<FloatingShapeBase> floatingShapesToSelect = [];
                List<CellIndex> cellsToSelect = [];

                foreach (var ctx in selectedContexts)
                {
                    // Image contexts are matched to sheet images by ImageId. Images no longer on
                    // the active sheet are dropped without notice.
                    if (ctx is SpreadsheetImageCellContext imageCtx)
                    {
                        var shape = Spreadsheet.ActiveWorksheet.Images
                            .FirstOrDefault(i => i.Id == imageCtx.ImageId);

                        if (shape != null)
                            floatingShapesToSelect.Add(shape);
                    }
                    else
                    {
                        cellsToSelect.Add(new CellIndex(ctx.Row, ctx.Column));
                    }
                }

                // The sheet holds either a shape selection or a cell selection. Shapes win only
                // when no cells are requested.
                var selectMixed = floatingShapesToSelect.Any() && !cellsToSelect.Any();

                // With both kinds selected and no prior manager selection, the first newly added
                // entry decides. If it is an image, shapes are selected; otherwise cells are.
                // First() throws if nothing was added, for example when only removals happened.
                if (!selectMixed && floatingShapesToSelect.Any() && cellsToSelect.Any())
                {
                    if (!CollectionManager.SelectedItems.Any())
                    {
                        selectMixed = e.AddedItems.OfType<DynamicCellViewModel>().First().Context is SpreadsheetImageCellContext;
                    }
                }

                // --- Apply to workbook (do NOT use UI collections as source of truth) ---
                if (selectMixed && floatingShapesToSelect.Any())
                {
                    editor.Selection.Select(floatingShapesToSelect, true);
                }
                else if (cellsToSelect.Any())
                {
                    
                    // Adjacent cells are merged into ranges. The first range is passed
                    // addToSelection true and the rest false, as the code stands.
                    var ranges = CellRangeConverter.ConvertToRanges(cellsToSelect);
                    var addToSelection = true;
                   foreach (var range in ranges)
                   {
                     editor.Selection.Select(range, addToSelection);
                     addToSelection = false;
                   }
                }

                // Keep collection manager consistent for other parts of the app
                CollectionManager.SelectedItems.Clear();
                foreach (var ctx in selectedContexts)
                {
                    CollectionManager.SelectedItems.Add(ctx);
                }

                // Focus is deferred to Input priority so it runs after the ListBox finishes
                // handling the click that changed the selection.
                AssociatedObject.Dispatcher.BeginInvoke(new Action(() =>
                {
                    Spreadsheet.Focus();
                }), DispatcherPriority.Input);
            }
            finally
            {
                _updatingSelection = false;
            }
        }

    }
}

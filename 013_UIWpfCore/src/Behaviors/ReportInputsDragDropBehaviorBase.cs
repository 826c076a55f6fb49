#region Using Directives

using Microsoft.Xaml.Behaviors;
using GARSALIA.Data.Framework;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.TreeView;
using Telerik.Windows.Controls.TreeListView;
using Telerik.Windows.DragDrop;
using UI.BusinessLogic;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Commands;
using UI.Interfaces.Data;
using UI.Interfaces.UI;
using UI.WpfCore.CoreLogic;
using DragEventArgs = Telerik.Windows.DragDrop.DragEventArgs;
using GiveFeedbackEventArgs = Telerik.Windows.DragDrop.GiveFeedbackEventArgs;

#endregion

namespace UI.WpfCore.Behaviors
{
    /// <summary>
    /// This class is a common base class for anything that can be drag dropped in a TreeListViewInputs
    /// </summary>
    public abstract class ReportInputsDragDropBehaviorBase : Behavior<RadTreeListView>
    {
        #region fields

        /// <summary>
        /// Row positions of the selected items within the tree's realized rows, rebuilt at the
        /// start of every drag and read while dragging over rows.
        /// </summary>
        private List<int> _indexesOfSelected = new List<int>();
        /// <summary>
        /// True when the last realized row is part of the selection, so a drop past the end would
        /// leave a contiguous selection where it is.
        /// </summary>
        private bool _lastItemSelected;

        #endregion

        #region properties

        /// <summary>
        /// Gets the element that shows the drop line between items
        /// </summary>
        protected FrameworkElement DropLineControl
        {
            get
            {
                // Looks the element up by name in the control template, so it is null until the
                // template is applied or if the template has no part with that name.
                return this.AssociatedObject.Template
                    .FindName("DragBetweenItemsFeedback", AssociatedObject) as FrameworkElement;
            }
        }

        /// <summary>
        ///     Tells you if the _indexesOfSelected are contiguous.
        ///     NOTE: Call this AFTER you populate _indexesOfSelected list
        /// </summary>
        private bool _contiguousIndexes
        {
            get
            {
                // Sorting in place is needed for the neighbour check below; for example, 2, 4, 3
                // becomes 2, 3, 4 and counts as contiguous.
                _indexesOfSelected.Sort();

                // If there is only 1 or 0 elements in the selection, then there's no way to be not contiguous :)
                if (_indexesOfSelected.Count > 1)
                    for (var i = 0; i < _indexesOfSelected.Count; i++)
                    {
                        // The next index must be exactly one away for the selection to be contiguous
                        if (i + 1 < _indexesOfSelected.Count && _indexesOfSelected[i] + 1 != _indexesOfSelected[i + 1])
                            return false;
                    }

                return true;
            }
        }

        #endregion

        #region methods

        #region abstract methods

        /// <summary>
        ///     Gets the selected ICubbyViewModels. Abstract so it returns various indexable facades (report vs.
        ///     presentation)
        /// </summary>
        /// <returns>The selected ICubbyViewModels as a list</returns>
        protected abstract List<ICubbyViewModel> GetSelectedCubbyViewModels();

        /// <summary>
        ///     Handles dropping the dragged items
        /// </summary>
        /// <param name="sender">The event sender</param>
        /// <param name="e">The DragEventArgs</param>
        protected abstract void OnDrop(object sender, DragEventArgs e);

        /// <summary>
        ///     Decides whether or not the dragged items can be dropped at the current position
        /// </summary>
        /// <param name="sender">The event sender</param>
        /// <param name="e">The DragEventArgs</param>
        protected abstract void OnDragOver(object sender, DragEventArgs e);

        #endregion

        /// <summary>
        /// Where we want to initialize our drag drop handlers
        /// </summary>
        protected override void OnAttached()
        {
            base.OnAttached();

            // Handlers are added here and taken off on Unloaded; the Loaded handler adds them
            // again, so an unload and reload does not leave the drag without handlers.
            InitializeHandlers();

            this.AssociatedObject.Unloaded += this.AssociatedObject_Unloaded;
        }

        private void AssociatedObject_Loaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribing before adding again keeps the handlers from being registered twice
            // when the control is loaded several times.
            this.AssociatedObject.Loaded -= this.AssociatedObject_Loaded;
            this.AssociatedObject.Unloaded += this.AssociatedObject_Unloaded;

            InitializeHandlers();
        }

        /// <summary>
        /// Registers the drag drop handlers on the tree list view.
        /// </summary>
        private void InitializeHandlers()
        {
            // Passing true means the handlers run even for events another element already marked
            // as handled.
            DragDropManager.AddDragInitializeHandler(this.AssociatedObject, OnDragInitialize, true);
            DragDropManager.AddGiveFeedbackHandler(this.AssociatedObject, OnGiveFeedback, true);
            DragDropManager.AddDropHandler(this.AssociatedObject, OnDrop, true);
            DragDropManager.AddDragOverHandler(this.AssociatedObject, OnDragOver, true);
            DragDropManager.AddDragLeaveHandler(this.AssociatedObject, OnDragLeave, true);
        }

        private void AssociatedObject_Unloaded(object sender, RoutedEventArgs e)
        {
            this.AssociatedObject.Loaded += this.AssociatedObject_Loaded;
            this.AssociatedObject.Unloaded -= this.AssociatedObject_Unloaded;

            DragDropManager.RemoveDragInitializeHandler(this.AssociatedObject, OnDragInitialize);
            DragDropManager.RemoveGiveFeedbackHandler(this.AssociatedObject, OnGiveFeedback);
            DragDropManager.RemoveDropHandler(this.AssociatedObject, OnDrop);
            DragDropManager.RemoveDragOverHandler(this.AssociatedObject, OnDragOver);
            DragDropManager.RemoveDragLeaveHandler(this.AssociatedObject, OnDragLeave);
        }

        /// <summary>
        /// Gets the index to send down to the MoveCommand when the items are dropped
        /// </summary>
        /// <param name="e">The TreeListView drag args</param>
        /// <returns>The index describing where we want to move our items to</returns>
        protected static int GetIndexForDrop(DragEventArgs e)
        {
            var oes = e.OriginalSource as FrameworkElement;
            if (oes?.DataContext is CubbyViewModel cvm)
            {
                var relativeTo = oes.ParentOfType<TreeListViewRow>();
                var height = relativeTo.ActualHeight;
                var position = e.GetPosition(relativeTo);

                // The upper half of a row means before it and the lower half means after it; for a
                // row 24 high, a pointer at Y 11 gives Before and at Y 13 gives After.
                var localDropPosition = position.Y < height / 2.0 ? TreeListViewDropPosition.Before : TreeListViewDropPosition.After;

                var cubby = cvm.Cubby;

                var existingParent = cvm.GetToy().GetParent();
                if (localDropPosition == TreeListViewDropPosition.Before)
                {
                    // The index is taken among the siblings of the hovered item, so the drop goes
                    // under that item's parent.
                    return (existingParent.GetChildren().IndexOf(cubby));
                }

                var i = existingParent.GetChildren().IndexOf(cubby);
                // After the hovered item means one past its index; if the item is not found, the
                // index falls back to 0.
                i = i >= 0 ? i + 1 : 0;
                return i;
            }

            // Returns -1 when the pointer is not over an item view model.
            return -1;
        }

        /// <summary>
        ///     Gets the Data From TreeDrop. This used to be DragNDrop common static
        /// </summary>
        /// <param name="e">DragEventArgs</param>
        /// <returns>
        ///     The DropIndicationDetails or TreeViewDragDropOptions carried by the drag.
        ///     Or null.
        /// </returns>
        protected static object GetDataFromTreeDrop(DragEventArgs e)
        {
            var data = e.Data;
            if (data == null) return null;

            // The "DragData" key matches the key used when the payload is built in
            // OnDragInitialize.
            var dd = DragDropPayloadManager.GetDataFromObject(data, "DragData") as DropIndicationDetails;

            if (dd != null) return dd;

            return DragDropPayloadManager.GetDataFromObject(e.Data, TreeViewDragDropOptions.Key) as TreeViewDragDropOptions;
        }

        protected void SetDropLineVisibility(DragEventArgs e)
        {
            // Are we over one?
            var row = e.OriginalSource as TreeListViewRow ?? (e.OriginalSource as FrameworkElement).ParentOfType<TreeListViewRow>();
            if (row != null)
            {
                // Dropping onto a selected row would move the selection relative to itself, so it
                // is refused.
                if (row.IsSelected)
                {
                    PreventDrop(e);
                    return;
                }

                var height = row.ActualHeight;
                var position = e.GetPosition(row);
                var dropPosition = position.Y < height / 2.0 ? TreeListViewDropPosition.Before : TreeListViewDropPosition.After;
                // The index is counted among the realized rows, the same way the selected indexes
                // are counted in OnDragInitialize, so the two can be compared.
                var index = this.AssociatedObject.ChildrenOfType<TreeListViewRow>().ToList().IndexOf(row);

                // Dropping a contiguous selection right next to itself would not move anything
                if (_contiguousIndexes)
                {
                    // For example, with rows 3 and 4 selected, dropping after row 2 or before row
                    // 5 leaves the order as it is.
                    if ((dropPosition == TreeListViewDropPosition.After && _indexesOfSelected.Contains(index + 1)) ||
                        (dropPosition == TreeListViewDropPosition.Before && _indexesOfSelected.Contains(index - 1)))
                    {
                        PreventDrop(e);
                        return;
                    }
                }

                row.SetValue(RadTreeListView.DropPositionProperty, dropPosition);
            }
            else
            {
                // Below the last row, a contiguous selection that already ends at the last row
                // would not move.
                if (_contiguousIndexes && _lastItemSelected)
                {
                    PreventDrop(e);
                    return;
                }
                else
                {
                    // row is not specifically under the cursor
                    DropLineControl.RenderTransform = new TranslateTransform
                    {
                        Y = this.AssociatedObject.Items.Count * this.AssociatedObject.RowHeight - 4
                    };

                    DropLineControl.Width = this.AssociatedObject.ActualWidth - 2;
                }
            }

            DropLineControl.Visibility = Visibility.Visible;
        }

        protected void PreventDrop(DragEventArgs e)
        {
            // Hiding the line together with setting Effects to None keeps the feedback in line
            // with the refused drop.
            DropLineControl.Visibility = Visibility.Collapsed;
            e.Effects = DragDropEffects.None;
            e.Handled = true;
        }

        private static void OnGiveFeedback(object sender, GiveFeedbackEventArgs args)
        {
            args.SetCursor(Cursors.Arrow);
            args.Handled = true;
        }

        protected virtual void OnDragInitialize(object sender, DragInitializeEventArgs e)
        {
            // State is reset on every drag so an earlier selection does not decide what is refused
            // now.
            _indexesOfSelected.Clear();
            _lastItemSelected = false;

            var row = e.OriginalSource as TreeListViewRow ?? (e.OriginalSource as FrameworkElement).ParentOfType<TreeListViewRow>();

            // Commit any editing before we start dragging
            this.AssociatedObject.FindInterfacedAncestor<IEditableName>()?.AcceptOrCancelEdit();

            var selected = this.GetSelectedCubbyViewModels();

            List<TreeListViewRow> rowList = new List<TreeListViewRow>(this.AssociatedObject.ChildrenOfType<TreeListViewRow>());
            foreach (TreeListViewRow rw in rowList)
            {
                if (rw.DataContext is CubbyViewModel cbVM)
                {
                    // A row counts as selected if either its own flag or the bound selection says
                    // so.
                    if (cbVM.IsSelected || selected.Contains(cbVM))
                    {
                        _indexesOfSelected.Add(rowList.IndexOf(rw));
                        if (rw == rowList.Last())
                            _lastItemSelected = true;
                    }
                }
            }

            // Without a row under the pointer or with nothing selected, no payload is set, so this
            // control does not start a drag.
            if (row != null && selected.Any())
            {
                var payload = DragDropPayloadManager.GeneratePayload(null);
                var content = new DropIndicationDetails
                {
                    CurrentDraggedCubbies = selected.ToList(),
                    DragSource = this.AssociatedObject
                };


                e.DragVisual = new DragVisual
                {
                    Content = content,
                    ContentTemplate = this.AssociatedObject.Resources["DraggedItemTemplate"] as DataTemplate,
                    IsDraggingMultipleItems = content.CurrentDraggedCubbies.Count > 1
                };


                payload.SetData("DragData", content);
                e.Data = payload;
            }
            else
            {
                return;
            }

            // The preview is shifted 12 in each direction so it does not sit under the pointer.
            e.DragVisualOffset = new Point(e.RelativeStartPoint.X + 12, e.RelativeStartPoint.Y + 12);
        }

        /// <summary>
        /// Hides the drop line when the pointer is outside of the treelistview.
        /// </summary>
        /// <param name="sender">the treelistview</param>
        /// <param name="e">the DragEventArgs</param>
        private void OnDragLeave(object sender, DragEventArgs e)
        {
            // DragLeave also fires when moving between child elements; the line is kept while the
            // pointer is still inside the control's bounds.
            if (e.GetPosition(this.AssociatedObject).X >= 0
                && e.GetPosition(this.AssociatedObject).Y >= 0
                && e.GetPosition(this.AssociatedObject).X <= this.AssociatedObject.ActualWidth
                && e.GetPosition(this.AssociatedObject).Y <= this.AssociatedObject.ActualHeight)
            {
                return;
            }

            DropLineControl.Visibility = Visibility.Collapsed;
        }
        #endregion
    }
}

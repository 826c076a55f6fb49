/*
 * Handles dragging criteria fields between list boxes and within one. A drop inside the same list
 * either reorders or copies. A move to another list inserts the items in Drop and removes them
 * from the source in DragDropCompleted.
 */
using System.Collections;
using System.Linq;
using Telerik.Windows.DragDrop.Behaviors;
using UI.BusinessLogic.ViewModels.Dialogs;

namespace UI.Navigation.Wpf.Behaviors
{
    public class CriteriaFormatSourceDragDropBehavior: ListBoxDragDropBehavior
    {
        public override void DragDropCompleted(DragDropState state)
        {
            if (state.IsSameControl || !IsMovingItems(state))
            {
                return;
            }

            // Same-list moves have already removed their items in Drop, so only moves to another
            // list remove them here.
            RemoveItems(state.SourceItemsSource, state.DraggedItems);
        }

        public override void Drop(DragDropState state)
        {
            var itemsToInsert = state.DraggedItems;
            int insertIndex = state.InsertIndex;
            
            if (state.IsSameControl)
            {
                if (IsMovingItems(state))
                {
                    if (insertIndex != -1)
                    {
                        // Dragged items that sit before the target are counted out, so the index
                        // fits the list after removal. For example, in [A,B,C,D], dragging A and B
                        // to index 3 gives 1, and [C,D] becomes [C,A,B,D]. An index of -1 is kept
                        // as it is.
                        insertIndex -= state.DraggedItems.OfType<object>().Count(item => state.DestinationItemsSource.IndexOf(item) < insertIndex);
                    }

                    RemoveItems(state.DestinationItemsSource, state.DraggedItems);
                }
                else
                {
                    itemsToInsert = this.CopyDraggedItems(state);
                }
            }
            
            // Fields whose value is zero are not inserted, except when reordered within the same list.
            if (!state.IsSameControl || !IsMovingItems(state))
            {
                // OfType also drops any dragged item that is not a CriteriaFieldValue.
                itemsToInsert = itemsToInsert.OfType<CriteriaFieldValue>().Where(f => f.Value != 0);
            }

            InsertItems(state.DestinationItemsSource, insertIndex, itemsToInsert);
        }
    }
}

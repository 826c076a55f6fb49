/*
 * Handles dragging import fields between list boxes and within one, treating Ignored fields as
 * blanks. Ignored fields are never inserted into another list. A list that gives Ignored fields
 * away gets fresh Ignored entries appended instead.
 */
using System.Linq;
using Telerik.Windows.DragDrop.Behaviors;
using UI.Navigation.ViewModels;

namespace UI.Navigation.Wpf.Behaviors
{
    public class ImportFormatSourceDragDropBehavior: ListBoxDragDropBehavior
    {
        public override void DragDropCompleted(DragDropState state)
        {
            if (state.IsSameControl || !IsMovingItems(state))
            {
                return;
            }

            RemoveItems(state.SourceItemsSource, state.DraggedItems);
            // One new Ignored field is appended for each Ignored field dragged out. For example,
            // dragging two fields, one of them Ignored, out of a list of five leaves four, the
            // last being a new Ignored.
            var count = state.DraggedItems.OfType<ImportFieldValue>().Count(f => f.Value == GARSALIA.Data.Metrology.Import.ImportField.Ignored);
             
            for (var i = 0; i < count; i++)
            {
                state.SourceItemsSource.Add(new ImportFieldValue(GARSALIA.Data.Metrology.Import.ImportField.Ignored));
            }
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
                        // Dragged items before the target are subtracted because they are removed
                        // next, which keeps the index valid for the shorter list.
                        insertIndex -= state.DraggedItems.OfType<object>().Count(item => state.DestinationItemsSource.IndexOf(item) < insertIndex);
                    }

                    RemoveItems(state.DestinationItemsSource, state.DraggedItems);
                }
                else
                {
                    itemsToInsert = this.CopyDraggedItems(state);
                }
            }
            
            // only used fields can be set to blank; blanks moved within one list go back in
            itemsToInsert = itemsToInsert.OfType<ImportFieldValue>().Where(f => (state.IsSameControl && IsMovingItems(state)) || f.Value != GARSALIA.Data.Metrology.Import.ImportField.Ignored);

            InsertItems(state.DestinationItemsSource, insertIndex, itemsToInsert);
        }
    }
}

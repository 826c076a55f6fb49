/*
 * Adapts the shared tree list view drag and drop behavior to report sections, whose DataContext is
 * a ReportSectionsBindable. The selection is read from that bindable. Drag-over and drop both
 * accept only a DropIndicationDetails whose DragSource is this same control. A drop builds a
 * MoveCommand that moves the dragged cubbies under the first one's parent, at the index computed
 * from the pointer.
 */
using System.Collections.Generic;
using System.Linq;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.TreeView;
using Telerik.Windows.DragDrop;
using UI.BusinessLogic;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Commands;
using UI.Interfaces.Data;
using UI.WpfCore.CoreLogic;
using GARSALIA.Data.Framework;

namespace UI.WpfCore.Behaviors
{
    public class ReportSectionsControlDragDropBehavior : ReportInputsDragDropBehaviorBase
    {
        #region Overrides of ReportInputsDragDropBase

        /// <summary>
        /// Gets the selected cubby view models in the report.
        /// </summary>
        /// <returns>The selected cubby view models</returns>
        protected override List<ICubbyViewModel> GetSelectedCubbyViewModels()
        {
            // Expects the data context to be a ReportSectionsBindable and copies its selection
            // into a new list.
            return (this.AssociatedObject.DataContext as ReportSectionsBindable).SelectedItems.ToList();
        }

        /// <summary>
        /// Allows dropping only items dragged from this same tree list view.
        /// </summary>
        protected override void OnDragOver(object sender, DragEventArgs e)
        {
            var data = GetDataFromTreeDrop(e);
            List<ICubbyViewModel> dragging = new List<ICubbyViewModel>();
            bool okToDrop = false;

            if (data is DropIndicationDetails dd)
            {
                dragging.AddRange(dd.CurrentDraggedCubbies);
                // Uses reference equality, so items dragged from any other control are refused.
                okToDrop = (dd.DragSource == this.AssociatedObject);
            }
            else if (data is TreeViewDragDropOptions tv)
            {
                // Items from TreeViewDragDropOptions are collected, but okToDrop stays false, so
                // the check below refuses such drags.
                dragging.AddRange(tv.DraggedItems.OfType<ICubbyViewModel>());
            }

            // PreventDrop hides the drop line and sets the effect to None. Otherwise the base
            // class places the drop line.
            if (data == null || !dragging.Any() || !okToDrop)
            {
                PreventDrop(e);
                return;
            }

            SetDropLineVisibility(e);
        }

        /// <summary>
        /// Moves the dropped sections to the drop position.
        /// </summary>
        protected override void OnDrop(object sender, DragEventArgs e)
        {
            var data = GetDataFromTreeDrop(e);
            var dragging = new List<Cubby>();

            bool okToDrop = false;

            if (data is DropIndicationDetails dd)
            {
                dragging.AddRange(dd.CurrentDraggedCubbies.Select(cvm => cvm.Cubby));
                okToDrop = (dd.DragSource == this.AssociatedObject);
            }
            else if (data is TreeViewDragDropOptions tvdo)
            {
                dragging.AddRange(tvdo.DraggedItems.OfType<ICubbyViewModel>().Select(cvm => cvm.Cubby));
            }

            if (data == null || !okToDrop) return;

            // GetIndexForDrop returns -1 when the pointer is not over a cubby row, and that value
            // is passed to the command unchanged.
            int index = GetIndexForDrop(e);
            // The target parent comes from the first dragged cubby, so every dragged item is moved
            // under that parent.
            var moveCommand = new MoveCommand(((ReportSectionsBindable)this.AssociatedObject.DataContext).Facade, dragging, dragging[0].Parent.GetToy(), false, index);
            moveCommand.Run();
        }
        #endregion
    }
}

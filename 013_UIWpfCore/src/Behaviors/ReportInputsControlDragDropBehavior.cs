/*
 * Handles dragging items onto the report inputs tree. Dragged items arrive either as
 * DropIndicationDetails, which count as a local reorder when their source is this tree, or as
 * TreeViewDragDropOptions, which always count as an add. OnDragOver accepts a local drag outright
 * and accepts an add only when AddReportItemCommand finds at least one reportable item for the
 * enclosing report. OnDrop then runs a MoveCommand or an AddReportItemCommand at the index under
 * the pointer. Both handlers read Facade from the tree's DataContext as a SectionInputsBindable.
 */
using System.Collections.Generic;
using System.Linq;
using Telerik.Windows.Controls.DragDrop;
using Telerik.Windows.Controls.TreeView;
using Telerik.Windows.DragDrop;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Commands;
using UI.Interfaces.Data;
using UI.Interfaces.UI;
using UI.WpfCore.Controls;
using UI.WpfCore.CoreLogic;

namespace UI.WpfCore.Behaviors
{
    public class ReportInputsControlDragDropBehavior : ReportInputsDragDropBehaviorBase
    {
        protected override List<ICubbyViewModel> GetSelectedCubbyViewModels()
        {
            // The cast throws when the DataContext is not a SectionInputsBindable.
            return ((SectionInputsBindable)AssociatedObject.DataContext).SelectedItems.ToList();
        }

        protected override void OnDragOver(object sender, DragEventArgs e)
        {
            var data = GetDataFromTreeDrop(e);
            // No return follows, so a null payload matches neither type test below. The empty-list
            // check then prevents the drop again and leaves.
            if (data == null)
            {
                PreventDrop(e);
            }

            //we might have multiple dragged items
            //list of cvms to support multiple dragged items
            var draggedCvms = new List<ICubbyViewModel>();
            bool isOperationLocal = false;
            if (data is DropIndicationDetails)
            {
                var ddid = (DropIndicationDetails)data;
                draggedCvms.AddRange(ddid.CurrentDraggedCubbies);
                // The drop is local only when the drag started in this same tree, which makes it a
                // reorder.
                isOperationLocal = ddid.DragSource == AssociatedObject;
            }
            else if (data is TreeViewDragDropOptions)
            {
                var ddid = (TreeViewDragDropOptions)data;
                draggedCvms.AddRange(ddid.DraggedItems.OfType<ICubbyViewModel>());
            }
            //no cvm can happen when a folder has been dragged
            if (!draggedCvms.Any())
            {
                PreventDrop(e);
                return;
            }

            if (isOperationLocal)
            {
                // A reorder within the tree needs no reportability check; only the drop line is
                // shown.
                SetDropLineVisibility(e);
                return;
            }

            //else operation is an add
            var facade = ((SectionInputsBindable)AssociatedObject.DataContext).Facade;
            //can this be dropped on this treeview (shared parent)
            var parentId = ((this.AssociatedObject.FindInterfacedAncestor<IEditableName>() as ReportInputsControl)?.DataContext as SectionInputsBindable)
                .SectionToy.GetFirstInstanceOfTypeInFirstPathToRoot<GARSALIA.Data.Metrology.ReportToy>();
            // Filters the dragged items' toys against the facade and against the first ReportToy
            // on the path from the enclosing section up to the root. An empty result means nothing
            // here can be added.
            IEnumerable<GARSALIA.Data.Framework.Toy> reportableItems = AddReportItemCommand.GetReportableToys(draggedCvms.Select(cub => cub.GetToy()), facade, parentId);
            if (!reportableItems.Any()) //if none of these are reportable dont allow drop
            {
                PreventDrop(e);
                return;
            }
            SetDropLineVisibility(e);
        }

        protected override void OnDrop(object sender, DragEventArgs e)
        {
            var data = GetDataFromTreeDrop(e);
            if (data == null)
            {
                return;
            }
            //we might have multiple dragged items
            //list of cvms to support multiple dragged items
            var draggedCubbies = new List<GARSALIA.Data.Framework.Cubby>();
            bool isOperationLocal = false;
            if (data is DropIndicationDetails)
            {
                var ddid = (DropIndicationDetails)data;
                draggedCubbies.AddRange(ddid.CurrentDraggedCubbies.Select(cvm => cvm.Cubby));
                isOperationLocal = ddid.DragSource == AssociatedObject;
            }
            else if (data is TreeViewDragDropOptions)
            {
                var ddid = (TreeViewDragDropOptions)data;
                draggedCubbies.AddRange(ddid.DraggedItems.OfType<ICubbyViewModel>().Select(cvm => cvm.Cubby));
            }

            // Computed once and used for both the move and the add.
            var index = GetIndexForDrop(e);


            var facade = ((SectionInputsBindable)AssociatedObject.DataContext).Facade;

            if (isOperationLocal)
            {
                // Reads the first dragged item, relying on OnDragOver to refuse drops that carry
                // no items. That item's parent toy is passed as the move target together with the
                // drop index.
                var mc = new MoveCommand(facade, draggedCubbies, draggedCubbies[0].Parent.GetToy(),
                    false, index);
                mc.Run();
                return;
            }
            //else operation is an add

            var ctrl = (this.AssociatedObject.FindInterfacedAncestor<IEditableName>() as ReportInputsControl)?.DataContext as SectionInputsBindable;
            // With no enclosing ReportInputsControl, ctrl is null and the report argument is null,
            // and the check below skips the add.
            IEnumerable<GARSALIA.Data.Framework.Toy> reportableItemsAdd = AddReportItemCommand.GetReportableToys(draggedCubbies.Select(c => c.GetToy()), facade, 
                ctrl?.SectionToy.GetFirstInstanceOfTypeInFirstPathToRoot<GARSALIA.Data.Metrology.ReportToy>());
            // Adds only when something is reportable, placing the filtered toys into the section
            // at the drop index.
            if (ctrl != null && reportableItemsAdd.Any())
            {
                AddReportItemCommand arc =
                    new AddReportItemCommand(facade, ctrl.SectionToy,
                        reportableItemsAdd,
                        index);
                arc.Run();
            }
        }
    }
}

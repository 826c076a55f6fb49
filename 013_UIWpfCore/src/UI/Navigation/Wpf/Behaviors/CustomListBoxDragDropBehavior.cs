/*
 * Limits list box drag and drop to reordering cubbies within one list, done through a MoveCommand
 * rather than by editing the items source. The subclass accepts drops from anywhere, yet Drop
 * still ignores those that come from other controls.
 */
using System.Linq;
using Telerik.Windows.DragDrop.Behaviors;
using UI.BusinessLogic.Commands;
using UI.Interfaces.Data;
using UI.Interfaces.Managers;
using UI.Navigation.ViewModels;

namespace UI.Navigation.Wpf.Behaviors
{
    public class CustomListBoxDragDropBehavior : ListBoxDragDropBehavior
    {

        public override bool CanDrop(DragDropState state)
        {
            if (state.IsSameControl)
            {
                return true;
            }
            return false;
        }

        public override void Drop(DragDropState state)
        {
            if (!state.IsSameControl)
            {
                return;
            }
            int insertIndex = state.InsertIndex;

            var vms = state.DraggedItems.OfType<ICubbyViewModel>().ToList();
            var firstCubbyVm = vms.FirstOrDefault();
            // Nothing moves when no dragged item is an ICubbyViewModel, or when the first one has
            // no facade.
            var facade = firstCubbyVm?.Facade;
            if (facade != null)
            {
                // Every dragged cubby goes under the toy of the first cubby's parent, at the raw
                // insert index.
                MoveCommand mc = new MoveCommand(facade, vms.Select(t => t.Cubby).ToList(), firstCubbyVm.Cubby.Parent.GetToy(),
                    false, insertIndex);
                mc.Run();
            }
        }

        /// <summary>
        /// Left empty so that no base completion step runs after the command.
        /// </summary>
        public override void DragDropCompleted(DragDropState state)
        {
        }
    }

    public class ListBoxWithOutsideDragDropBehavior : CustomListBoxDragDropBehavior
    {
        public override bool CanDrop(DragDropState state)
        {
            return true;
        }
    }
}

/*
 * Reorders input wrapper items within one list box by running a MoveCommand. Drops from other
 * controls are refused by CanDrop and ignored by Drop.
 */
using System.Linq;
using NLog;
using GARSALIA.Core;
using Prism.Events;
using Telerik.Windows.DragDrop.Behaviors;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Data;
using UI.Interfaces.Managers;
using UI.Navigation.ViewModels;

namespace UI.Navigation.Wpf.Behaviors
{
    public class CustomListBoxInputWrapperDragDropBehavior : ListBoxDragDropBehavior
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

            var vms = state.DraggedItems.OfType<InputWrapperItem>();
            // First throws when no dragged item is an InputWrapperItem.
            var firstVm = vms.First();
            var facade = firstVm.ToyVm.Facade;
            // Only the first dragged item's Holder is passed to the command, placed under its
            // parent's toy at the insert index.
            MoveCommand mc = new MoveCommand(facade, firstVm.Holder.YieldList(), firstVm.Holder.Parent.GetToy(),
                false, insertIndex);
            mc.Run();
        }

        /// <summary>
        /// Empty, so that no base completion step runs.
        /// </summary>
        public override void DragDropCompleted(DragDropState state)
        {
        }

    }
}

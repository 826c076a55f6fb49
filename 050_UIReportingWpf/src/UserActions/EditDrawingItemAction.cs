/*
 * Menu action that switches the drawing window into edit mode for the one selected drawing item.
 * It is available only when neither the drawing nor that item is locked by the user and the item
 * allows editing.
 */
#region Using Directives

using System.Threading.Tasks;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.ViewModels.Toys;
using UI.BusinessLogic.ViewModels.Toys.Drawings;
using System.Linq;
using UI.BusinessLogic.Resources;
using UI.Reporting.Wpf.ViewModels;

#endregion

namespace UI.Reporting.Wpf.UserActions
{
    #region Class - EditDrawingItemAction

    public class EditDrawingItemAction : UserAction, IMenuUserAction
    {
        public EditDrawingItemAction(IFacade facade, DrawingWindowViewModel drawingWindowViewModel) : base(facade)
        {
            DrawingWindowViewModel = drawingWindowViewModel;
        }

        private DrawingWindowViewModel DrawingWindowViewModel { get; set; }

        protected override async Task OnExecute()
        {
            // Takes the first selected item, which under CanExecute's rule is the only one.
            DrawingWindowViewModel.EnableEditMode(DrawingWindowViewModel.SelectionManager.SelectedItems.First());
        }

        protected override bool CanExecute()
        {
            // Exactly one selected item is required; an empty selection or several selected items
            // disable the action.
            if (DrawingWindowViewModel.DrawingViewModel.ViewModel .LockedByUser ||
                DrawingWindowViewModel.SelectionManager.SelectedItems.Count != 1)
            {
                return false;
            }
            var selectedItem = DrawingWindowViewModel.SelectionManager.SelectedItems[0];
            return selectedItem.CanEdit && !selectedItem.LockedByUser;
        }

        public override string MenuTitle => Strings.Edit;

        public override int Priority => 5;
    }

    #endregion
}

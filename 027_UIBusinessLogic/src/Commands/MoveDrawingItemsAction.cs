/*
 * Supplies two context menu actions for selected drawing items, one to move them forward and one
 * to move them backward. Each action checks locks through MoveDrawingItemBaseCommand.CanExecute
 * and runs a MoveDrawingItemsCommand in its direction on the current selection. The menu text and
 * priority depend on whether the direction is Forward.
 */
namespace UI.BusinessLogic.Commands
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using GARSALIA.Data.Framework;
    using GARSALIA.Data.Metrology;
    using UI.BusinessLogic.Base;
    using UI.BusinessLogic.ViewModels.Toys.Drawings;
    using UI.Interfaces.Commands.Base;
    using UI.Interfaces.Data;
    using UI.Localization;

    public class MoveDrawingItemsAction : UserAction, IMenuUserAction
    {
        private readonly DrawingToy _drawingToy;
        private readonly MoveDirection _moveDirection;

        public static void AddUserActionsForContext(IFacade facade, List<IUserAction> actionList, List<ICubbyViewModel> cubbyVMs, List<IToyViewModel> toyVms, List<Toy> ____)
        {
            // Actions are offered only when every selected view model is a drawing item.
            if (toyVms.Any(tvm => !(tvm is DrawingItemBaseToyViewModel)))
            {
                return;
            }

            // first add some fixed actions
            var dta = ((DrawingItemBaseToyViewModel)toyVms[0]).GetDrawingToyViewModel().GetToy();
            actionList.Add(new MoveDrawingItemsAction(facade, (DrawingToy)dta, MoveDirection.Backward));
            actionList.Add(new MoveDrawingItemsAction(facade, (DrawingToy)dta, MoveDirection.Forward));
        }

        public MoveDrawingItemsAction(IFacade facade, DrawingToy drawingToy, MoveDirection moveDirection)
            : base(facade)
        {
            _drawingToy = drawingToy;
            _moveDirection = moveDirection;
        }

        protected override bool CanExecute()
        {
            return MoveDrawingItemBaseCommand.CanExecute(_drawingToy, ContextToys.Cast<DrawingItemBase>().ToList());
        }

        protected override async Task OnExecute()
        {
            // The selection is read when the action runs, not when the menu is built.
            List<DrawingItemBase> items = ContextToys.Cast<DrawingItemBase>().ToList();
            var cmd = new MoveDrawingItemsCommand(Facade, _drawingToy, items, _moveDirection);
            await cmd.Run();
        }

        public override string MenuTitle
        {
            get
            {
                // Any direction other than Forward gets the send back text.
                if (_moveDirection != MoveDirection.Forward)
                    return CommandStrings.Send_back;
                else
                    return CommandStrings.Bring_forward;
            }
        }

        public override int Priority
        {
            get {
                // Forward has priority 40 and backward has 30, both above the 20 and 10 used by
                // the front and back layer actions.
                if (_moveDirection != MoveDirection.Forward)
                    return 30;
                else
                    return 40;
            }
        }
    }
}

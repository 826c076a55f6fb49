/*
 * Supplies two context menu actions for selected drawing items, bring to front and send to back.
 * Each one runs a MoveDrawingItemToLayerCommand with a target index in the front-to-back item
 * list: 0 puts the items in front and -1 appends them at the back.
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

    public class MoveDrawingItemToLayerAction : UserAction, IMenuUserAction
    {
        private readonly DrawingToy _drawingToy;
        private readonly int _newIndex;

        public static void AddUserActionsForContext(IFacade facade, List<IUserAction> actionList, List<ICubbyViewModel> cubbyVMs, List<IToyViewModel> toyVms, List<Toy> ____)
        {
            // Actions are offered only when every selected view model is a drawing item.
            if (toyVms.Any(tvm => !(tvm is DrawingItemBaseToyViewModel)))
            {
                return;
            }

            // first add some fixed actions
            var dta = ((DrawingItemBaseToyViewModel)toyVms[0]).GetDrawingToyViewModel().GetToy();
            actionList.Add(new MoveDrawingItemToLayerAction(facade, (DrawingToy)dta, -1));
            actionList.Add(new MoveDrawingItemToLayerAction(facade, (DrawingToy)dta, 0));
        }

        public MoveDrawingItemToLayerAction(IFacade facade, DrawingToy drawingToy, int newIndex)
            : base(facade)
        {
            _drawingToy = drawingToy;
            _newIndex = newIndex;
        }

        protected override bool CanExecute()
        {
            // Reuses the base command's lock check on the current selection, so the action stays
            // disabled for locked drawings or items.
            return MoveDrawingItemBaseCommand.CanExecute(_drawingToy, ContextToys.Cast<DrawingItemBase>().ToList());
        }

        protected override async Task OnExecute()
        {
            List<DrawingItemBase> items = ContextToys.Cast<DrawingItemBase>().ToList();
            var cmd = new MoveDrawingItemToLayerCommand(_drawingToy, items, _newIndex, Facade);
            await cmd.Run();
        }

        public override string MenuTitle
        {
            get
            {
                // Any index other than -1 is treated as bring to front, matching the 0 passed
                // above.
                if(_newIndex != -1)
                    return CommandStrings.Bring_to_Front;
                else
                    return CommandStrings.Send_to_back;
            }
        }

        public override int Priority
        {
            get {
                // Bring to front has priority 20 and send to back has 10.
                if(_newIndex != -1)
                    return 20;
                else
                    return 10;
            }
        }
    }
}

/*
 * Sets a play item's skip flag through the generic view-model property command, with the item's
 * view model itself as the object holding the property. It also registers a refresh of whether
 * previous and next play are possible as the extra refresh action.
 */
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
    public class SetSkipPlayToyCommand : SetViewModelPropertyCommand
    {
        public SetSkipPlayToyCommand(IFacade facade, PlayToy playToy, bool newValue, IPropFieldEx getActiveValue)
            : base(facade, getActiveValue, playToy, toyVm => toyVm, newValue)
        {
            ExtraRefreshAction = () => Facade.PlayToysManager.UpdateCanPlayNextPrevious();
        }

        public override string Description
        {
            get { return CommandStrings.Toggle_Skip_Action; }
            set { }
        }
    }
}

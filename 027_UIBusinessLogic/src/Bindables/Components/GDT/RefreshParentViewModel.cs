/*
 * Gives GD&T sub-viewmodels a refreshable base that exposes the shared facade.
 */
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Bindables.Components.GDT
{
    public class RefreshParentViewModel : RefreshableVmBase
    {
        public IFacade Facade { get; }
        public RefreshParentViewModel(IFacade facade)
        {
            Facade = facade;
        }
    }
}

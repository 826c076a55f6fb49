/*
 * Offers a menu action that opens a password entry dialog for the given guard, available only
 * while that guard is not authenticated.
 */
using System.Threading.Tasks;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
    /// <summary>
    /// User Action for Password Authentication
    /// </summary>
    public class PasswordAuthenticateUserAction : UserAction
    {
        private readonly IPasswordGuard _passGuard;

        public PasswordAuthenticateUserAction(IFacade facade, IPasswordGuard passGuard) : base(facade)
        {
            _passGuard = passGuard;
        }

        /// <summary>
        /// Keeps the action available inside the SPC sample context as well.
        /// </summary>
        protected override bool IsSupportedInSpcSampleContext
        {
            get { return true; }
        }

        protected override bool CanExecute()
        {
            return _passGuard.Authenticated == false;
        }

        protected override async Task OnExecute()
        {
            var vm = new PasswordAuthenticateViewModel(Facade, _passGuard);
            // OnExecute contains no await, so it completes as soon as ShowAndForget returns,
            // without waiting for the password to be entered.
            vm.ShowAndForget();
        }

        public override string MenuTitle
        {
            get { return PropertyStrings.EnterPassword; }
        }
    }
}
